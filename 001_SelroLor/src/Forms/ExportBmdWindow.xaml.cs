/*
 * Builds a preview grid of bookings in the BMD column layout and exports it as CSV to a file the
 * user picks. DataBind stores the booking list and calls Refresh, which maps each Buchung to an
 * ExportBmdItem using account lists from AppSettings and binds the rows to mainDataGrid. Export
 * writes whatever the grid currently holds, so it reflects the last Refresh. Every button saves
 * AppSettings before acting.
 */
namespace SelroLor.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using AppDataSettings;
    using DAL;
    using Konfig;
    using Import;
    using UserControls;

    public partial class ExportBmdWindow
    {
        /// <summary>
        /// Starts empty so a Refresh before DataBind shows an empty grid.
        /// </summary>
        private IList<Buchung> _dokuments = new List<Buchung>();

        public ExportBmdWindow()
        {
            InitializeComponent();
        }

        internal void DataBind(IList<Buchung> pObjectList)
        {
            _dokuments = pObjectList;
            Refresh();
        }

        private void Refresh()
        {
            // Multiplies Ust before formatting with no decimals, so a rate stored as 0.2 is shown
            // as "20".
            var mwst = 100;
            var l = new List<ExportBmdItem>();
            // ToList copies the settings list, so adding the credit and fee accounts does not
            // change AppSettings.
            var expenses = AppSettings.KontenplanAusgabenList.ToList();
            expenses.Add(AppSettings.KontenplanGutschrift);
            expenses.Add(AppSettings.KontenplanGebühr);

            // Union drops accounts listed in both revenue lists; the zero-percent foreign and EU
            // accounts are added after it.
            var revenues = AppSettings.KontenplanErtragskontoList.Union(AppSettings.KontenplanSonstigeErtragskontoList).ToList();
            revenues.Add(AppSettings.KontenplanErtragskontoAusland0Prozent);
            revenues.Add(AppSettings.KontenplanErtragskontoEu0Prozent);

            for (var i = 0; i < _dokuments.Count; i++)
            {
                var item = _dokuments[i];
                // Defaults describe a plain booking: symbol "BU", booking code 1, tax code 00.
                // Dates become zero-padded year, month, day digits, or null if there is no date.
                // Belegnr is the position plus one, so numbering follows list order. Missing net
                // or tax amounts become 0.
                var row = new ExportBmdItem
                {
                    Konto = Helpers.GetKontoNummer(item.Konto),
                    Gkto = Helpers.GetKontoNummer(item.GKonto),
                    Belegnr = i + 1,
                    Buchdat = item.Datum.HasValue ? string.Format("{0:d4}{1:d2}{2:d2}", item.Datum.Value.Year, item.Datum.Value.Month, item.Datum.Value.Day) : null,
                    Belegdat = item.Datum.HasValue ? string.Format("{0:d4}{1:d2}{2:d2}", item.Datum.Value.Year, item.Datum.Value.Month, item.Datum.Value.Day) : null,
                    Text = item.Text + " / " + item.Beleg,
                    Betrag = item.Netto ?? 0m,
                    Steuer = item.UstBetrag ?? 0m,
                    Mwst = string.Format("{0:n0}", item.Ust * mwst),
                    Symbol = "BU",
                    Gegenbuchkz = "E",
                    Verbuchkz = "A",
                    Bucod = "1",
                    Steucod = "00"
                };
                // An expense account on Konto marks the row as an incoming invoice.
                if (AusgabenUserControl.CheckKontoNummer(row.Konto, expenses))
                {
                    row.Symbol = "ER";
                    row.Bucod = "2";
                }

                // Checked second, so a row that matches both lists ends as "AR" but keeps Bucod
                // "2".
                if (AusgabenUserControl.CheckKontoNummer(row.Gkto, revenues))
                {
                    row.Symbol = "AR";
                    // A null UstBetrag makes this comparison false, so such rows get tax code 07.
                    if (item.UstBetrag > 0)
                    {
                        row.Steucod = "03";

                        // Taxed revenue rows swap the accounts and negate both amounts. For
                        // example, net 100 and tax 20 become Betrag -100 and Steuer -20.
                        var kto = row.Konto;
                        row.Konto = row.Gkto;
                        row.Gkto = kto;

                        row.Steuer = -item.UstBetrag ?? 0m;
                        row.Betrag = -decimal.One * row.Betrag;
                    }
                    else
                    {
                        row.Steucod = "07";
                    }
                }

                l.Add(row);
            }

            // The export reads this grid, not _dokuments.
            mainDataGrid.ItemsSource = l;
        }
        private void BtnExitClick(object pSender, RoutedEventArgs pE)
        {
            AppSettings.Save();
            DialogResult = true;
        }
        private void BtnRefreshClick(object pSender, RoutedEventArgs pE)
        {
            AppSettings.Save();
            Refresh();
        }
        private void BtnExportClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                AppSettings.Save();
                // The filter limits the dialog to .csv files.
                var saveFile = new System.Windows.Forms.SaveFileDialog
                {
                    FileName = ZipHelper.GetFileNameDate("BMD-Export"),
                    Title = SelroLor.Resources.Localization.Resources.PleaseSelectTheExportPath,
                    Filter = @"Csv |*.csv"
                };

                if (saveFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Helpers.CsvExporter(saveFile.FileName, mainDataGrid, WizardImportTarget.BMDExport, true);
                    // Opens the written file in the program the shell associates with it.
                    Process.Start(new ProcessStartInfo(saveFile.FileName) { UseShellExecute = true });
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }
    }

    internal class ExportBmdItem
    {
        public string Konto { get; set; }
        public string Gkto { get; set; }
        public int Belegnr { get; set; }
        public string Buchdat { get; set; }
        public string Belegdat { get; set; }
        public string Bucod { get; set; }
        public string Steucod { get; set; }
        public decimal Betrag { get; set; }
        public string Mwst { get; set; }
        public decimal Steuer { get; set; }
        public string Text { get; set; }
        public string Symbol { get; set; }
        public string Gegenbuchkz { get; set; }
        public string Verbuchkz { get; set; }
    }
}
