/*
 * Subtracts an integer parameter from a numeric bound value, clamping at zero; converting back
 * returns the parameter unless the incoming value is false.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    public class Subtract2Converter : IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            try
            {
                var aSource = System.Convert.ToDouble(pValue);
                var aParameter = System.Convert.ToInt32(pArameter);
                // Value 30 with parameter 4 gives 26, and value 3 gives 0 instead of -1; the
                // result is a double, and input that cannot be converted gives UnsetValue.
                return Math.Max(aSource - aParameter, 0);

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
