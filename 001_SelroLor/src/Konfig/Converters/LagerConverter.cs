/*
 * Formats a stock quantity for a multi-binding as quantity, unit and a localized in-stock text.
 * The first value acts as a switch that hides the text when it is false or null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using SelroLor.AppDataSettings;

namespace SelroLor.Konfig.Converters
{
    public class LagerConverter : IMultiValueConverter
    {
        public object Convert(object[] pValues, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            try
            {
                // The first value may be any non-null object other than false; the quantity in the
                // second value must not be blank.
                if (pValues[0] == null || pValues[0] is bool && !(bool)pValues[0] ||
                    pValues[1] == null || string.IsNullOrWhiteSpace(pValues[1].ToString()))
                {
                    return DependencyProperty.UnsetValue;
                }

                // The quantity is formatted with the mask from AppSettings, while the third value
                // is inserted as it is.
                var menge = "{0:" + AppSettings.MengeMask + "}";
                var aufLagerText = Resources.Localization.Resources.LagerConverter_Convert_AufLager;

                // If the third value is empty, the text would contain two spaces, which Replace
                // collapses to one; a missing third value throws and yields UnsetValue.
                return string.Format(menge + " {1} {2}", pValues[1], pValues[2], aufLagerText).Replace("  ", " ");
            }
            catch
            {
                return DependencyProperty.UnsetValue;
            }
        }

        public object[] ConvertBack(object pValue, Type[] pTargetTypes, object pArameter, CultureInfo pCulture)
        {
            var retval = ((string)pValue).Split(' ');

            return retval;
        }
    }
}
