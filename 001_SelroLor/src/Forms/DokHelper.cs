/*
 * Holds one document's display values as a flat row and turns the numeric type and status codes
 * into readable text for the UI.
 */
using System;
using SelroLor.Konfig;
using SelroLor.UserControls.Localization;

namespace SelroLor.Forms
{
    public class DokHelper
    {
        public Guid Id { get; set; }

        public int? Nummer { get; set; }

        public string Name { get; set; }

        public int? Typ { get; set; }

        /// <summary>
        /// Gives the DokumentTyp member name for the stored number, or null when Typ is null or the
        /// number matches no defined member.
        /// </summary>
        public string TypText => Typ == null ? null : Enum.GetName(typeof(DokumentTyp), Typ.Value);

        public string Betreff { get; set; }

        public int? Status { get; set; }

        public string StatusText
        {
            get
            {
                // Starts empty, so a null Status, or a value that none of the cases below match,
                // shows as an empty string rather than null.
                var tStatusText = "";
                if (Status != null)
                {
                    // Each locked (Gesperrt) state shares its text with the matching unlocked
                    // state, so locking does not show in this text.
                    switch ((DokumentStatus)Status.Value)
                    {
                        case DokumentStatus.Offen:
                        case DokumentStatus.GesperrtOffen:
                            tStatusText = DokumentUserControlResource.Open;
                            break;
                        case DokumentStatus.Fällig:
                        case DokumentStatus.GesperrtFällig:
                            tStatusText = DokumentUserControlResource.Due;
                            break;
                        case DokumentStatus.Bezahlt:
                        case DokumentStatus.GesperrtBezahlt:
                            tStatusText = DokumentUserControlResource.Paid;
                            break;
                        case DokumentStatus.Storniert:
                        case DokumentStatus.GesperrtStorniert:
                            tStatusText = Resources.Localization.Resources.Storniert;
                            break;
                    }
                }

                return tStatusText;
            }
        }

        public DateTime? Datum { get; set; }
    }
}
