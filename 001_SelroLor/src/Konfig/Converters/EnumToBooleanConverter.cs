/*
 * True when the value equals the parameter; going back, the parameter is written to the source
 * only when the target reports true.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    public class EnumToBooleanConverter : IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            // Equals on the boxed value also compares types, so a string parameter never matches
            // an enum value.
            return pValue.Equals(pArameter);
        }

        public object ConvertBack(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            if (pValue.Equals(true) == false)
            {
                // DoNothing leaves the source untouched when the target turns false.
                return Binding.DoNothing;
            }
            
            return pArameter;
        }

    }
}
