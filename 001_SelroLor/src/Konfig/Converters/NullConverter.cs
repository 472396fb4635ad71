/*
 * Reports whether a bound value is present: any non-null value gives true, null gives false, and
 * the conversion runs one way only.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    [ValueConversion(typeof(object), typeof(bool))]
    public class NullConverter : IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            try
            {
                return pValue != null;

            }
            catch
            {

                return DependencyProperty.UnsetValue;
            }
        }

        public object ConvertBack(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            // UnsetValue is returned for every input, so nothing useful flows back to the source.
            return DependencyProperty.UnsetValue;
        }
    }
}
