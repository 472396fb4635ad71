/*
 * Yields true only for a string with at least one non-whitespace character; null, "", "  " and any
 * non-string value give false, because the as cast turns non-strings into null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    public class StringIsNotNullOrWhiteSpaceToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrWhiteSpace(value as string))
            {
                return false;
            }

            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
