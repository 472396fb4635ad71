/*
 * Collapses the target for the integer status values 1 and 11 and shows it for every other
 * integer; a null or non-integer value is collapsed too.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    [ValueConversion(typeof(bool?), typeof(Visibility))]
    public class VisibilityStatusHideOffenConverter : IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            try
            {
                // Null fails the is int? test, so an absent status hides the target rather than
                // showing it.
                if (!(pValue is int?))
                {
                    return Visibility.Collapsed;
                }

                var wert = (int?)pValue;

                // Example: 11 gives Collapsed, 2 gives Visible. The attribute names bool?, but
                // only int values are matched.
                if (wert == 1 || wert == 11)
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
