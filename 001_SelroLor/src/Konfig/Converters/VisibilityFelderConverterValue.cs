/*
 * Shows a field only when its bound value has content: null and blank strings collapse it, and
 * everything else makes it visible; one-way only.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    [ValueConversion(typeof(bool?), typeof(Visibility))]
    public class VisibilityFelderConverterValue : IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            try
            {
                if (pValue == null)
                {
                    return Visibility.Collapsed;
                }
                var aStrValue = pValue as string;
                // Collapsed rather than Hidden, so the element also gives up its layout space.
                if (aStrValue != null && String.IsNullOrWhiteSpace(aStrValue))
                {
                    return Visibility.Collapsed;
                }
                // Any non-null value that is not a string ends here, including a bool false, so
                // the value's presence, not its truth, decides.
                return Visibility.Visible;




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
