/*
 * Reports whether a nullable date has already arrived, comparing calendar days only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    [ValueConversion(typeof(DateTime?), typeof(bool))]
    public class IsActualDateConverter : IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            try
            {
                // The as cast turns null and anything that is not a DateTime into null, which then
                // gives false.
                var date = pValue as DateTime?;

                // Times of day are dropped on both sides, so any time today counts: today at 23:59
                // gives true, tomorrow at 00:00 gives false.
                if (date != null && date.Value.Date <= DateTime.Now.Date)
                {
                    return true;
                }

                return false;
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
