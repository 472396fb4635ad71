/*
 * Builds a sample Dokument of the given type with a fixed customer address and, for most types,
 * five example positions that show how the configured VAT rates apply. For the three dunning types
 * it replaces those positions with one open-invoice amount, then adds the fee positions set in
 * AppSettings. It sums the totals with Calc(true) and appends interest positions based on that
 * sum. Every position created is also appended to the shared AppData.PositionList. The document is
 * then recalculated once more and returned.
 */
using SelroLor.AppDataSettings;
using SelroLor.Konfig;
using System;
using System.Collections.Generic;

namespace SelroLor.DAL.TestData
{
    /// <summary>
    /// Static and stateless apart from what it reads from AppSettings and adds to
    /// AppData.PositionList.
    /// </summary>
    public static class TestDataGenerator
    {
        /// <summary>
        /// The four optional text parameters default to null and are forwarded to
        /// DokumentDal.CreateDefault.
        /// </summary>
        public static Dokument GetDokument(DokumentTyp pDokumentTyp, string pKopftext = null, string pHaupttext = null, string pExtratext = null, string pSchlusstext = null)
        {
            // mengeA is the quantity for every single-unit position, including all dunning, fee
            // and interest positions below.
            const decimal mengeA = 1;
            // Net unit price shared by all five example positions, so the Ust examples differ only
            // in their rate.
            const decimal preisA = 100M;

            // Only Produkt B uses this quantity, which shows a multi-unit line next to the
            // single-unit ones.
            const decimal mengeB = 2;

            // The arguments go in the order Haupttext, Kopftext, Extratext, Schlusstext, which
            // differs from this method's own parameter order.
            var dokument = DokumentDal.CreateDefault(pDokumentTyp, pHaupttext, pKopftext, pExtratext, pSchlusstext);

            // Kundendaten
            dokument.AdrLand = "Deutschland";
            dokument.AdrOrt = "Berlin";
            dokument.AdrPlz = "12345";
            dokument.AdrStrasse = "Hauptstraße 123/1";
            dokument.Anrede = "Frau";
            dokument.Vorname = "Sabine";
            dokument.Nachname = "Maier";
            dokument.Firma = "Kunde GmbH.";

            // Positionen
            dokument.Position = new System.Data.Entity.Core.Objects.DataClasses.EntityCollection<Position>
            {
                new Position() {ID = Guid.NewGuid(), DokumentID = dokument.ID, Index = 1, Name = "Produkt A (Beispiel)", Beschreibung = "Dieses Produkt dient als Bespiel um die richtigen Einstellung zu setzen."             , Kategorie = "Produkt"    , Subkategorie = string.Empty, Menge = mengeA, Einheit = "Stk.", IstPreisBrutto = false, Netto = preisA, Ustprozent = AppSettings.StandardUst},
                new Position() {ID = Guid.NewGuid(), DokumentID = dokument.ID, Index = 2, Name = "Produkt B"                        , Beschreibung = "Beschreibung von Produkt B. Text Text Text"                      , Kategorie = "Produkt"    , Subkategorie = string.Empty, Menge = mengeB, Einheit = "Stk.", IstPreisBrutto = false, Netto = preisA, Ustprozent = AppSettings.StandardUst},
                new Position() {ID = Guid.NewGuid(), DokumentID = dokument.ID, Index = 3, Name = "Produkt mit Umsatzsteuer USt./MwSt. Satz 1", Beschreibung = "Beschreibung Produkt mit Umsatzsteuer USt./MwSt. Satz 1.", Kategorie = "USt. Sätze", Subkategorie = string.Empty, IstPreisBrutto = false, Menge = mengeA, Netto = preisA, Ustprozent = AppSettings.VerrechneUst ? AppSettings.Ust1 : AppSettings.StandardUst},
                new Position() {ID = Guid.NewGuid(), DokumentID = dokument.ID, Index = 4, Name = "Produkt mit Umsatzsteuer USt./MwSt. Satz 2", Beschreibung = "Beschreibung Produkt mit Umsatzsteuer USt./MwSt. Satz 2.", Kategorie = "USt. Sätze", Subkategorie = string.Empty, IstPreisBrutto = false, Menge = mengeA, Netto = preisA, Ustprozent = AppSettings.VerrechneUst ? AppSettings.Ust2 : AppSettings.StandardUst},
                new Position() {ID = Guid.NewGuid(), DokumentID = dokument.ID, Index = 5, Name = "Produkt mit Umsatzsteuer USt./MwSt. Satz 2", Beschreibung = "Beschreibung Produkt mit Umsatzsteuer USt./MwSt. Satz 2.", Kategorie = "USt. Sätze", Subkategorie = string.Empty, IstPreisBrutto = false, Menge = mengeA, Netto = preisA, Ustprozent = AppSettings.VerrechneUst ? AppSettings.Ust3 : AppSettings.StandardUst},
            };

            // Wenn Mahnung, dann versuche Verzugsinformationen und wichtige Daten einzubauen
            if (pDokumentTyp == DokumentTyp.Zahlungserinnerung ||
                pDokumentTyp == DokumentTyp.ErsteMahnung ||
                pDokumentTyp == DokumentTyp.LetzteMahnung)
            {
                // Fixed gross amount of the sample open invoice; it carries 0 % VAT because it is
                // entered as a gross figure.
                const decimal brutto = 2500;

                // Reference text that matches the invoice number quoted in the open-invoice
                // position name below.
                dokument.Referenz = "Re 2/2013";
                // Uses the document date, or the current time if none is set, and goes one day
                // back. For example, a Datum of the 10th gives a Leistungsdatum of the 9th.
                dokument.Leistungsdatum = dokument.Datum.GetValueOrDefault(DateTime.Now).AddDays(-1);

                // Removes the five example positions, so a dunning document holds only the open
                // invoice, fees and interest.
                dokument.Position.Clear();

                // Running position number: the open invoice takes 1 and each later position takes
                // ++index, so numbering stays gapless when a fee or interest setting is null.
                int index = 1;

                // This position is added whatever the settings are, so a dunning document always
                // has at least one position.
                dokument.Position.Add(new Position()
                {
                    ID = Guid.NewGuid(),
                    DokumentID = dokument.ID,
                    Index = index,
                    Name = "Offene Rechnung: Re 2/2013 - Sanierung Wohnzimmer",
                    Beschreibung = "Betreff, Lieferung oder Dienstleistung z.B. Sanierung Wohnzimmer",
                    Subkategorie = string.Empty,
                    Menge = mengeA,
                    IstPreisBrutto = true,
                    Brutto = brutto,
                    Ustprozent = 0
                });

                // Inside this branch the condition holds for all three dunning types, so every one
                // of them gets the payment-reminder fee when it is configured.
                if (pDokumentTyp == DokumentTyp.Zahlungserinnerung ||
                    pDokumentTyp == DokumentTyp.ErsteMahnung ||
                    pDokumentTyp == DokumentTyp.LetzteMahnung)
                {
                    // A null setting means no fee position is added and index is not advanced.
                    decimal? gebühr = AppSettings.MahnungZahlungserinnerungGebühr;

                    if (gebühr.HasValue)
                    {
                        dokument.Position.Add(new Position()
                        {
                            ID = Guid.NewGuid(),
                            DokumentID = dokument.ID,
                            Index = ++index,
                            Name = "Mahnkosten " + AppSettings.MahnungZahlungserinnerungBez,
                            Beschreibung = "Mahnkosten und Gebühren",
                            Subkategorie = string.Empty,
                            Menge = mengeA,
                            IstPreisBrutto = true,
                            Brutto = gebühr,
                            Ustprozent = 0
                        });
                    }
                }

                // Fees accumulate: ErsteMahnung gets the reminder fee plus this one, and
                // LetzteMahnung gets up to three fee positions. With all settings present,
                // LetzteMahnung numbers them 2, 3 and 4, and its interest position 5.
                if (pDokumentTyp == DokumentTyp.ErsteMahnung ||
                    pDokumentTyp == DokumentTyp.LetzteMahnung)
                {
                    // The fee is read from the first-dunning fee setting, and its name comes from the
                    // first-dunning name setting.
                    decimal? gebühr = AppSettings.MahnungErsteMahnungGebühr;

                    if (gebühr.HasValue)
                    {
                        dokument.Position.Add(new Position()
                        {
                            ID = Guid.NewGuid(),
                            DokumentID = dokument.ID,
                            Index = ++index,
                            Name = "Mahnkosten " + AppSettings.MahnungErsteMahnungBez,
                            Beschreibung = "Mahnkosten und Gebühren",
                            Subkategorie = string.Empty,
                            Menge = mengeA,
                            IstPreisBrutto = true,
                            Brutto = gebühr,
                            Ustprozent = 0
                        });
                    }
                }

                // The third fee applies only to the last dunning level.
                if (pDokumentTyp == DokumentTyp.LetzteMahnung)
                {
                    decimal? gebühr = AppSettings.MahnungLetzteMahnungGebühr;

                    if (gebühr.HasValue)
                    {
                        dokument.Position.Add(new Position()
                        {
                            ID = Guid.NewGuid(),
                            DokumentID = dokument.ID,
                            Index = ++index,
                            Name = "Mahnkosten " + AppSettings.MahnungLetzteMahnungBez,
                            Beschreibung = "Mahnkosten und Gebühren",
                            Subkategorie = string.Empty,
                            Menge = mengeA,
                            IstPreisBrutto = true,
                            Brutto = gebühr,
                            Ustprozent = 0
                        });
                    }
                }
                //// Summiere Brutto
                dokument.Calc(true);

                //// Berechne Zinsen
                int? mahnungZahlungserinnerungFrist = AppSettings.MahnungZahlungserinnerungFrist;
                // These reminder settings are read for every dunning type but only used when the
                // type is Zahlungserinnerung.
                decimal? mahnungZahlungserinnerungZinsen = AppSettings.MahnungZahlungserinnerungZinsen;

                // Interest needs both a rate and a period. If either is missing, no interest
                // position is added and Nextmahnung keeps its default.
                if (pDokumentTyp == DokumentTyp.Zahlungserinnerung &&
                    mahnungZahlungserinnerungZinsen.HasValue &&
                    mahnungZahlungserinnerungFrist.HasValue)
                {
                    // Read after Calc(true) above, so the base includes the open invoice and all
                    // fee positions, but not the interest position added here.
                    decimal? bruttoGesamt = dokument.GesamtPreisBrutto;
                    int? frist = mahnungZahlungserinnerungFrist ?? 0;

                    decimal? zinsen = Helpers.CalculateZinsen(bruttoGesamt, mahnungZahlungserinnerungZinsen, frist);
                    // The next dunning date is the document date, or now, plus the period in days.
                    // A period of 14 gives a date two weeks after Datum.
                    dokument.Nextmahnung = dokument.Datum.GetValueOrDefault(DateTime.Now).AddDays(Convert.ToDouble(frist));
                    // The p2 format multiplies the rate by 100 and shows two decimals, so a stored
                    // 0.05 with 14 days reads about "5.00 %" for 14 days, with the exact layout
                    // depending on the current culture.
                    string zinssatzText = string.Format("Mahnzinsen in der Höhe von {0:p2} für {1} Tage Zahlungsverzug", mahnungZahlungserinnerungZinsen, frist);

                    dokument.Position.Add(new Position()
                    {
                        ID = Guid.NewGuid(),
                        DokumentID = dokument.ID,
                        Index = ++index,
                        Name = "Mahnzinsen",
                        Beschreibung = zinssatzText,
                        Subkategorie = string.Empty,
                        Menge = mengeA,
                        IstPreisBrutto = true,
                        Brutto = zinsen,
                        Ustprozent = 0
                    });
                }

                // This block repeats the reminder interest steps for ErsteMahnung, using the
                // first-dunning rate and period.
                decimal? mahnungErsteMahnungZinsen = AppSettings.MahnungErsteMahnungZinsen;
                int? mahnungErsteMahnungFrist = AppSettings.MahnungErsteMahnungFrist;

                if (pDokumentTyp == DokumentTyp.ErsteMahnung &&
                    mahnungErsteMahnungZinsen.HasValue &&
                    mahnungErsteMahnungFrist.HasValue)
                {
                    // The gross total includes the reminder fee and the first-dunning fee, since
                    // both were added before Calc(true).
                    decimal? bruttoGesamt = dokument.GesamtPreisBrutto;
                    int? frist = mahnungErsteMahnungFrist ?? 0;

                    decimal? zinsen = Helpers.CalculateZinsen(bruttoGesamt, mahnungErsteMahnungZinsen, frist);
                    dokument.Nextmahnung = dokument.Datum.GetValueOrDefault(DateTime.Now).AddDays(Convert.ToDouble(frist));
                    string zinssatzText = string.Format("Mahnzinsen in der Höhe von {0:p2} für {1} Tage Zahlungsverzug", mahnungErsteMahnungZinsen, frist);

                    dokument.Position.Add(new Position()
                    {
                        ID = Guid.NewGuid(),
                        DokumentID = dokument.ID,
                        Index = ++index,
                        Name = "Mahnzinsen",
                        Beschreibung = zinssatzText,
                        Subkategorie = string.Empty,
                        Menge = mengeA,
                        IstPreisBrutto = true,
                        Brutto = zinsen,
                        Ustprozent = 0
                    });
                }

                // This block repeats the same interest steps for LetzteMahnung, using the
                // last-dunning rate and period.
                decimal? mahnungLetzteMahnungZinsen = AppSettings.MahnungLetzteMahnungZinsen;
                int? mahnungLetzteMahnungFrist = AppSettings.MahnungLetzteMahnungFrist;

                if (pDokumentTyp == DokumentTyp.LetzteMahnung &&
                    mahnungLetzteMahnungZinsen.HasValue &&
                    mahnungLetzteMahnungFrist.HasValue)
                {
                    decimal? bruttoGesamt = dokument.GesamtPreisBrutto;
                    int? frist = mahnungLetzteMahnungFrist ?? 0;

                    decimal? zinsen = Helpers.CalculateZinsen(bruttoGesamt, mahnungLetzteMahnungZinsen, frist);
                    dokument.Nextmahnung = dokument.Datum.GetValueOrDefault(DateTime.Now).AddDays(Convert.ToDouble(frist));
                    string zinssatzText = string.Format("Mahnzinsen in der Höhe von {0:p2} für {1} Tage Zahlungsverzug", mahnungLetzteMahnungZinsen, frist);

                    dokument.Position.Add(new Position()
                    {
                        ID = Guid.NewGuid(),
                        DokumentID = dokument.ID,
                        Index = ++index,
                        Name = "Mahnzinsen",
                        Beschreibung = zinssatzText,
                        Subkategorie = string.Empty,
                        Menge = mengeA,
                        IstPreisBrutto = true,
                        Brutto = zinsen,
                        Ustprozent = 0
                    });
                }
            }

            // This runs for every document type, so the shared position list grows by this
            // document's positions on each call.
            AppData.PositionList.AddRange(dokument.Position);

            // Summiere Brutto
            dokument.Calc(true);
            // This runs after the final Calc(true), which also covers any interest position added
            // after the first sum.
            dokument.CalcUStItemList(false);

            return dokument;
        }
    }
}
