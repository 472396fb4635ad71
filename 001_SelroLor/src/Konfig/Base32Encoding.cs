using System.Text;

namespace SelroLor.Konfig
{
    /// <summary>Base32 (RFC 4648: A-Z, 2-7, '=' padding), the alphabet of the receipt's OCR code.</summary>
    public static class Base32Encoding
    {
        private const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

        /// <summary>The text's UTF-8 bytes in Base32.</summary>
        public static string ToString32(string pText)
        {
            return ToString32(Encoding.UTF8.GetBytes(pText));
        }

        public static string ToString32(byte[] pData)
        {
            var vResult = new StringBuilder();
            int vBuffer = 0, vBits = 0;
            foreach (var vByte in pData)
            {
                vBuffer = (vBuffer << 8) | vByte;
                vBits += 8;
                while (vBits >= 5)
                {
                    vBits -= 5;
                    vResult.Append(Alphabet[(vBuffer >> vBits) & 31]);
                }
            }
            if (vBits > 0)
                vResult.Append(Alphabet[(vBuffer << (5 - vBits)) & 31]);
            while (vResult.Length % 8 != 0)
                vResult.Append('=');
            return vResult.ToString();
        }
    }
}
