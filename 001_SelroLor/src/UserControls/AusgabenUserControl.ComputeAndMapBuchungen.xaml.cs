/*
 * Turns stored bookings into result rows and drives the booking form and panel switches of this
 * control. ComputeBuchungen looks at one booking's Typ and appends rows to a caller-owned list,
 * setting UstCode, swapping Konto and GKonto or making amounts positive. Payments on matching
 * documents go through PerformMultiUSt, which adds one row per VAT line of the document.
 * MapBuchung builds a new Buchung from the form fields, using GetSortedDateTime and GetBuchungTyp.
 * When the docked panel changes, CheckPanelAndRefresh rebinds the newly selected panel and
 * restores the current booking in both list views through SetCurrentItem.
 */
using DevExpress.Xpf.Core;
using DevExpress.XtraRichEdit.Layout;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using SelroLor.SubControls;
using SelroLor.UserControls.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SelroLor.UserControls
{
    public partial class AusgabenUserControl : UserControl
    {
        #region Methods

        /// <summary>
        /// Appends rows for pItem to pBuchungenFinal by its Typ; a Typ matched by no branch adds
        /// nothing. The branches are separate ifs rather than else-ifs, but each tests a different
        /// Typ value, so only one runs.
        /// </summary>
        private void ComputeBuchungen(Buchung pItem, List<Buchung> pBuchungenFinal)
        {
            int x = 1;
            //----------Erlöse normal-------------------

            if (pItem.Typ == (int)BuchungTyp.Kassabuch ||
                               pItem.Typ == (int)BuchungTyp.Bankbuch ||
                               pItem.Typ == (int)BuchungTyp.Eröffnung ||
                               pItem.Typ == (int)BuchungTyp.SonstigeEinnahme)
            {
                // UstCode is set after the Add; the list holds the same object, so the value still
                // shows up on the added row.
                pBuchungenFinal.Add(pItem);
                pItem.UstCode = "Sonstige";
            }

            //----------Transfer-------------------

            if (pItem.Typ == (int)BuchungTyp.Transfer)
            {
                // A transfer is listed with Konto and GKonto exchanged.
                string lTempKonto;
                lTempKonto = pItem.Konto;
                pItem.Konto = pItem.GKonto;
                pItem.GKonto = lTempKonto;
                pBuchungenFinal.Add(pItem);
                pItem.UstCode = "Sonstige";
            }
            
            //----------Kapitaleinlage-------------------

            if (pItem.Typ == (int)BuchungTyp.Einlage)
            {
                // ToAbsolute yields a nullable value; a missing amount becomes 0 instead of
                // staying null.
                pItem.Netto = pItem.Netto.ToAbsolute() ?? 0;
                pItem.UstBetrag = pItem.UstBetrag.ToAbsolute() ?? 0;
                pBuchungenFinal.Add(pItem);
                pItem.UstCode = "Sonstige";
            }

            //----------Erlöse sontstige-------------------

            if (pItem.Typ == (int)BuchungTyp.AusgabeNeu ||
                pItem.Typ == (int)BuchungTyp.OffeneForderung)
            {
                pBuchungenFinal.Add(pItem);
                pItem.UstCode = "Erlös Inland";
            }

            if (pItem.Typ == (int)BuchungTyp.ZahlungGutschrift ||
                pItem.Typ == (int)BuchungTyp.Lieferschein)
            {
                pBuchungenFinal.Add(pItem);
                pItem.UstCode = "Ausgabe";
            }

            //----------Ausgaben-------------------

            if (pItem.Typ == (int)BuchungTyp.Buchung)
            {
                pBuchungenFinal.Add(pItem);
                // Konto and GKonto are exchanged and UstCode is set to "Ausgabe" only when
                // CheckKontoNummer returns false for Konto against the expense account list.
                // Otherwise UstCode keeps whatever value it already had.
                if (!CheckKontoNummer(pItem.Konto, AppSettings.KontenplanAusgabenList))
                {
                    string lTempKonto;
                    lTempKonto = pItem.Konto;
                    pItem.Konto = pItem.GKonto;
                    pItem.GKonto = lTempKonto;

                    pItem.UstCode = "Ausgabe";
                }
            }

            if (pItem.Typ == (int)BuchungTyp.VorsteuerKorrektur)
            {
                pBuchungenFinal.Add(pItem);
                pItem.UstCode = "Ausgabe";
            }

            if (pItem.Typ == (int)BuchungTyp.Zahlung)
            {
                // A payment adds no row of its own here: rows come only from PerformMultiUSt.
                // Without a document, or with a document that is deleted or of another type,
                // nothing is added.
                var lDokument = AppData.DokumentList.FirstOrDefault(pX => pX.ID == pItem.Dokument_ID);
                if (lDokument != null)
                {
                    // Only documents that are not archived (here: not deleted) and are of these types
                    // are split. The other edition's order is the invoice here, so a payment on an
                    // invoice is income; its purchase offer is the goods receipt.
                    // Purchase offers only count when the AusgabenAlsoAuftrage setting is on. Any
                    // other document adds nothing.
                    if (lDokument.Status != (int)DokumentStatus.Deleted
                        && (lDokument.Typ == (int)DokumentTyp.Rechnung
                            || lDokument.Typ == (int)DokumentTyp.Bestellung
                            || (lDokument.Typ == (int)DokumentTyp.Wareneingang && AppSettings.AusgabenAlsoAuftrage)
                            || lDokument.Typ == (int)DokumentTyp.Gutschrift))
                    {
                        pItem.UstCode = "Sonstige";
                        // The VAT lines are recalculated before the split, because PerformMultiUSt
                        // reads UStItemList and its amounts.
                        lDokument.CalcUStItemList();
                        PerformMultiUSt(pItem, pBuchungenFinal, lDokument);
                    }
                }
            }

            //----------Kreditorenzahlung für KU-------------------

            if (pItem.Typ == (int)BuchungTyp.Kreditorenzahlung)
            {
                // Only copies of pItem are added, one per VAT line of the document. pItem itself
                // is not added, and a missing document adds nothing.
                pItem.UstCode = "Ausgabe";
                var lDokument = AppData.DokumentList.FirstOrDefault(pX => pX.ID == pItem.Dokument_ID);

                if (lDokument != null)
                {
                    pItem.Beleg = lDokument.Name;
                    for (int i = 0; i < lDokument.UStItemList.Count; i++)
                    {
                        // The payment's Netto is spread over the VAT lines by their share of the
                        // document's gross total. Prozent is used as a fraction: with a share of
                        // 1, Netto 120 and Prozent 0.2, the full amount is 120, the net part is
                        // 120 / 1.2 = 100 and the tax is 20.
                        decimal? lProportion = Konfig.Helpers.Divide(lDokument.UStItemList[i].Brutto, lDokument.GesamtPreisBrutto, x);

                        var lVolleProvision = pItem.Netto * lProportion;

                        var lZahlungNetto = lVolleProvision /
                                            (Decimal.One + lDokument.UStItemList[i].Prozent);


                        var lUstVorschuss = lVolleProvision - lZahlungNetto;

                        var lNetto = new Buchung(pItem)
                        {
                            Beleg = lDokument.Name,
                            Ust = lDokument.UStItemList[i].Prozent,
                            UstBetrag = lUstVorschuss,
                            Netto = lVolleProvision - lUstVorschuss,
                            Konto = AppSettings.KontenplanGutschrift
                        };
                        pBuchungenFinal.Add(lNetto);
                    }
                }
            }

            //----------Provisionszahlung-------------------

            if (pItem.Typ == (int)BuchungTyp.Ausgabe)
            {
                pBuchungenFinal.Add(pItem);
                pItem.UstCode = "Ausgabe";

                // The Text condition tests pItem and not the candidate. The list therefore holds
                // the other bookings of the same document only when this booking's own text is
                // "Gebühr"; otherwise it is empty.
                var lZusatzBuchungen = AppData.BuchungList.Where(pX => pX.Dokument_ID == pItem.Dokument_ID
                                               && pX.ID != pItem.ID
                                               && pItem.Text == "Gebühr").ToList();
                    
                var lTempBuchung = lZusatzBuchungen.FirstOrDefault(pX => pX.Datum == pItem.Datum);
                    
                if (lTempBuchung != null)
                {
                    // Among those, the first one with the same Datum supplies the counter account.
                    pItem.GKonto = lTempBuchung.Konto;
                }


                var lDokument = AppData.DokumentList.FirstOrDefault(pX => pX.ID == pItem.Dokument_ID);
                if (lDokument != null)
                { pItem.Beleg = lDokument.Name; }

                pItem.Netto = pItem.Netto.ToAbsolute() ?? 0;
                pItem.UstBetrag = pItem.UstBetrag.ToAbsolute() ?? 0;
            }
        }

        private void PeformUstSingle(Buchung pItem, Dokument pDokument)
        {
        }

        private static void CheckUstCode(Buchung pItem, string pKonto)
        {
            if (pKonto == AppSettings.KontenplanErtragskontoAusland0Prozent)
            {pItem.UstCode = "Erlös Ausland";};

            if (pKonto == AppSettings.KontenplanErtragskontoEu0Prozent)
            {pItem.UstCode = "Erlös EU";};
        }

        /// <summary>
        /// Splits a payment pItem over the VAT lines of pDokument and appends the resulting rows to
        /// pBuchungenFinal. A null document adds nothing.
        /// </summary>
        private void PerformMultiUSt(Buchung pItem, 
            List<Buchung> pBuchungenFinal,
            Dokument pDokument)
        {
            int x = 1;
            int lFaktor = -1;
            
            if (pDokument == null)
            {
                return;
            }

            // With no VAT lines, pItem itself is added untaxed: the tax is 0, so Netto becomes the
            // whole Brutto, or 0 when Brutto is missing.
            if (pDokument.UStItemList.Count == 0)
            {
                pItem.GKonto= AppSettings.AusgabenImportGKonto;
                pItem.UstBetrag = 0;
                pItem.Ust = 0;
                pItem.Netto = (pItem.Brutto ?? 0) - (pItem.UstBetrag ?? 0);

                pBuchungenFinal.Add(pItem);
                return;
            }

            for (int i = 0; i < pDokument.UStItemList.Count; i++)
            {
                // The share stays 0 when the document total is 0, so every split row then starts
                // with zero amounts.
                decimal? lProportion = 0;
                
                if (pDokument.GesamtPreisBrutto != 0)
                {
                    // The share is the payment's gross amount over the document's gross total.
                    // Example: a payment of 60 on a total of 120 gives 0.5, so a VAT line with
                    // Netto 100 and Betrag 20 yields a row with Netto 50 and UstBetrag 10.
                    lProportion = Konfig.Helpers.Divide(pItem.Brutto, pDokument.GesamtPreisBrutto, x);
                }

                decimal lUstProz = pDokument.UStItemList[i].Prozent;

                Buchung lTempBuchung = new Buchung(pItem)
                {
                    Beleg = pDokument.Name,
                    BelegDatum = pDokument.Datum,
                    Text = $"{pDokument.Name} {pDokument.KundenBezeichnung} - {pDokument.Betreff}".CleanUp(),
                    Ust = lUstProz,
                    UstBetrag = pDokument.UStItemList[i].Betrag * lProportion,
                    Netto = pDokument.UStItemList[i].Netto * lProportion,
                    Uid = pDokument.Uid
                };

                string lKonto;
                
                lKonto =
               FindKontoByUst(lUstProz,
               AppSettings.KontenplanErtragskontoList, pDokument.AdrLand);

                // The counter account falls back in this order: the account FindKontoByUst returns
                // for this rate and country, then the first revenue account that is not blank,
                // then a resource text followed by the rate formatted as a percentage with two
                // decimals.
                lTempBuchung.GKonto = lKonto
               ?? AppSettings.KontenplanErtragskontoList.FirstOrDefault().WhitespaceToNullString()
               ?? AusgabenUserControlResource.Umsatzerlös2 + lUstProz.ToString("p2")
               ?? "";
                lTempBuchung.UstCode = "Erlös Inland";
                // CheckUstCode receives lKonto, the account FindKontoByUst returned, not the final
                // GKonto. A fallback account is therefore not matched against the EU or foreign 0%
                // accounts.
                CheckUstCode(lTempBuchung, lKonto);
               
                // Overwrites the proportional Netto from the initializer with Brutto minus the
                // split tax.
                lTempBuchung.Netto = lTempBuchung.Brutto - lTempBuchung.UstBetrag;
                // Reassigns Text without CleanUp, so the cleaned text from the initializer does
                // not survive.
                lTempBuchung.Text = $"{pDokument.Name} {pDokument.KundenBezeichnung} - {pDokument.Betreff}";

                // For orders and credit notes the row is booked against the advance-payments
                // account, with the payment's Konto as counter account. Amounts are negated
                // through lFaktor: a Netto of 50 becomes -50.
                if(pDokument.Typ==(int)DokumentTyp.Bestellung
                    || pDokument.Typ == (int)DokumentTyp.Gutschrift)
                {
                    lTempBuchung.UstCode = "Ausgabe";
                    lTempBuchung.GKonto = pItem.Konto;
                    lTempBuchung.Konto = AppSettings.KontenplanAnzahlungenBestellungen;
                    lTempBuchung.Netto = lTempBuchung.Netto * lFaktor;
                    lTempBuchung.UstBetrag = lTempBuchung.UstBetrag * lFaktor;
                }

                pBuchungenFinal.Add(lTempBuchung);
            }
        }

        #region DataBind

        /// <summary>
        /// Keeps the bookings and statement lines whose account or counter account is one of the
        /// accounts checked in the filter; with none checked every line shows.
        /// </summary>
        private void DataBindKontoFilter()
        {
            var vKonten = cbKontoSelect.SelectedItems.Cast<object>().Select(pX => pX.ToNullString()).ToList();
            Predicate<object> vFilter = null;
            if (vKonten.Count > 0)
            {
                // The filter casts every item to Buchung and matches either side of the booking. A
                // null filter shows all items.
                vFilter = pX => vKonten.Contains(((Buchung)pX).Konto) || vKonten.Contains(((Buchung)pX).GKonto);
            }
            _viewBuchungenList.Filter = vFilter;
            // Then runs the text search again with the current search box text.
            SearchAusgabenInContext(tbSuche.Text, true);
        }

        private Buchung GetCurrentItem()
            => _viewAusgabenList.CurrentItem as Buchung;

        private void SetCurrentItem(Buchung pCurrentItem)
        {
            // Both views are cleared first, so a null item, or an ID missing from a view, leaves
            // that view with no current item.
            _viewAusgabenList.MoveCurrentTo(null);
                _viewBuchungenList.MoveCurrentTo(null);

            // Items are matched by ID rather than by reference, so a different instance of the
            // same booking is still found.
            var lBuchungen = _viewBuchungenList.Cast<Buchung>().FirstOrDefault(pX => pCurrentItem != null && pX.ID == (pCurrentItem.ID));
            if (lBuchungen != null)
            { _viewBuchungenList.MoveCurrentTo(lBuchungen); }

            var lAusgaben = _viewAusgabenList.Cast<Buchung>().FirstOrDefault(pX => pCurrentItem != null && pX.ID == (pCurrentItem.ID));
            if (lAusgaben != null)
            { _viewAusgabenList.MoveCurrentTo(lAusgaben); }
        }

        /// <summary>
        /// Builds a new Buchung from the form fields. Typ, amounts and date come from the helpers
        /// below; when editing, pOldItem contributes its date and BelegDateiname.
        /// </summary>
        private Buchung MapBuchung(Buchung pOldItem = null)
        {
            int x = 1;
            
            DateTime lResultDate = GetSortedDateTime(pOldItem);

            Buchung pDbEntry = new Buchung()
            {
                Datum = lResultDate,
                Konto = cbKonto.Text,
                GKonto = cbGKonto.Text,
                Text = cbText.Text,
                Ust = cbUst.EditValue.ToDecimal(),
                Beleg = cbBeleg.Text,
                BelegDatum = tbBelegDatum.EditValue.ToDateTime(),
                Uid = tbUid.Text
            };

            if (pOldItem != null)
            { pDbEntry.BelegDateiname = pOldItem.BelegDateiname; }

            pDbEntry.Typ = (int)GetBuchungTyp();

            // In gross mode the net is gross / (1 + Ust): 120 with Ust 0.2 gives 100. A missing
            // Ust makes the divisor null.
            if (rbBrutto.IsChecked ?? false)
            { pDbEntry.Netto = Konfig.Helpers.Divide(tbBetragBrutto.EditValue.ToDecimal(), x + pDbEntry.Ust, x); }
            else
            { pDbEntry.Netto = tbBetragNetto.EditValue.ToDecimal(); }

            // A missing Ust counts as 0 tax; a missing Netto leaves UstBetrag null.
            pDbEntry.UstBetrag = pDbEntry.Netto * (pDbEntry.Ust ?? 0m);

            return pDbEntry;
        }

        private BuchungTyp GetBuchungTyp()
        {
            BuchungTyp vBuchungTyp = BuchungTyp.Buchung;

            // Maps the combo box index to a type. Any index outside 0 to 5, such as -1 with
            // nothing selected, falls back to Buchung.
            if (cbBuchungTyp.SelectedIndex == 0) vBuchungTyp = BuchungTyp.AusgabeNeu;
            else if (cbBuchungTyp.SelectedIndex == 1) vBuchungTyp = BuchungTyp.Buchung;
            else if (cbBuchungTyp.SelectedIndex == 2) vBuchungTyp = BuchungTyp.Einlage;
            else if (cbBuchungTyp.SelectedIndex == 3) vBuchungTyp = BuchungTyp.Entnahme;
            else if (cbBuchungTyp.SelectedIndex == 4) vBuchungTyp = BuchungTyp.Eröffnung;
            else if (cbBuchungTyp.SelectedIndex == 5) vBuchungTyp = BuchungTyp.SonstigeEinnahme;

            return vBuchungTyp;
        }

        /// <summary>
        /// Takes the day from tbDatum and chooses the time of day. A new item, or an edit that
        /// moves the booking to another day, gets the current clock time. An edit on the same day
        /// keeps the old timestamp unchanged.
        /// </summary>
        private DateTime GetSortedDateTime(Buchung pOldItem)
        {
            DateTime vResultDate = tbDatum.DateTime.Date;

            if (pOldItem != null)
            {
                // An old item without Datum keeps the picked day at midnight.
                if (pOldItem.Datum != null)
                {
                    if (vResultDate.Date != pOldItem.Datum.Value.Date)
                    {
                        vResultDate = vResultDate + DateTime.Now.TimeOfDay;
                    }
                    else
                    { vResultDate = pOldItem.Datum.Value; }
                }
            }
            else
            { vResultDate = vResultDate + DateTime.Now.TimeOfDay; }

            return vResultDate;
        }

        private async void PanelsDocumentGroupSelectedItemChanged(object pSender, DevExpress.Xpf.Docking.Base.SelectedItemChangedEventArgs pE)
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this)) return;

            // The counter makes the handler ignore the first selection change it receives and
            // refresh only from the second one on.
            _panelsCounter++;
            if (_panelsCounter <= 1) return;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // The handler is async void, so failures are caught here and shown; the finally
                // block always resets the wait cursor.
                await CheckPanelAndRefresh(pE.OldItem);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// pSender is the panel that was selected before the change.
        /// </summary>
        private async Task CheckPanelAndRefresh(object pSender)
        {
            if (panelsDocumentGroup.SelectedItem.Equals(homePanel))
            {
                AppSettings.Save();

                // When Home is selected with the recycle bin open, the bin is closed, the caption
                // restored and tab index 1 selected instead of leaving the control. Otherwise the
                // start control is requested.
                if (IsRecycleBinActive)
                {
                    this.BtnCloseRecycleBinClick(null, null);
                    homePanel.Caption = SelroLor.Resources.Localization.Resources.Hauptmenü;
                    panelsDocumentGroup.SelectedTabIndex = 1;
                }
                else
                {
                    NavigateHome();
                }
            }

            var vItemToSet = _viewBuchungenList.CurrentItem as Buchung;

            // Leaving the accounts panel takes the booking selected in its active account tab
            // instead. When nothing is selected there, the current item is cleared.
            if (pSender.Equals(kontenPanel))
            {
                var content = (kontenTabControl.SelectedItem as DXTabItem)?.Content as KontoDetailControl;
                vItemToSet = content?.SelectedItem?.Buchung;
            }

            if (panelsDocumentGroup.SelectedItem.Equals(buchungPanel))
            {
                await DataBind(vItemToSet);
            }

            if (panelsDocumentGroup.SelectedItem.Equals(einnahmenPanel))
            {
                DataBindEa();
            }
            
            if (panelsDocumentGroup.SelectedItem.Equals(kontenPanel))
            {
                DataBindEa();
                RefreshKontenPanel();
            }
            
            if (panelsDocumentGroup.SelectedItem.Equals(reportsPanel))
            {
                DataBindEa();
                RefreshReportPanel();
            }

            if (panelsDocumentGroup.SelectedItem.Equals(chartPanel))
            {
                DataBindEa();
                RefreshChartsPanel();
            }

            if (panelsDocumentGroup.SelectedItem.Equals(pivotPanel))
            {
                DataBindEa();
                RefreshPivotPanel();
            }

            // Runs after the rebinding above, so the current item is looked up in the refreshed
            // views.
            SetCurrentItem(vItemToSet);
            SaveLayout();
        }

        private void NavigateHome()
        {
            var args = new ShowEventsArgs
            {
                ControlType = ControlType.StartControl,
                RoutedEvent = LoadControl
            };
            // Raises the LoadControl routed event asking for the start control; the element that
            // handles this event does the navigation.
            RaiseEvent(args);
        }

        /// <summary>
        /// Enumerating the collection view yields only the items that pass its filter, so the pivot
        /// grid shows what the account filter allows, as a snapshot list.
        /// </summary>
        private void RefreshPivotPanel()
            => this.pivotGridControl.DataSource = _viewBuchungenList.Cast<Buchung>().ToList();

        #endregion DataBind
        
        #endregion Methods
    }
}
