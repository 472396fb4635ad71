/*
 * Maps a nullable bool to Visibility: true shows the target, while false and null collapse it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    [ValueConversion(typeof(bool?), typeof(Visibility))]
    public class VisibilityConverter : IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            try
            {
                // A value of any other type returns UnsetValue instead of a visibility, so the
                // binding falls back rather than hiding the element.
                if (pValue != null && !(pValue is bool?))
                {
                    return DependencyProperty.UnsetValue;
                }

                var isVisible = (bool?)pValue;

                // Comparing with true treats null like false.
                if (isVisible == true)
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
