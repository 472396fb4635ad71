/*
 * Turns a bound decimal into a brush: negative amounts get one fixed RGB colour, zero and positive
 * amounts another, and anything else is left unset.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

namespace SelroLor.Konfig.Converters
{
    public class ColorValueConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            // The as-cast only matches a boxed decimal, so an int 5 or a double -1.0 becomes null
            // here and yields UnsetValue rather than a brush.
            var aValue = pValue as decimal?;
            if (aValue == null)
            {
                return DependencyProperty.UnsetValue;
            }
            // -0.01m lands here and 0m goes to the else branch; each call builds a new brush.
            if (aValue < 0)
            {
                return new SolidColorBrush(Color.FromRgb(222, 111, 111));
            }
            else
            {
                return new SolidColorBrush(Color.FromRgb(255, 255, 255));
            }
            
        
        }

        public object ConvertBack(object pValue, Type pTargetType, object pArameter, System.Globalization.CultureInfo pCulture)
        {
            return DependencyProperty.UnsetValue;
        }

        public override object ProvideValue(IServiceProvider pServiceProvider)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
