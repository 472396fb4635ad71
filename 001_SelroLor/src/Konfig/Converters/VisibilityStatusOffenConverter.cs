/*
 * Shows the target only for the integer status values 1 and 11, the reverse of
 * VisibilityStatusHideOffenConverter for integers. Null and non-integers are collapsed, so both
 * converters hide the target for them.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    [ValueConversion(typeof(bool?), typeof(Visibility))]
    public class VisibilityStatusOffenConverter : IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            try
            {
                if (!(pValue is int?))
                {
                    return Visibility.Collapsed;
                }

                var wert = (int?)pValue;

                // Example: 11 gives Visible, 12 gives Collapsed.
                if (wert == 1 || wert == 11)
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
