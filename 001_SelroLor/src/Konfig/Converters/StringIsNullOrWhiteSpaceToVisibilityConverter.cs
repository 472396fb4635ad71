/*
 * Shows the target only when the bound value is a string with visible content, and collapses it
 * otherwise.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    public class StringIsNullOrWhiteSpaceToVisibilityConverter : IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            try
            {
                // Non-strings become null through the as cast and collapse too; Collapsed, unlike
                // Hidden, frees the layout space.
                if (string.IsNullOrWhiteSpace(pValue as string))
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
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
