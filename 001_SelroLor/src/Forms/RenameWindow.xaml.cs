/*
 * Renames an account across the bookings in the first list passed to the constructor. The user
 * picks an existing name and a replacement, and every booking whose Konto or GKonto matches is
 * rewritten and saved through BuchungDal.Update. DataBind fills both boxes on load and again on
 * each checkbox click. Originals come only from the first list. Replacements can also include
 * chart-of-accounts entries from AppSettings and the names found in the second list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using SelroLor.AppDataSettings;
using SelroLor.Konfig;
using SelroLor.DAL;

namespace SelroLor.Forms
{
    public partial class RenameWindow
    {
        /// <summary>
        /// Bookings that are searched and modified in place by the rename.
        /// </summary>
        private readonly List<Buchung> _buchungenSource;
        /// <summary>
        /// Used only as an extra source of replacement names when chkUseAlleKonten is checked.
        /// </summary>
        private readonly List<Buchung> _allBuchungen;

        public RenameWindow(List<Buchung> pEinnahmenAusgabenList, List<Buchung> pAusgabenList)
        {
            InitializeComponent();
            _buchungenSource = pEinnahmenAusgabenList;
            _allBuchungen = pAusgabenList;
        }

        /// <summary>
        /// Nothing has been written before confirm, so cancelling leaves every booking unchanged.
        /// </summary>
        private void BtnAbbruchClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void BtnExitClick(object sender, RoutedEventArgs e)
        {
            // The previous override cursor is kept so the finally block restores it even when an
            // update throws.
            Cursor tempCursor = Mouse.OverrideCursor;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                string origKonto = cbKontoOriginal.SelectedItem.ToNullString();
                // The new name comes from the box's Text, not its SelectedItem, so it takes
                // whatever text the box currently shows.
                string neuKonto = cbKontoNeu.Text.ToNullString();
                foreach (Buchung buchung in _buchungenSource)
                {
                    // A booking whose Konto and GKonto both match has both fields replaced, but is
                    // saved with a single Update call.
                    bool doUpdate = false;
                    if (buchung.Konto == origKonto)
                    {
                        buchung.Konto = neuKonto;
                        doUpdate = true;
                    }
                    if (buchung.GKonto == origKonto)
                    {
                        buchung.GKonto = neuKonto;
                        doUpdate = true;
                    }
                    if (doUpdate)
                    {
                        buchung.LastDateChanged = DateTime.Now;
                        BuchungDal.Update(buchung);
                    }
                }

                // Set only after the loop finishes. If an Update throws, the bookings processed
                // before it stay changed and the dialog remains open.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = tempCursor;
            }
        }

        /// <summary>
        /// Binding errors are only logged here, with no message box.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                DataBind();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        private void DataBind()
        {
            // Two separate sequences are built so that kontenNeu can be extended without altering
            // the choices for the original name.
            IEnumerable<string> kontenOrig = AppData.GetAusgabenKonto(_buchungenSource).Union(AppData.GetAusgabenKategorie(_buchungenSource));
            IEnumerable<string> kontenNeu = AppData.GetAusgabenKonto(_buchungenSource).Union(AppData.GetAusgabenKategorie(_buchungenSource));

            // An unchecked or indeterminate checkbox counts as false.
            if (chkUseKontenplan.IsChecked.GetValueOrDefault(false))
            {
                List<string> konten = AppSettings.KontenplanAnfangBuchungenList.Union(AppSettings.KontenplanAusgabenList)
                    .Union(AppSettings.KontenplanErtragskontoList).Union(AppSettings.KontenplanPrivatList)
                    .Union(AppSettings.KontenplanSonstigeErtragskontoList).Union(AppSettings.KontenplanUmsatzsteuerList)
                    .Union(AppSettings.KontenplanZahlungsmittelList).ToList();

                // These single values are added after the unions and may duplicate existing
                // entries; Distinct below removes the duplicates.
                konten.Add(AppSettings.KontenplanErtragskontoAusland0Prozent);
                konten.Add(AppSettings.KontenplanErtragskontoEu0Prozent);
                konten.Add(AppSettings.KontenplanGebühr);
                konten.Add(AppSettings.KontenplanGutschrift);
                konten.Add(AppSettings.KontenplanOffeneForderung);
                konten.Add(AppSettings.KontenplanVorsteuer);

                kontenNeu = kontenNeu.Union(konten);
            }

            if (chkUseAlleKonten.IsChecked.GetValueOrDefault(false))
            {
                kontenNeu = kontenNeu.Union(AppData.GetAusgabenKonto(_allBuchungen)).Union(AppData.GetAusgabenKategorie(_allBuchungen));
            }

            // Any entry that begins with the KontenplanErtragskonto value is left out of both
            // boxes, and each list is sorted alphabetically.
            cbKontoOriginal.ItemsSource =  (kontenOrig.Distinct().Where(x => !x.StartsWith(AppSettings.KontenplanErtragskonto)).OrderBy(x => x)).ToList();
            cbKontoNeu.ItemsSource = (kontenNeu.Distinct().Where(x => !x.StartsWith(AppSettings.KontenplanErtragskonto)).OrderBy(x => x)).ToList();
        }

        private void ChkUseKontenplan_OnClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                DataBind();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        private void ChkUseAlleKonten_OnClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                DataBind();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }
    }
}
