/*
 * Turns a DokumentStatus into display text for a one-way binding. Each plain status shares its
 * label with its Gesperrt counterpart. Labels come from localized resources, except for the Fällig
 * pair, which uses a fixed string.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using SelroLor.DAL;
using SelroLor.UserControls.Localization;

namespace SelroLor.Konfig.Converters
{
    [ValueConversion(typeof(DokumentStatus), typeof(string))]
    public class DokumentStatusToTextConverter : IValueConverter
    {
        public object Convert(object pValue, Type pTargetType, object pArameter, CultureInfo pCulture)
        {
            try
            {
                // A null status shows the same text as Offen rather than leaving the target empty.
                if (pValue == null)
                {
                    return DokumentUserControlResource.Open;
                }

                // A value that is not a boxed DokumentStatus throws here and ends in the catch,
                // which hands the binding UnsetValue.
                var status = (DokumentStatus)pValue;

                switch (status)
                {
                    case DokumentStatus.Offen:
                    case DokumentStatus.GesperrtOffen:
                        return DokumentUserControlResource.Open;

                    case DokumentStatus.Bezahlt:
                    case DokumentStatus.GesperrtBezahlt:
                        return DokumentUserControlResource.Paid;

                    case DokumentStatus.Storniert:
                    case DokumentStatus.GesperrtStorniert:
                        return Resources.Localization.Resources.Storniert;

                    case DokumentStatus.Fällig:
                    case DokumentStatus.GesperrtFällig:
                        return "Fällig";

                    // Any status outside the four pairs shows its enum member name; for a number
                    // with no member, Enum.GetName yields null.
                    default:
                        return Enum.GetName(typeof(DokumentStatus), status);
                }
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
