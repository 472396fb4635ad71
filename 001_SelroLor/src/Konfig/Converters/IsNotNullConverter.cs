/*
 * Yields true for any non-null value and false for null, with no conversion back; IsNullConverter
 * gives the opposite.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    public class IsNotNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
