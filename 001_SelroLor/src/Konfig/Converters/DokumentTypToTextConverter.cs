/*
 * Shows the enum member name of a DokumentTyp in a one-way binding.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using SelroLor.DAL;

namespace SelroLor.Konfig.Converters
{
    [ValueConversion(typeof(DokumentTyp), typeof(string))]
    public class DokumentTypToTextConverter : IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            try
            {
                // Null and values that fail the cast both yield UnsetValue, so the binding falls
                // back to its FallbackValue or the target's default.
                if (pValue == null)
                {
                    return DependencyProperty.UnsetValue;
                }

                var dokumentStatus = (DokumentTyp)pValue;

                // Enum.GetName returns null for a number that has no member, and the binding
                // receives that null.
                return Enum.GetName(typeof(DokumentTyp), dokumentStatus);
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
