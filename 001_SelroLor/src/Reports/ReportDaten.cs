/*
 * Flat, serializable set of header values for one report document: identity, dates, status, texts,
 * section flags, numbered spare slots and customer data. It holds no logic beyond one read-only
 * alias, so every value, including ones that look derivable from others, has to be filled in by
 * whoever builds the object.
 */
using System;

namespace SelroLor.Reports
{
    [Serializable]
    public class ReportDaten
    {
        /// <summary>
        /// Id and Nummer are nullable, so a template sees null rather than Guid.Empty or 0 when
        /// they are not set.
        /// </summary>
        public Guid? Id { get; set; }
        public string Typ { get; set; }
        public int? Nummer { get; set; }
        public string Name { get; set; }
        public string RegKassennummer { get; set; }

        /// <summary>
        /// Datum is nullable, but Jahr, Monat and Tag below are plain ints that stay 0 unless set
        /// and are not derived from Datum here, so the caller must keep them in step.
        /// </summary>
        public DateTime? Datum { get; set; }
        public int Jahr { get; set; }
        public int Monat { get; set; }
        public int Tag { get; set; }

        public string Status { get; set; }
        public int StatusCode { get; set; }
        public string Betreff { get; set; }
        public string Waehrungsymbol { get; set; }
        public string Referenz { get; set; }
        public string Steuernummer { get; set; }

        public DateTime? Faellig { get; set; }
        public DateTime? Gedruckt { get; set; }
        public bool IstDuplikat { get; set; }
        public string DuplikatText { get; set; }
        public string ZusatzDatumText { get; set; }

        public string Sachbearbeiter { get; set; }
        public string SachbearbeiterText { get; set; }

        public DateTime? Leistungsdatum { get; set; }
        public DateTime? LeistungsdatumBis { get; set; }
        public string LeistungsdatumText { get; set; }
        public DateTime? Zahldatum { get; set; }
        public string LeistungsZeitraumText { get; set; }

        /// <summary>
        /// The Hat flags are independent settable booleans; HatUidUndUSt is not computed from
        /// HatUid and HatUSt, so nothing in this class keeps the three consistent.
        /// </summary>
        public bool HatRabatt { get; set; }
        public bool HatZuOderAbschlag { get; set; }
        public bool HatZwischenSummen { get; set; }
        public bool HatUid { get; set; }
        public bool HatUSt { get; set; }
        public bool HatUidUndUSt { get; set; }
        public bool HatZahlungen { get; set; }

        /// <summary>
        /// Feld1 to Feld8, Zahl1 to Zahl5 and Datum1 to Datum3 are generic slots with no meaning
        /// assigned in this class.
        /// </summary>
        public string Feld1 { get; set; }
        public string Feld2 { get; set; }
        public string Feld3 { get; set; }
        public string Feld4 { get; set; }
        public string Feld5 { get; set; }
        public string Feld6 { get; set; }
        public string Feld7 { get; set; }
        public string Feld8 { get; set; }

        public decimal? Zahl1 { get; set; }
        public decimal? Zahl2 { get; set; }
        public decimal? Zahl3 { get; set; }
        public decimal? Zahl4 { get; set; }
        public decimal? Zahl5 { get; set; }

        public DateTime? Datum1 { get; set; }
        public DateTime? Datum2 { get; set; }
        public DateTime? Datum3 { get; set; }

        public string KundenBezeichnung { get; set; }

        /// <summary>
        /// Read-only alias of KundenBezeichnung with no setter, so values can only be written
        /// through KundenBezeichnung and both names always read the same text.
        /// </summary>
        public string KundeBezeichnung
        {
            get
            {
                return KundenBezeichnung;
            }
        }

        public string AnredeTitleName { get; set; }
        public string AdresseGesamt { get; set; }
        public string LiefAdresseGesamt { get; set; }
        public string Kommentar { get; set; }
        public string Historie { get; set; }

        /// <summary>
        /// Customer-side counterparts of the generic Zahl and Feld slots, again without meaning
        /// assigned here.
        /// </summary>
        public decimal? KundeZahl1 { get; set; }
        public decimal? KundeZahl2 { get; set; }
        public decimal? KundeZahl3 { get; set; }
        public decimal? KundeZahl4 { get; set; }
        public decimal? KundeZahl5 { get; set; }

        public string KundeFeld1 { get; set; }
        public string KundeFeld2 { get; set; }
        public string KundeFeld3 { get; set; }
        public string KundeFeld4 { get; set; }
        public string KundeFeld5 { get; set; }
        public string KundeFeld6 { get; set; }
        public string KundeFeld7 { get; set; }
        public string KundeFeld8 { get; set; }
        public string Umsatzsteuerbefreiung { get; set; }

    }// Class
}// Namespace
