/*
 * Passes an image or any other value through unchanged, but turns null into UnsetValue. The
 * binding then uses its FallbackValue, or the target's default when none is set, instead of null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    public class NullImageConverter : IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            try
            {
                if (pValue == null)
                {
                    return DependencyProperty.UnsetValue;
                }

                return pValue;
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
