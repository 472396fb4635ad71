/*
 * Copies chosen documents and bookings from one database into another. The user picks a source
 * (SQL Compact file, SQL Server or LocalDB file), and BtnReadDokClick loads its documents and
 * bookings into two grids. The user then selects rows and picks a target, and BtnMergeClick writes
 * the selected rows, with their customers, positions, products, repeats and bookings, into the
 * target. Both database steps run on a worker thread through Task.Run, and progress text goes back
 * to the UI through the Dispatcher into tEResults. The read has to come first, because the merge
 * works only on the entity objects the grids hold.
 */
using DevExpress.Xpf.Core;
using SelroLor.DAL;
using SelroLor.Resources.Localization;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SelroLor.Konfig;

namespace SelroLor.Forms
{
    public partial class MergeDbWindow : DXWindow
    {
        // =====================================================================
        // |     Constructor
        // =====================================================================

        public MergeDbWindow()
        {
            this.InitializeComponent();


            // Prefills the target path with the database the application is set to run on, so by
            // default the merge writes into the current database; with neither flag set, nothing
            // is prefilled.
            if (DbHelpers.RunSqlCompact)
            {
                this.tbDbToSQLCe.Text = AppDataSettings.AppSettings.SqlCePath;
            }
            else if (DbHelpers.RunSqlLocalDb)
            {
                this.tbDbToSQLLocalDB.Text = DbHelpers.GetAbsoluteConnectionStringPathLocalDb(AppDataSettings.AppSettings.SqlLocalDbPath);
            }

        }


        // =====================================================================
        // |     Events
        // =====================================================================

        private void BtnAbbruchClick(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Builds the target connection string from the selected target tab. On a worker thread it
        /// inserts each selected document the target lacks, with its related rows, and then the
        /// selected bookings that were not already written with a document.
        /// </summary>
        private async void BtnMergeClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                this.ClearText();
                this.AppendText("Start merging...");

                // create con.-string
                string vConnString = null;

                // sql ce
                if (this.TIToSqlCE.IsSelected)
                {
                    string vAbsoluteFilename = this.tbDbToSQLCe.Text;
                    vConnString = DbHelpers.GetSqlCeConnectionString(vAbsoluteFilename);
                }
                // sql server
                else if (this.TIToSQLServer.IsSelected)
                {
                    // Here vAbsoluteFilename holds a server connection string built from address,
                    // database, user and password, which GetConnStringSql turns into the string
                    // DbDal takes.
                    string vAbsoluteFilename = DbHelpers.GetSqlServerConnectionString(
                        this.TbToServerAddress.Text, this.TbToDatabaseName.Text, this.TbToUserID.Text, this.TbToPassword.Text);
                    vConnString = DbHelpers.GetConnStringSql(vAbsoluteFilename);
                }
                // local sql
                else if (this.TISqlLocal.IsSelected)
                {
                    string vAbsoluteFilename = this.tbDbToSQLLocalDB.Text;
                    vConnString = DbHelpers.GetConnStringSql(vAbsoluteFilename);
                }

                this.AppendText("Merge dokuments...");

                // selected doks
                var vSelectedDokuments = this.GridControl.SelectedItems.Cast<Dokument>().ToList();

                // changed buchungens
                var changedBuchungens = vSelectedDokuments.SelectMany(x => x.Buchungen).ToList();

                // Copied here on the UI thread so the worker only reads a plain list.
                var vSelectedBuchungens = this.GridControlBuch.SelectedItems.Cast<Buchung>().ToList();

                // Everything inside runs off the UI thread and must not touch the grids or the
                // text box, so progress goes through Dispatcher.BeginInvoke.
                await Task.Run(() =>
                {
                    // connect to db
                    using (DbDal vDataAccess = new DbDal(vConnString, true))
                    {
                        int vCount = vSelectedDokuments.Count;

                        for (int vCur = 0; vCur < vCount; vCur++)
                        {
                            var vSelectedDokument = vSelectedDokuments[vCur];

                            // if the selected dok already exists, do nothing
                            {
                                // Only documents whose ID the target lacks are written; a document
                                // already present is skipped together with its customer,
                                // positions, products, bookings and repeats.
                                if (vDataAccess.Dokumente.FirstOrDefault(x => x.ID == vSelectedDokument.ID) == null)
                                {
                                    // dok
                                    vDataAccess.Dokumente.AddOrUpdate(vSelectedDokument);

                                    // related customer
                                    if (vSelectedDokument.KundeID.HasValue)
                                    {
                                        Kunde vKunde = vSelectedDokument.Kunde;

                                        // The customer is added only when its ID is missing from
                                        // the target, so an existing target customer is left
                                        // unchanged.
                                        if (vDataAccess.Kunden.FirstOrDefault(x => x.ID == vKunde.ID) == null)
                                        {
                                            vDataAccess.Kunden.AddOrUpdate(vKunde);
                                        }
                                    }

                                    // positions
                                    List<Produkt> vProductsToAdd = new List<Produkt>();

                                    foreach (Position vPosition in vSelectedDokument.Position)
                                    {
                                        vDataAccess.Positionen.AddOrUpdate(vPosition);

                                        if (vPosition.ProduktID.HasValue)
                                        {
                                            vProductsToAdd.Add(vPosition.Produkt);
                                        }
                                    }

                                    // products
                                    foreach (Produkt vProduct in vProductsToAdd)
                                    {
                                        // Products go through AddOrUpdate without an existence
                                        // check, so a product already in the target with the same
                                        // key takes the source values.
                                        vDataAccess.Produkte.AddOrUpdate(vProduct);
                                    }

                                    // bookings
                                    foreach (var vBuchung in vSelectedDokument.Buchungen)
                                    {
                                        vDataAccess.Buchungen.AddOrUpdate(vBuchung);
                                    }

                                    // repeatings
                                    foreach (Wiederholung vWiederholung in vSelectedDokument.Wiederholungen)
                                    {
                                        vDataAccess.Wiederholungen.AddOrUpdate(vWiederholung);
                                    }
                                }
                            }

                            // save each 50 dok.
                            if ((vCur % 50 == 0) || (vCur == vCount - 1))
                            {
                                vDataAccess.SaveChanges();

                                // update text view
                                int vIndex = vCur;
                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    this.AppendText($"{vIndex + 1}/{vCount} has been merged successfully!");
                                }));
                            }
                        }

                        // update text view
                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            this.AppendText("Start buchungen merging!");
                        }));

                        // unsaved buchungen
                        var vBuchungListToAdd = vSelectedBuchungens.Except(changedBuchungens).ToList();

                        for (int vCur = 0; vCur < vBuchungListToAdd.Count; vCur++)
                        {
                            var vBuch = vBuchungListToAdd[vCur];

                            vDataAccess.Buchungen.AddOrUpdate(vBuch);

                            // Same batching as the document loop: a save at index 0, at every 50th
                            // index and at the last one.
                            if ((vCur % 50 == 0) || (vCur == vBuchungListToAdd.Count - 1))
                            {
                                vDataAccess.SaveChanges();

                                // update text view
                                int vIndex = vCur;
                                this.Dispatcher.BeginInvoke((Action)(() =>
                                {
                                    this.AppendText($"{vIndex + 1}/{vBuchungListToAdd.Count} buchungen has been merged successfully!");
                                }));
                            }
                        }
                    }
                });

                // Runs on the UI thread after the worker finishes, because the await resumes in
                // the window's context.
                this.AppendText("Merge ready!");
            }

            catch (Exception ex)
            {
                this.AppendText("Error: " + ex.Message);
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }
        /// <summary>
        /// Opens the dialog in the folder of the configured SQL Compact file when that file exists,
        /// otherwise in the dialog's default folder, and puts the chosen .sdf path in the source
        /// box.
        /// </summary>
        private void BtnSelectDbFromSQLCEClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                string vInitialDirectory = AppDataSettings.AppSettings.SqlCePath;
                string vDir = null;

                if (File.Exists(vInitialDirectory))
                {
                    vDir = Path.GetDirectoryName(vInitialDirectory);
                }

                // select file
                var vDialog = new OpenFileDialog()
                    {
                        InitialDirectory = vDir,
                        Title = SelroLor.Resources.Localization.Resources.PleaseSelectTheDatabase,
                        Filter = "SQL Compact (SelroLor) |*.sdf",
                    };

                // file was selected
                if (vDialog.ShowDialog() == true)
                {
                    string vFileName = vDialog.FileName;

                    // update text field
                    this.tbDbFromCE.Text = vFileName;
                }
            }

            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }

            finally
            {
                // Reset in finally, so the wait cursor clears even when the path lookup or the
                // dialog throws.
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Works like the SQL Compact picker, but starts from the configured LocalDB file and fills
        /// the source LocalDB box with an .mdf path.
        /// </summary>
        private void BtnSelectDbFromLocalSQL(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                string vInitialDirectory = DbHelpers.GetAbsoluteConnectionStringPathLocalDb(AppDataSettings.AppSettings.SqlLocalDbPath);
                string vDir = null;

                if (File.Exists(vInitialDirectory))
                {
                    vDir = Path.GetDirectoryName(vInitialDirectory);
                }

                // select file
                var vDialog = new OpenFileDialog()
                {
                    InitialDirectory = vDir,
                    Title = SelroLor.Resources.Localization.Resources.PleaseSelectTheDatabase,
                    Filter = "SQL Local DB (SelroLor) |*.mdf",
                };

                // file was selected
                if (vDialog.ShowDialog() == true)
                {
                    string vFileName = vDialog.FileName;

                    // update text field
                    this.tbDbFromSQLLocal.Text = vFileName;
                }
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
        /// Fills the target SQL Compact box and replaces any path the constructor prefilled.
        /// </summary>
        private void BtnSelectDbToSQLCe(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                string vInitialDirectory = AppDataSettings.AppSettings.SqlCePath;
                string vDir = null;

                if (File.Exists(vInitialDirectory))
                {
                    vDir = Path.GetDirectoryName(vInitialDirectory);
                }

                // select file
                var vDialog = new OpenFileDialog()
                {
                    InitialDirectory = vDir,
                    Title = SelroLor.Resources.Localization.Resources.PleaseSelectTheDatabase,
                    Filter = "SQL Compact (SelroLor) |*.sdf",
                };

                // file was selected
                if (vDialog.ShowDialog() == true)
                {
                    string vFileName = vDialog.FileName;

                    // update text field
                    this.tbDbToSQLCe.Text = vFileName;
                }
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
        /// Fills the target LocalDB box with the chosen .mdf path and replaces any path the
        /// constructor prefilled.
        /// </summary>
        private void BtnSelectDbToSQLLocalDB(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                string vInitialDirectory = DbHelpers.GetAbsoluteConnectionStringPathLocalDb(AppDataSettings.AppSettings.SqlLocalDbPath);
                string vDir = null;

                if (File.Exists(vInitialDirectory))
                {
                    vDir = Path.GetDirectoryName(vInitialDirectory);
                }

                // select file
                var vDialog = new OpenFileDialog()
                {
                    InitialDirectory = vDir,
                    Title = SelroLor.Resources.Localization.Resources.PleaseSelectTheDatabase,
                    Filter = "SQL Local DB (SelroLor) |*.mdf",
                };

                // file was selected
                if (vDialog.ShowDialog() == true)
                {
                    string vFileName = vDialog.FileName;

                    // update text field
                    this.tbDbToSQLLocalDB.Text = vFileName;
                }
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
        /// Loads the documents and bookings of the chosen source into the two grids; the merge
        /// later writes these same objects.
        /// </summary>
        private async void BtnReadDokClick(object pSender, RoutedEventArgs pE)
        { 
            try
            { 
                // reset grid
                this.GridControl.ItemsSource = null;

                // con string
                string vConnString = null;

                // sql ce
                if (this.TIFromSQLCe.IsSelected)
                {
                    string vAbsoluteFilename = this.tbDbFromCE.Text;
                    vConnString = DbHelpers.GetSqlCeConnectionString(vAbsoluteFilename);
                }
                // sql server
                else if (this.TIFromSqlServer.IsSelected)
                {
                    string vAbsoluteFilename = DbHelpers.GetSqlServerConnectionString(
                        this.TbFromServerAddress.Text, this.TbFromDatabaseName.Text, this.TbFromUserID.Text, this.TbFromPassword.Text);
                    vConnString = DbHelpers.GetConnStringSql(vAbsoluteFilename);
                }
                // local sql
                else if (this.TIFromSQLLocal.IsSelected)
                {
                    string vAbsoluteFilename = this.tbDbFromSQLLocal.Text;
                    vConnString = DbHelpers.GetConnStringSql(vAbsoluteFilename);
                }

                // add pos, products and buchungn per dok

                List<Dokument> vDoks = null;
                List<Buchung> vBuchungs = null;

                this.GridControl.ShowLoadingPanel = true;

                await Task.Run(() =>
                {
                    // connect to db
                    using (DbDal vDataAccess = new DbDal(vConnString, true))
                    {
                        // disable lazy load
                        vDataAccess.Configuration.LazyLoadingEnabled = false;

                        // Customers, positions and products are loaded so that the context links
                        // them to the documents and positions (Kunde, Position, Produkt); the
                        // local lists are not read again.
                        var vCustomers1 = vDataAccess.Kunden.ToList();

                        // fetch doks
                        vDoks = vDataAccess.Dokumente.Include("Wiederholungen").ToList();

                        var positions = vDataAccess.Positionen.ToList();

                        var vProds = vDataAccess.Produkte.ToList();

                        // fetch bookings
                        vBuchungs = vDataAccess.Buchungen.ToList();

                    }
                });

                // The await resumes here on the UI thread, so the grids can be set directly.
                this.GridControl.ItemsSource = vDoks;

                this.GridControlBuch.ItemsSource = vBuchungs;

                this.GridControl.ShowLoadingPanel = false;
            }

            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// By default puts a line break before the text, so each message starts a new line and the
        /// first line after ClearText stays empty; then scrolls to the newest message.
        /// </summary>
        private void AppendText(string pText, bool pNeedNewLine = true)
        {
            if (pNeedNewLine)
            {
                this.tEResults.Text += Environment.NewLine;
            }
            this.tEResults.Text += pText;
            this.tEResults.ScrollToEnd();
        }

        private void ClearText()
        {
            this.tEResults.Text = string.Empty;
        }
    }
}
