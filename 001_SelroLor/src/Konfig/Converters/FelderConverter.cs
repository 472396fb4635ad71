/*
 * Joins a label and a value from a multi-binding into one "label: value" text, and splits such
 * text back on spaces.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SelroLor.Konfig.Converters
{
    public class FelderConverter : IMultiValueConverter
    {
        public object Convert(object[] pValues, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            try
            {
                // Both values must be present and not blank; otherwise the binding gets
                // UnsetValue. Fewer than two values throw and end in the catch.
                if (pValues[0] == null || string.IsNullOrWhiteSpace(pValues[0].ToString()) ||
                    pValues[1] == null || string.IsNullOrWhiteSpace(pValues[1].ToString()))
                {
                    return DependencyProperty.UnsetValue;
                }

                // Example: "Farbe" and "Rot" give "Farbe: Rot".
                return string.Format("{0}: {1}", pValues[0], pValues[1]);
            }
            catch
            {
                return DependencyProperty.UnsetValue;
            }
        }

        public object[] ConvertBack(object pValue, Type[] pTargetTypes, object pArameter, CultureInfo pCulture)
        {
            // Splitting keeps the colon: "Farbe: Rot" yields "Farbe:" and "Rot", and a value
            // containing spaces yields more than two parts.
            var ret = ((string)pValue).Split(' ');

            return ret;
        }
    }
}
