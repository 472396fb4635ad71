/*
 * Gives true for null, empty or whitespace-only strings and false for any other text; for example,
 * "  " gives true and "a" gives false; one-way only.
 */
using System;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    public class StringIsNullOrWhiteSpaceToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Non-string values are treated like null and give true.
            if (string.IsNullOrWhiteSpace(value as string))
            {
                return true;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Windows.DependencyProperty.UnsetValue;
        }

    }
}
