/*
 * Tests whether the parameter's string form occurs inside the value's string form, and going back
 * passes the parameter to the source unless the value is false.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    public class EnumToBooleanConverterText : IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            try
            {
                // string.Contains compares ordinally and case-sensitively; any exception in this
                // line yields UnsetValue instead of breaking the binding.
                return pValue.ToNullString().Contains(pArameter.ToNullString());
            }
            catch
            {
                
                return DependencyProperty.UnsetValue;
            }

        }

        public object ConvertBack(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            if (pValue.Equals(false))
            {
                return DependencyProperty.UnsetValue;
            }
            
            return pArameter;
        }

    }
}
