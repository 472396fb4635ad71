/*
 * Builds the booking list shown in this control and sets up the account pickers for new bookings.
 * DataBindEa reads the expense bookings for the chosen date range and passes each to
 * ComputeBuchungen with one shared result list. If chkSoll is checked, OffeneRechnungBuchen adds
 * generated postings for open invoices and credit notes, and RegKassenBonBuchen does the same for
 * register receipts. The list is then sorted, each entry is classified with CheckKontoNummer, and
 * the list is filtered by tbSuche and loaded into _buchungenComputedList. DataBindComboBoxes sets
 * the Soll/Haben captions, account lists and VAT controls from the chosen booking type.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Editors;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using SelroLor.UserControls.Localization;

namespace SelroLor.UserControls
{
    public partial class AusgabenUserControl
    {
        #region Methods

        #region [DataBind (Allgemein)]

        private void DataBindEa()
        {
            // Sign factor used in the classification loop. For an expense with Netto 100, Gewinn
            // becomes -100 and Netto stays 100. With Netto -50, Gewinn stays -50 because it is not
            // positive, and Netto becomes 50.
            var xUstFaktor = -1;

            // The 'as' cast gives null when no date is picked or the value is not a DateTime. The
            // null is passed on unchanged to the data and search calls.
            var xVon = cbDatumVon.EditValue as DateTime?;
            var xBis = cbDatumBis.EditValue as DateTime?;

            // Ausgaben/Buchungen
            var xAusgabenList = BuchungDal.ReadAusgabenAll(xVon, xBis);

            // Register init
            var xBuchungenFinal = new List<Buchung>();

            // Registrierung Ausgaben/Buchungen
            foreach (var xBuchung in xAusgabenList)
            {
                // The tax amount is recalculated from the stored net amount before further
                // processing. Ust is the rate as a fraction, so Netto 200 with Ust 0.19 gives 38.
                xBuchung.UstBetrag = xBuchung.Netto * xBuchung.Ust;

                ComputeBuchungen(xBuchung, xBuchungenFinal);
            }

            // IsChecked is a nullable bool, so an indeterminate checkbox counts as unchecked here.
            if (chkSoll.IsChecked == true)
            {
                //To list is necessary because of TLinq
                var xDokumenteOffene = AppDataSettings.AppData.DokumentList
                    .Where(vDok =>
                        ((vDok.Typ == (int) DokumentTyp.Rechnung) ||
                         (vDok.Typ == (int) DokumentTyp.Gutschrift) ||
                         (vDok.Typ == (int) DokumentTyp.Auftragsbestätigung && AppDataSettings.AppSettings.AusgabenAlsoAuftrage)) &&
                        (vDok.Status != (int) DokumentStatus.Storniert))
                    .ToList();

                // The documents are copied into a list typed as Dokument with the capacity set in
                // advance, because SearchInDokument takes that type.
                var xDokumentenListeBuffer = new List<Dokument>(xDokumenteOffene.Count);
                xDokumentenListeBuffer.AddRange(from xDokument in xDokumenteOffene
                    select (Dokument) xDokument);

                // An empty search text is passed, so only the date range from the pickers narrows
                // the documents here.
                var xDokumentenListeFinal = Helpers.SearchInDokument("", xDokumentenListeBuffer, xVon, xBis).ToList();

                foreach (var xOffeneRechnung in xDokumentenListeFinal)
                {
                    OffeneRechnungBuchen(xOffeneRechnung, xBuchungenFinal);
                }
            }

            // Register receipts are added only in versions with the register feature. Unlike
            // invoices, they are not filtered by status or by chkSoll.
            if (VersionSettings.HasKasse)
            {
                var xKassenbonsOffene = AppDataSettings.AppData.DokumentList
                    .Where(vDok => (vDok.Typ == (int) DokumentTyp.Registrierkasse)).ToList();

                var xKassenboenBuffer = new List<Dokument>(xKassenbonsOffene.Count);
                xKassenboenBuffer.AddRange(from xDokument in xKassenbonsOffene
                    select (Dokument) xDokument);

                var xKassenboenFinal = Helpers.SearchInDokument("", xKassenboenBuffer, xVon, xBis).ToList();

                foreach (var xOffeneRegKasse in xKassenboenFinal)
                {
                    RegKassenBonBuchen(xOffeneRegKasse, xBuchungenFinal);
                }
            }

            //Sortieren aufsteigend / absteigend
            xBuchungenFinal = xBuchungenFinal.OrderBy(pX => pX.Datum).ToList();

            // OrderBy is stable, so bookings with the same date keep their insertion order.
            // Reversing gives descending order and also flips that tie order.
            if (_isReverse)
            {
                xBuchungenFinal.Reverse();
            }


            // ToList makes a copy, so the two Add calls below do not change the settings list.
            var xKontenAusgaben = AppDataSettings.AppSettings.KontenplanAusgabenList.ToList();
            xKontenAusgaben.Add(AppDataSettings.AppSettings.KontenplanGutschrift);
            xKontenAusgaben.Add(AppDataSettings.AppSettings.KontenplanGebühr);

            // Union drops duplicate account names before the two single zero-rate revenue accounts
            // are appended.
            var xKontenErtraege = AppDataSettings.AppSettings.KontenplanErtragskontoList.Union(AppDataSettings.AppSettings.KontenplanSonstigeErtragskontoList).ToList();
            xKontenErtraege.Add(AppDataSettings.AppSettings.KontenplanErtragskontoAusland0Prozent);
            xKontenErtraege.Add(AppDataSettings.AppSettings.KontenplanErtragskontoEu0Prozent);

            // Saldo is taken before any sign flips, so it keeps the original sign of Netto. The
            // branches set the precedence: an expense account on Konto beats a revenue account on
            // GKonto, and anything else becomes a plain booking.
            for (var i = 0; i < xBuchungenFinal.Count; i++)
            {
                //Für die Buchung die Sollseite füllen:
                xBuchungenFinal[i].Saldo = xBuchungenFinal[i].Netto;

                if (CheckKontoNummer(xBuchungenFinal[i].Konto, xKontenAusgaben))
                {
                    xBuchungenFinal[i].Gewinn = xBuchungenFinal[i].Netto;
                    xBuchungenFinal[i].Typ = (int) BuchungTyp.Ausgabe;
                    xBuchungenFinal[i].UstCode = "Ausgabe";

                    if (xBuchungenFinal[i].Gewinn > 0)
                    {
                        xBuchungenFinal[i].Gewinn *= xUstFaktor;
                    }

                    if (xBuchungenFinal[i].Netto < 0)
                    {
                        xBuchungenFinal[i].Netto *= xUstFaktor;
                    }

                    if (xBuchungenFinal[i].UstBetrag < 0)
                    {
                        xBuchungenFinal[i].UstBetrag *= xUstFaktor;
                    }
                }
                else if (CheckKontoNummer(xBuchungenFinal[i].GKonto, xKontenErtraege))
                {
                    xBuchungenFinal[i].Gewinn = xBuchungenFinal[i].Netto;
                    xBuchungenFinal[i].Typ = (int) BuchungTyp.Einnahme;
                    // A UstCode that is already set on the booking is kept. Only empty codes get
                    // the domestic default.
                    if (string.IsNullOrWhiteSpace(xBuchungenFinal[i].UstCode))
                    {
                        xBuchungenFinal[i].UstCode = "Erlös Inland";
                    }
                }
                else
                {
                    xBuchungenFinal[i].Typ = (int) BuchungTyp.Buchung;
                    xBuchungenFinal[i].UstCode = "Sonstige";
                }
            }

            // Filtering runs after classification, so the loaded list holds the classified Typ and
            // UstCode values.
            var xBuchungenFinalIncludeSearch = Helpers.SearchInAusgaben(tbSuche.Text, xBuchungenFinal).ToList();
            _buchungenComputedList.Load(xBuchungenFinalIncludeSearch);

            SearchAusgabenInContext(tbSuche.Text, false);
        }


        /// <summary>
        /// Returns true as soon as any list entry matches pKonto, and false for an empty or
        /// whitespace pKonto. An entry matches in one of three ways: by case-insensitive equality,
        /// by equal Helpers.GetKontoNummer results when pKonto ends with ")", or when the entry
        /// contains pKonto as a substring (case-sensitive). For example, pKonto "4400" matches the
        /// entry "4400 Wareneingang" through the last rule. Null entries are skipped.
        /// </summary>
        internal static bool CheckKontoNummer(string pKonto, List<string> pKontenplanAusgabenList)
        {
            {
                if (string.IsNullOrWhiteSpace(pKonto))
                {
                    return false;
                }

                foreach (var xKonto in pKontenplanAusgabenList)
                {
                    if (xKonto != null && xKonto.ToLower() == pKonto.ToLower())
                    {
                        return true;
                    }

                    if (xKonto != null && (pKonto.EndsWith(")") &&
                                           Helpers.GetKontoNummer(xKonto) == Helpers.GetKontoNummer(pKonto)))
                    {
                        return true;
                    }

                    if (xKonto != null && xKonto.Contains(pKonto))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        #endregion

        #region [DataBind (ComboBoxes)]

        /// <summary>
        /// The selection handler is detached while the captions and sources are reassigned, then
        /// reattached at the end. If no branch matches the text, the pickers stay as they were.
        /// Einlage and Entnahme are matched by substring, the other types by exact text.
        /// </summary>
        private void DataBindComboBoxes(string pText)
        {
            cbBuchungTyp.SelectedIndexChanged -= CbBuchungTyp_OnSelectedIndexChanged;

            if (pText == AusgabenUserControlResource.Alle || string.IsNullOrWhiteSpace(pText))
            {
                liKonto.Caption = AusgabenUserControlResource.Soll;
                cbKonto.ItemsSource = AppDataSettings.AppSettings.KontenplanAlleList;

                liGKonto.Caption = AusgabenUserControlResource.Haben;
                cbGKonto.ItemsSource = AppDataSettings.AppSettings.KontenplanAlleList;
                ShowUstControls();
            }
            else if (pText == AusgabenUserControlResource.Ausgabe || string.IsNullOrWhiteSpace(pText))
            {
                liKonto.Caption = AusgabenUserControlResource.Ausgabe;
                cbKonto.ItemsSource = AppDataSettings.AppSettings.KontenplanAusgabenList;

                liGKonto.Caption = AusgabenUserControlResource.Zahlungsmittel;
                cbGKonto.ItemsSource = AppDataSettings.AppSettings.KontenplanZahlungsmittelList;
                ShowUstControls();
            }
            else if (pText == AusgabenUserControlResource.Buchung || pText == AusgabenUserControlResource.Umbuchung)
            {
                liKonto.Caption = AusgabenUserControlResource.Zahlungsmittel;
                cbKonto.ItemsSource = AppDataSettings.AppSettings.KontenplanZahlungsmittelList;

                liGKonto.Caption = AusgabenUserControlResource.Zahlungsmittel;
                cbGKonto.ItemsSource = AppDataSettings.AppSettings.KontenplanZahlungsmittelList;
                HideUstControls();
            }
            else if (pText.Contains(AusgabenUserControlResource.Einlage))

            {
                liKonto.Caption = AusgabenUserControlResource.Zahlungsmittel;
                cbKonto.ItemsSource = AppDataSettings.AppSettings.KontenplanZahlungsmittelList;

                liGKonto.Caption = AusgabenUserControlResource.PrivatKonto;
                cbGKonto.ItemsSource = AppDataSettings.AppSettings.KontenplanPrivatList;
                HideUstControls();
            }
            else if (pText.Contains(AusgabenUserControlResource.Entnahme))
            {
                liKonto.Caption = AusgabenUserControlResource.PrivatKonto;
                cbKonto.ItemsSource = AppDataSettings.AppSettings.KontenplanPrivatList;

                liGKonto.Caption = AusgabenUserControlResource.Zahlungsmittel;
                cbGKonto.ItemsSource = AppDataSettings.AppSettings.KontenplanZahlungsmittelList;
                HideUstControls();
            }
            else if (pText == AusgabenUserControlResource.Eröffnung)
            {
                liKonto.Caption = AusgabenUserControlResource.Zahlungsmittel;
                cbKonto.ItemsSource = AppDataSettings.AppSettings.KontenplanZahlungsmittelList;

                liGKonto.Caption = AusgabenUserControlResource.Eröffnungsbilanz;
                cbGKonto.ItemsSource = AppDataSettings.AppSettings.KontenplanAnfangBuchungenList;

                HideUstControls();
            }
            else if (pText == Buchung.SonstEinnahmeK)
            {
                liKonto.Caption = AusgabenUserControlResource.Zahlungsmittel;
                cbKonto.ItemsSource = AppDataSettings.AppSettings.KontenplanZahlungsmittelList;

                liGKonto.Caption = AusgabenUserControlResource.SonstigeEinnahmen;
                cbGKonto.ItemsSource = AppDataSettings.AppSettings.KontenplanSonstigeErtragskontoList;
                ShowUstControls();
            }

            cbBuchungTyp.SelectedIndexChanged += CbBuchungTyp_OnSelectedIndexChanged;
        }

        /// <summary>
        /// Shows the net/gross choice and the VAT field. rbNetto decides which amount field is
        /// visible, and an unset radio button counts as gross.
        /// </summary>
        private void ShowUstControls()
        {
            tbBetragNetto.Visibility = Visibility.Visible;
            tbUst.Visibility = Visibility.Visible;
            liBruttoOderNette.Visibility = Visibility.Visible;

            liBetragBrutto.Caption = AusgabenUserControlResource.Brutto;
            liBetragNetto.Caption = AusgabenUserControlResource.Netto;

            if (rbNetto.IsChecked.GetValueOrDefault())
            {
                liBetragNetto.Visibility = Visibility.Visible;
                liBetragBrutto.Visibility = Visibility.Collapsed;
            }
            else
            {
                liBetragNetto.Visibility = Visibility.Collapsed;
                liBetragBrutto.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Keeps the same net/gross visibility rule as ShowUstControls but renames the gross field
        /// to Betrag. It also selects the 0% entry in cbUst. ItemsSource is expected to hold Ust
        /// items, and FindIndex gives -1 when there is no 0% rate.
        /// </summary>
        private void HideUstControls()
        {
            if (rbNetto.IsChecked.GetValueOrDefault())
            {
                liBetragNetto.Visibility = Visibility.Visible;
                liBetragBrutto.Visibility = Visibility.Collapsed;
            }
            else
            {
                liBetragNetto.Visibility = Visibility.Collapsed;
                liBetragBrutto.Visibility = Visibility.Visible;
            }

            liBetragBrutto.Caption = AusgabenUserControlResource.Betrag;
            tbUst.Visibility = Visibility.Collapsed;

            cbUst.SelectedIndex = cbUst.ItemsSource.Cast<Ust>().ToList().FindIndex(pX => Equals(pX.Prozent, (decimal) 0));
            liBruttoOderNette.Visibility = Visibility.Collapsed;
        }

        #endregion

        #region [Offene Rechnungen Buchen]

        /// <summary>
        /// Adds one booking per VAT rate of the document, scaled by the share of the gross total
        /// still open. For example, gross 1190 with OffeneSumme 595 gives a factor of 0.5, so a VAT
        /// item of 190 is booked as 95. When the gross total is 0, the factor stays 0 and every
        /// line is dropped by the Netto check.
        /// </summary>
        private void OffeneRechnungBuchen(Dokument pDokument, List<Buchung> pBuchungenFinal)
        {
            const int xUstFaktor = 1;

            // Both calculations run before OffeneSumme and UStItemList are read below.
            pDokument.CalcZahlungen();

            pDokument.CalcUStItemList(false);
            for (var i = 0; i < pDokument.UStItemList.Count; i++)
            {
                decimal? xUstFaktor1 = 0;

                if (pDokument.GesamtPreisBrutto != 0)
                {
                    // A null OffeneSumme falls back to the gross total, which books the full
                    // amount.
                    xUstFaktor1 = Helpers.Divide(pDokument.OffeneSumme ?? pDokument.GesamtPreisBrutto, pDokument.GesamtPreisBrutto, xUstFaktor);
                }

                var xHaben = new Buchung(pDokument)
                {
                    UstCode = "Erlös Inland",
                    Ust = pDokument.UStItemList[i].Prozent,
                    UstBetrag = (pDokument.UStItemList[i].Betrag * xUstFaktor1).RoundTo2Decimal()
                };
                // With gross prices, the net amount is the rounded gross share minus the rounded
                // tax. This keeps Netto plus UstBetrag equal to the rounded gross share, with no
                // drift from separate rounding.
                xHaben.Netto = AppDataSettings.AppSettings.PreiseSindBrutto
                    ? (pDokument.UStItemList[i].Brutto * xUstFaktor1).RoundTo2Decimal() -
                      xHaben.UstBetrag //Netto = Brutto - Steuer
                    : (pDokument.UStItemList[i].Netto * xUstFaktor1).RoundTo2Decimal();
                xHaben.Text = $"{pDokument.Name} {pDokument.KundenBezeichnung} - {pDokument.Betreff}".CleanUp();
                xHaben.Beleg = pDokument.Name;
                xHaben.BelegDatum = pDokument.Datum;

                if (pDokument.Typ == (int) DokumentTyp.Gutschrift)
                {
                    xHaben.UstCode = "Ausgabe";
                    xHaben.Konto = AppDataSettings.AppSettings.KontenplanGutschrift;
                    // A credit note is booked as an expense. Without a configured liability
                    // account, GKonto falls back to a text label with the rate formatted as a
                    // percentage.
                    xHaben.GKonto = AppDataSettings.AppSettings.KontenplanVerbindlichkeitGutschrift ??
                                    AusgabenUserControlResource.Gutschrift + " " +
                                    pDokument.UStItemList[i].Prozent.ToString("p2");
                }
                else
                {
                    // An invoice debits the open-receivables account and credits the revenue
                    // account found for this rate and the customer's country, or a text label if
                    // none is found.
                    xHaben.Konto = AppDataSettings.AppSettings.KontenplanOffeneForderung;
                    var xErtragskontoName = FindKontoByUst(pDokument.UStItemList[i].Prozent,
                        AppDataSettings.AppSettings.KontenplanErtragskontoList, pDokument.AdrLand);

                    // CheckUstCode receives the found account name, which may be null, before it
                    // is assigned to GKonto.
                    CheckUstCode(xHaben, xErtragskontoName);

                    xHaben.GKonto = xErtragskontoName ??
                                    AusgabenUserControlResource.Umsatzerlös +
                                    pDokument.UStItemList[i].Prozent.ToString("p2");
                }

                // Lines with a zero net amount are left out, including fully paid documents whose
                // factor is 0.
                if (xHaben.Netto != 0)
                {
                    pBuchungenFinal.Add(xHaben);
                }
            }
        }

        #endregion

        #endregion

        #region [KASSENBONS Buchen]

        /// <summary>
        /// Works like OffeneRechnungBuchen but for register receipts. Here the factor defaults to
        /// 1, so the full amount is booked unless an open amount exists. Netto is always taken from
        /// the item's net value, without the gross-price branch.
        /// </summary>
        private void RegKassenBonBuchen(Dokument pDokument, List<Buchung> pBuchungenFinal)
        {
            const int xUstFaktor = 1;

            if (pDokument == null)
            {
                return;
            }

            pDokument.CalcZahlungen();
            pDokument.CalcUStItemList(false);
            for (var i = 0; i < pDokument.UStItemList.Count; i++)
            {
                decimal? xUstFaktor1 = xUstFaktor;
                // A null OffenerBetrag also passes the != 0 test, and then the gross total is
                // used, which gives a factor of 1.
                if (pDokument.GesamtPreisBrutto != 0 &&
                    pDokument.OffenerBetrag != 0)
                {
                    if (pDokument.OffenerBetrag != 0)
                    {
                        xUstFaktor1 = Helpers.Divide(pDokument.OffenerBetrag ?? pDokument.GesamtPreisBrutto,
                            pDokument.GesamtPreisBrutto, xUstFaktor);
                    }
                }

                // Beleg joins the receipt name and its reference, and the debit side is always the
                // configured register account.
                var xHaben = new Buchung(pDokument)
                {
                    UstCode = "Erlös Inland",
                    Ust = pDokument.UStItemList[i].Prozent,
                    UstBetrag = (pDokument.UStItemList[i].Betrag * xUstFaktor1).RoundTo2Decimal(),
                    Netto = (pDokument.UStItemList[i].Netto * xUstFaktor1).RoundTo2Decimal(),
                    Text = $"{pDokument.Name} {pDokument.KundenBezeichnung} - {pDokument.Betreff}".CleanUp(),
                    Beleg = $"{pDokument.Name} - {pDokument.Referenz}",
                    BelegDatum = pDokument.Datum,
                    Konto = AppDataSettings.AppSettings.RegKassenKontonummer
                };

                // The revenue account is looked up by rate and country in the same way as for
                // invoices.
                var xErtragskontoName = FindKontoByUst(pDokument.UStItemList[i].Prozent,
                    AppDataSettings.AppSettings.KontenplanErtragskontoList, pDokument.AdrLand);
                CheckUstCode(xHaben, xErtragskontoName);

                // Without a matching revenue account, GKonto becomes a text label with the rate as
                // a percentage.
                xHaben.GKonto = xErtragskontoName ??
                                AusgabenUserControlResource.Umsatz + pDokument.UStItemList[i].Prozent.ToString("p2");
                // Zero-net lines are skipped, as they are for invoices.
                if (xHaben.Netto != 0)
                {
                    pBuchungenFinal.Add(xHaben);
                }
            }
        }

        #endregion
    }
}
