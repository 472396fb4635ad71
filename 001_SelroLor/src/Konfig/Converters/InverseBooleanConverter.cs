/*
 * Negates a boolean for one-way WPF bindings. A null input passes through as null, and the
 * converter offers no conversion back.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    [ValueConversion(typeof(bool), typeof(bool))]
    public class InverseBooleanConverter : IValueConverter
    {
        #region IValueConverter Members
            public object Convert(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
            {
                try
                {
                    if (pValue != null)
                    {
                        // Any non-bool value makes the cast throw. The catch then returns
                        // UnsetValue, so the binding falls back to its default.
                        return !(bool)pValue;
                    }
                    else
                    {
                        return null;
                    }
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
        #endregion
    }
}
