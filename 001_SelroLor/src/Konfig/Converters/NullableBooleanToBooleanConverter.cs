/*
 * Turns a nullable bool into a plain bool for targets that cannot hold null, treating null as
 * false; converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace SelroLor.Konfig.Converters
{

    [ValueConversion(typeof(bool?), typeof(bool))]
    public class NullableBooleanToBooleanConverter : IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            try
            {
                if (pValue == null)
                {
                    return false;
                }
                // A boxed non-bool such as the string "true" fails this cast, and the catch
                // returns UnsetValue.
                return (bool)pValue;
            }
            catch
            {
                
                return DependencyProperty.UnsetValue;
            }
        }

        public object ConvertBack(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
