/*
 * Wraps a DevExpress grid of SollHabenViewItem rows with print preview and Excel export.
 * ExportExcel asks for a target path through a save dialog with a timestamped default name, writes
 * the grid as xlsx, then offers to open the file, while errors are logged and shown. SelectedItem
 * exposes the grid's current row.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using SelroLor.Konfig;
using SelroLor.Resources.Localization;
using SelroLor.Windows;
using SelroLor.DAL;

namespace SelroLor.SubControls
{
    /// <summary>
    /// Interaction logic for KontoDetailControl.xaml
    /// </summary>
    public partial class KontoDetailControl
        : UserControl
    {
        public KontoDetailControl()
        {
            InitializeComponent();
        }
        public void ShowPrintPreview()
        {
            // The hosting window becomes the owner of the preview.
            mainDataGrid.View.ShowPrintPreview(Window.GetWindow(this));
        }
        /// <summary>
        /// The default file name has the form name-yyyy-MM-dd_HH-mm-ss.xlsx; cancelling the dialog
        /// leaves lMessage null, so nothing is asked or opened, and the wait cursor is set only
        /// after a file is chosen and cleared in finally.
        /// </summary>
        public void ExportExcel(string pName)
        {
            try
            {
                var lFormat = "xlsx";
                var lFilter = " *." + lFormat + " | *." + lFormat + " ";
                var lSelect = string.Format("{0}-{1:yyyy-MM-dd_HH-mm-ss}.{2}", pName, DateTime.Now, lFormat);
                string lMessage = null;

                var lDlg = new System.Windows.Forms.SaveFileDialog { FileName = lSelect, Filter = lFilter };
                if (lDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(lDlg.FileName))
                {
                    Mouse.OverrideCursor = Cursors.Wait;

                    // pName is also used as the worksheet name.
                    mainDataGrid.View.ExportToXlsx(lDlg.FileName, new DevExpress.XtraPrinting.XlsxExportOptions() { SheetName = pName, ShowGridLines = true, DocumentOptions = { Author = "Solmerel-IT CyriVel 2", Company = "Solmerel-IT CyriVel 2" } });
                    lMessage = SelroLor.Resources.Localization.Resources.ExportSuccessful + ": " + lDlg.FileName + " " + Environment.NewLine + Environment.NewLine + SelroLor.Resources.Localization.Resources.DoYouWantToOpen;
                }

                if (!string.IsNullOrEmpty(lMessage) &&
                    Windows.MessageBox.ShowQuestion(lMessage) == MessageBoxResult.Yes)
                    Process.Start(new ProcessStartInfo(lDlg.FileName) { UseShellExecute = true });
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

        internal SollHabenViewItem SelectedItem
        {
            // Null when no row is selected or the selected row is not a SollHabenViewItem.
            get { return mainDataGrid.SelectedItem as SollHabenViewItem; }
        }
    }
}
