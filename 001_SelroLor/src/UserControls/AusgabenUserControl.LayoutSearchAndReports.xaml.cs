using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Forms;
using SelroLor.Konfig;
using SelroLor.Reports;

namespace SelroLor.UserControls
{
    /// <summary>
    /// The members the other parts call and the handlers the view wires: layout, search, account
    /// filter, recycle bin, the debit/credit lines of the accounts tab, the reports tab and the
    /// windows the screen opens (rename, BMD export, e-invoice receipts).
    /// </summary>
    public partial class AusgabenUserControl
    {
        internal void SaveLayout()
        {
            try
            {
                if (UserSettings.SaveLayout)
                {
                    mainDataGrid.SaveLayoutToXml(AusgabenBuchPageSettingsK.GetSettingsPath());
                    mainDataGridEinnahmeAusgaben.SaveLayoutToXml(AusgabenEinnahmenSettingsK.GetSettingsPath());
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
        }

        private void RestoreLayout()
        {
            try
            {
                if (UserSettings.RestoreLayout)
                {
                    if (File.Exists(AusgabenBuchPageSettingsK.GetSettingsPath()))
                        mainDataGrid.RestoreLayoutFromXml(AusgabenBuchPageSettingsK.GetSettingsPath());
                    if (File.Exists(AusgabenEinnahmenSettingsK.GetSettingsPath()))
                        mainDataGridEinnahmeAusgaben.RestoreLayoutFromXml(AusgabenEinnahmenSettingsK.GetSettingsPath());
                }
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
        }

        /// <summary>
        /// The statement tabs read _buchungenList: it takes the computed statement lines that match
        /// the search. On the bookings tab (pIsBuchungen) the search filters the bookings list, on
        /// top of the account filter (DataBindKontoFilter).
        /// </summary>
        private void SearchAusgabenInContext(string pSearch, bool pIsBuchungen)
        {
            if (pIsBuchungen)
            {
                var vKontoFilter = _viewBuchungenList.Filter;
                _viewAusgabenList.Filter = string.IsNullOrWhiteSpace(pSearch)
                    ? vKontoFilter
                    : pX => (vKontoFilter?.Invoke(pX) ?? true) && Helpers.SearchInAusgabe((Buchung)pX, pSearch, IsRecycleBinActive);
                return;
            }
            _buchungenList.Load(Helpers.SearchInAusgaben(pSearch, _buchungenComputedList));
        }

        private static string FindKontoByUst(decimal pUst, List<string> pKonten, string pLand)
            => Helpers.FindKontoByUst(pUst, pKonten, pLand);

        private static IEnumerable<SollHabenViewItem> GetSollHabenDataSource(IEnumerable<Buchung> pBuchungen, bool pSaldoWithUst)
            => SollHabenViewItem.FromBuchungen(pBuchungen, pSaldoWithUst);

        /// <summary>The statement templates (EA-*.repx) by name without the prefix.</summary>
        private void InitReportCb()
        {
            var vOldItem = cbReportName.SelectedItem.ToNullString();
            var vReportList = ReportHelper.GetDokumentReports(ReportPrefixK + "*.repx").Select(pX => pX.Substring(ReportPrefixK.Length)).ToList();
            cbReportName.ItemsSource = vReportList;
            cbReportName.SelectedItem = vReportList.FirstOrDefault(pX => pX == vOldItem) ?? vReportList.FirstOrDefault();
        }

        private string CurrentReportFullName => ReportPrefixK + (cbReportName.SelectedItem.ToNullString().WhitespaceToNullString() ?? "Einnahmen-Ausgaben") + ".repx";

        /// <summary>A template whose name holds "Soll" gets the debit/credit lines, the others the statement.</summary>
        private object GetReportDataSource(string pReportName)
        {
            if (pReportName.Contains("Soll"))
            {
                var vSource = new ReportSollHabenDataSource();
                vSource.AddRange(GetSollHabenDataSource(_buchungenList, UserSettings.SaldoWithUst));
                return vSource;
            }
            return new ReportEaDataSource(_buchungenList);
        }

        private void RefreshReportPanel()
        {
            if (cbReportName.SelectedItem == null) return;
            var vReport = ReportHelper.ReadReport(CurrentReportFullName.GetVorlagenPath(), CurrentReportFullName);
            vReport.DataSource = GetReportDataSource(CurrentReportFullName);
            ReportHelper.SetParameters(vReport, cbDatumVon.EditValue as DateTime?, cbDatumBis.EditValue as DateTime?);
            reportsVorschau.CreateReport(vReport);
        }

        private void BtnEditVorlageClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                DataBindEa();
                ReportHelper.LoadReportDesigner(CurrentReportFullName.GetVorlagenPath(), CurrentReportFullName, GetReportDataSource(CurrentReportFullName));
                InitReportCb();
                RefreshReportPanel();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        private void CbBuchungTyp_OnSelectedIndexChanged(object pSender, RoutedEventArgs pE)
            => DataBindComboBoxes(cbBuchungTyp.Text);

        private async void TbSucheEditValueChanged(object pSender, EditValueChangedEventArgs pE)
        {
            try
            {
                if (panelsDocumentGroup.SelectedItem == buchungPanel)
                    SearchAusgabenInContext(tbSuche.Text, true);
                else
                    await CheckPanelAndRefresh(pSender);
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>The chart unit, the open invoices option and the report choice refresh the open tab.</summary>
        private async void RefreshPanelClick(object pSender, RoutedEventArgs pE)
        {
            if (_panelsCounter < 1 || panelsDocumentGroup.SelectedItem == homePanel) return;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await CheckPanelAndRefresh(pSender);
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private async Task RunAndRefresh(Func<Task> pAction)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await pAction();
                await DataBind();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private List<Buchung> SelectedBuchungen => mainDataGrid.SelectedItems.OfType<Buchung>().ToList();

        private async void BtnDeleteClick(object pSender, RoutedEventArgs pE)
            => await RunAndRefresh(() => BuchungDal.DeleteAsync(SelectedBuchungen));

        private async void BtnRestoreClick(object pSender, RoutedEventArgs pE)
            => await RunAndRefresh(() => BuchungDal.RestoreAsync(SelectedBuchungen));

        private async void BtnDeletePhysicalClick(object pSender, RoutedEventArgs pE)
            => await RunAndRefresh(() => BuchungDal.DeletePhysicallyAsync(SelectedBuchungen));

        /// <summary>The recycle bin shows the deleted bookings while its buttons are visible.</summary>
        private async void BtnRecycleBinClick(object pSender, RoutedEventArgs pE)
        {
            BtnRecyclePanel.Visibility = Visibility.Visible;
            await RunAndRefresh(() => Task.CompletedTask);
        }

        private async void BtnCloseRecycleBinClick(object pSender, RoutedEventArgs pE)
        {
            BtnRecyclePanel.Visibility = Visibility.Collapsed;
            await RunAndRefresh(() => Task.CompletedTask);
        }

        /// <summary>Renames an account in the listed bookings; the choice of new names may take every booking's.</summary>
        private async void BtnRenameClick(object pSender, RoutedEventArgs pE)
        {
            var vWindow = new RenameWindow(_ausgabenList.ToList(), AppData.BuchungList.ToList()) { Owner = Window.GetWindow(this) };
            if (vWindow.ShowDialog() == true)
            {
                await RunAndRefresh(() => Task.CompletedTask);
            }
        }

        /// <summary>The BMD export of the statement lines of the chosen period.</summary>
        private void BtnExportBmdClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                DataBindEa();
                var vWindow = new ExportBmdWindow { Owner = Window.GetWindow(this) };
                vWindow.DataBind(_buchungenList);
                vWindow.ShowDialog();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
        }

        /// <summary>Bookings from e-invoices: the chosen ebInterface or ZUGFeRD files (XML or PDF).</summary>
        private async void BtnImportEbInterfaceClick(object pSender, RoutedEventArgs pE)
        {
            if (_openFileDialog4Pdf.ShowDialog() != true) return;
            new ImportEbInterfacWindow(_openFileDialog4Pdf.FileNames.ToList()) { Owner = Window.GetWindow(this) }.ShowDialog();
            await RunAndRefresh(() => Task.CompletedTask);
        }
    }
}
