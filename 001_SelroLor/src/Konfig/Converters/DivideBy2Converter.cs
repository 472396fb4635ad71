/*
 * Halves a numeric bound value and subtracts an integer parameter, never going below zero;
 * converting back hands the parameter to the source unless the incoming value is false.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    public class DivideBy2Converter : IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            try
            {
                var aSource = System.Convert.ToDouble(pValue);
                var aParameter = System.Convert.ToInt32(pArameter);
                // Value 100 with parameter 10 gives 40; value 10 with parameter 10 gives -5,
                // clamped to 0; a null parameter converts to 0, and unconvertible input ends in
                // the catch.
                return Math.Max((aSource / 2) - aParameter, 0);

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
