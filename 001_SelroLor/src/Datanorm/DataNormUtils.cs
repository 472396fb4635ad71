using System;
using System.Linq;

namespace SelroLor.Datanorm
{
    public class DataNormUtils
    {
        /// <summary>
        /// Returns a substring of the input string, considering the maximun length of the string.
        /// Returns the empty string if <paramref name="pInput"/> parameter is null or empty.
        /// </summary>
        public static string SafeSubstring(string pInput, int pIndex, int pLength)
        {
            if (string.IsNullOrEmpty(pInput))
            {
                return string.Empty;
            }

            // An index equal to the length gives an empty substring; a length past the end is
            // clipped, e.g. ("ABCDE", 3, 10) gives "DE".
            if (pInput.Length < pIndex)
            {
                return string.Empty;
            }

            pLength = Math.Min(pInput.Length - pIndex, pLength);
            return pInput.Substring(pIndex, pLength);
        }
    }
}
