/*
 * Maps a nullable bool to Visibility like VisibilityConverter, but hides with Hidden, so the
 * element keeps its layout space while invisible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    [ValueConversion(typeof(bool?), typeof(Visibility))]
    public class VisibilityHiddenConverter : IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            try
            {
                // Values of other types return UnsetValue; null passes this check and is then
                // treated like false.
                if (pValue != null && !(pValue is bool?))
                {
                    return DependencyProperty.UnsetValue;
                }

                var isVisible = (bool?)pValue;

                if (isVisible == true)
                {
                    return Visibility.Visible;
                }

                return Visibility.Hidden;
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
