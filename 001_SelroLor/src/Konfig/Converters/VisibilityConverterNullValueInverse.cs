/*
 * Shows the target when the bound value is null or false, and collapses it for true and for any
 * other non-null value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    [ValueConversion(typeof(bool?), typeof(Visibility))]
    public class VisibilityConverterNullValueInverse : IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            try
            {
                if (pValue == null)
                {
                    return Visibility.Visible;
                }

                // The is test guards the unboxing cast, so a string or number skips this branch
                // and is collapsed instead of throwing. Example: false gives Visible, true gives
                // Collapsed.
                if (pValue is bool? && !(bool)pValue)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;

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
