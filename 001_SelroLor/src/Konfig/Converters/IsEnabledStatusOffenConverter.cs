/*
 * Turns an integer status into a bool that is true only for the value 1.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    [ValueConversion(typeof(int), typeof(bool))]
    public class IsEnabledStatusOffenConverter : IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            try
            {
                // Null fails the is int? test, as does any boxed type other than int, so both give
                // false rather than UnsetValue.
                if (!(pValue is int?))
                {
                    return false;
                }

                var wert = (int?)pValue;

                // Example: 1 gives true; 11 or any other number gives false.
                if (wert == 1)
                {
                    return true;
                }

                return false;
            }
            catch
            {
                return DependencyProperty.UnsetValue;
            }
        }

        public object ConvertBack(object pValue, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
