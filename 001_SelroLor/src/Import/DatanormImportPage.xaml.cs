/*
 * Imports Datanorm files into the product data through a wizard page. When the page loads, the
 * files at the wizard's path are parsed and the records are split into the lists held in fields:
 * product group records, type-1 main records by processing kind, type-2 main records and dimension
 * records. The counts are shown in the info text. Pressing start runs a BackgroundWorker that
 * first builds a DataTable of new products and passes it to ProduktDal.InsertProdukts, then
 * overwrites matching loaded products from change records. Progress flows back as
 * DatanormUserState objects to the progress handler on the UI thread, and when the worker ends the
 * application data is reloaded and the window closes or shows the error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ErikEJ.SqlCe;
using SelroLor.AppDataSettings;
using SelroLor.Datanorm;
using SelroLor.Datanorm.Satz;
using SelroLor.DAL;
using SelroLor.Import.Localization;
using SelroLor.Konfig;
using SelroLor.Resources.Localization;
using SelroLor.Windows;

namespace SelroLor.Import
{
    /// <summary>
    /// Interaction logic for DatanormImportPage.xaml
    /// </summary>
    public partial class DatanormImportPage
    {
        /// <summary>
        /// Progress message passed from the worker to WorkerOnProgressChanged. Anzahl and Aktueller
        /// are nullable so that a message can carry only Text; the progress bar and count text
        /// change only when both are set.
        /// </summary>
        public class DatanormUserState
        {
            /// <summary>
            /// Total number of records in the current step, used as the divisor for the progress
            /// bar.
            /// </summary>
            public long? Anzahl { get; set; }

            /// <summary>
            /// Number of records reached in the current step, compared against Anzahl.
            /// </summary>
            public long? Aktueller { get; set; }

            /// <summary>
            /// Message prepended to the output log; null leaves the log unchanged.
            /// </summary>
            public string Text { get; set; }
        }

        /// <summary>
        /// Stays null when the constructor gets null; InitPage then loads nothing and the record
        /// lists remain empty.
        /// </summary>
        private readonly WizardParameters _parameters;
        /// <summary>
        /// Count of new records, set by InsertNeuanalge before its loop and read by
        /// OnSqlToCeRowsCopied as the total while rows are copied.
        /// </summary>
        private int _anzahlNeuanlage;

        public DatanormImportPage(WizardParameters pParameters)
        {
            Title = ImportPagesResource.ImportWizard;
            InitializeComponent();
            if (pParameters != null)
            {
                _parameters = pParameters;
            }
            // The worker field is initialized before this body runs even though it is declared
            // below, so the handlers can be attached here, once per page instance.
            _worker.DoWork += WorkerOnDoWork;
            _worker.ProgressChanged += WorkerOnProgressChanged;
            _worker.RunWorkerCompleted += WorkerOnRunWorkerCompleted;
        }

        /// <summary>
        /// Cancellation is cooperative: CancelAsync only sets CancellationPending, which the insert
        /// and update loops check once per record.
        /// </summary>
        private readonly BackgroundWorker _worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };

        /// <summary>
        /// Filled by InitPage on the UI thread and only read by the worker; each list starts empty,
        /// so a run without a successful load has nothing to process.
        /// </summary>
        private List<DataNormHauptSatz1> _neuanlageSätze = new List<DataNormHauptSatz1>();
        private List<DataNormWarengruppeSatz> _warenGruppe = new List<DataNormWarengruppeSatz>();
        private List<DataNormHauptSatz1> _änderungsSätze = new List<DataNormHauptSatz1>();
        private List<DataNormHauptSatz1> _löschungSätze = new List<DataNormHauptSatz1>();

        private List<DataNormHauptSatz2> _hauptsätze2 = new List<DataNormHauptSatz2>();
        private List<DataNormDimensionsSatz> _dimensionsSätze = new List<DataNormDimensionsSatz>();

        /// <summary>
        /// Runs on the worker thread. New records are inserted before changed records are updated.
        /// Exceptions are logged here and passed on, so the completed handler receives them as its
        /// error.
        /// </summary>
        private void WorkerOnDoWork(object pSender, DoWorkEventArgs pE)
        {
            try
            {
                // Inserting runs first. A cancel inside it only returns from it, and
                // UpdateÄnderungen then stops at its own first CancellationPending check when it
                // has records.
                InsertNeuanalge(pE);
                UpdateÄnderungen(pE);

                // Both counts are 0 here, so the count text reads 0 von 0 while the message
                // announces the reload that WorkerOnRunWorkerCompleted performs.
                _worker.ReportProgress(0, new DatanormUserState
                {
                    Aktueller = 0,
                    Anzahl = 0,
                    Text = ImportPagesResource.DatenWerdenNeuGeladen,
                });

            }
            catch (Exception e)
            {
                Common.HandleException(e);
                throw;
            }
        }

        /// <summary>
        /// Builds one DataTable row per new record, then hands the whole table to
        /// ProduktDal.InsertProdukts in one call and advances the stored product number. A cancel
        /// before that call returns with pE.Cancel set, so nothing is inserted and the counter in
        /// AppSettings is left unchanged.
        /// </summary>
        private void InsertNeuanalge(DoWorkEventArgs pE)
        {
            try
            {
                _worker.ReportProgress(0, new DatanormUserState
                {
                    Text = ImportPagesResource.ImportNeuanlageGestartet,
                });

                var tb = MakeDataTableAndDisplay();
                var createDateTime = DateTime.Now;
                // Numbers continue from the stored counter: with 5000 stored and three rows, the
                // rows get 5000, 5001 and 5002, and 5003 is saved afterwards.
                int produktNummer = AppSettings.Produktnummer;

                // Left join to type-2 records by article number, then a group join to product
                // groups on the pair of main group and type-2 group, then a group join to
                // dimension records. A new record without a type-2 record gets a null group, which
                // matches only group records whose Warengruppe is also null. Each matching type-2
                // record yields its own row, so two type-2 records with the same article number
                // produce two products. The group used is the first match in _warenGruppe order.
                var list = (from neuanlage in _neuanlageSätze
                            join hauptsatz2 in _hauptsätze2 on neuanlage.ArtikelNummer equals hauptsatz2.ArtikelNummer into merge1
                            from merge2 in merge1.DefaultIfEmpty()
                            join warenGruppe in _warenGruppe on
                                new
                                {
                                    Hauptwarengruppe = neuanlage.Hauptwarengruppe,
                                    Warengruppe = merge2?.Warengruppe
                                } equals
                                new
                                {
                                    Hauptwarengruppe = warenGruppe.Hauptwarengruppe,
                                    Warengruppe = warenGruppe.Warengruppe
                                }
                                into merge3
                            from merge4 in merge3.Take(1).DefaultIfEmpty()
                            join dim in _dimensionsSätze on neuanlage.ArtikelNummer equals dim.ArtikelNummer into merge5
                            select new
                            {
                                satz1 = neuanlage,
                                satz2 = merge2,
                                warengruppe = merge3.FirstOrDefault(),
                                dimensionen = merge5,
                            }).ToList();

                _anzahlNeuanlage = list.Count;

                for (int i = 0; i < list.Count; i++)
                {
                    // Checked before every row; a cancel leaves the table unused and skips the
                    // insert.
                    if (_worker.CancellationPending)
                    {
                        pE.Cancel = true;
                        return;
                    }

                    var item = list[i];

                    var row = tb.NewRow();
                    row["ID"] = Guid.NewGuid();
                    row["Nummer"] = produktNummer++;
                    row["Artikelnummer"] = item.satz1.ArtikelNummer;
                    row["Gesperrt"] = false;
                    // The two short text lines joined by a space; an empty second line leaves a
                    // trailing space.
                    row["Name"] = item.satz1.Kurztextzeile1 + " " + item.satz1.Kurztextzeile2;
                    row["Einheit"] = item.satz1.Mengeneinheit;

                    // Stored as the net price of one unit, as NettoEinzelpreis derives it.
                    row["Nettopreis"] = NettoEinzelpreis(item.satz1);

                    // Without a matching group record, the category is the raw main group value of
                    // the record.
                    row["Kategorie"] = item.warengruppe != null ? item.warengruppe.Bezeichnung : item.satz1.Hauptwarengruppe;
                    // All rows share one timestamp taken before the loop: Registerdatum keeps only
                    // its date, while LastDateChanged keeps the full time.
                    row["Registerdatum"] = createDateTime.Date;
                    row["Ust"] = AppSettings.StandardUst;
                    row["Barcode"] = item.satz2?.EAN;
                    // Dimension text lines ordered by line number and joined with line breaks;
                    // with no dimension records this is an empty string.
                    row["Beschreibung"] = String.Join(Environment.NewLine, item.dimensionen.OrderBy(xx => xx.Zeilennummer).Select(y => y.Textzeile));
                    row["Gesperrt"] = false;
                    row["LastDateChanged"] = createDateTime;

                    tb.Rows.Add(row);

                    DatanormUserState userstate = new DatanormUserState
                    {
                        Aktueller = i + 1,
                        Anzahl = _anzahlNeuanlage
                    };
                    // Reports only when i is a multiple of 1000, so at i 0, 1000 and 2000 the
                    // count shows 1, 1001 and 2001. The percent argument is not used by the
                    // progress handler.
                    if (i % 1000 == 0)
                    {
                        _worker.ReportProgress(10, userstate);
                        System.Threading.Thread.Sleep(1);
                    }
                }

                // Catches a cancel requested after the last check inside the loop, before anything
                // is written.
                if (_worker.CancellationPending)
                {
                    pE.Cancel = true;
                    return;
                }

                // During the insert, progress is reported through OnSqlToCeRowsCopied with
                // _anzahlNeuanlage as the total.
                ProduktDal.InsertProdukts(tb, _worker, OnSqlToCeRowsCopied);

                DatanormUserState userstate1 = new DatanormUserState
                {
                    Aktueller = _anzahlNeuanlage,
                    Anzahl = _anzahlNeuanlage
                };

                _worker.ReportProgress(100, userstate1);
                System.Threading.Thread.Sleep(1);

                // Reached only after the insert call returns; if it throws, the catch rethrows
                // before this line and the stored counter stays as it was.
                AppSettings.Produktnummer = produktNummer;
                AppSettings.Save();

                _worker.ReportProgress(100, new DatanormUserState
                {
                    Text = ImportPagesResource.ImportNeuanlageBeendet,
                });

            }
            catch (Exception e)
            {
                Common.HandleException(e);
                throw;
            }
        }

        /// <summary>
        /// The net price of a single unit, as new and changed records store it.
        /// </summary>
        private static decimal NettoEinzelpreis(Datanorm.Satz.DataNormHauptSatz1 pSatz)
        {
            // Preiseinheit holds one value, so at most one of the three divisions applies, and any
            // other unit leaves the price as read. Example: a price of 250 per 100 gives 2.5; with
            // the gross marker and a StandardUst of 0.19, that becomes 2.5 / 1.19, about 2.10.
            var vPreis = pSatz.Preis;
            if (pSatz.Preiseinheit == Datanorm.Enum.DataNormMengenEinheit.Per10)
            {
                vPreis = vPreis / 10;
            }

            if (pSatz.Preiseinheit == Datanorm.Enum.DataNormMengenEinheit.Per100)
            {
                vPreis = vPreis / 100;
            }

            if (pSatz.Preiseinheit == Datanorm.Enum.DataNormMengenEinheit.Per1000)
            {
                vPreis = vPreis / 1000;
            }

            // A missing StandardUst counts as 0, which divides a gross price by 1 and leaves it
            // unchanged.
            if (pSatz.Preiskennzeichen == Datanorm.Enum.PreisKennzeichen.Brutto)
            {
                vPreis = vPreis / (1 + AppSettings.StandardUst.GetValueOrDefault(0));
            }

            return vPreis;
        }

        /// <summary>
        /// Reports the rows copied so far against the number of new records. ReportProgress
        /// delivers the state to the progress handler on the UI thread, whichever thread raises
        /// this event.
        /// </summary>
        private void OnSqlToCeRowsCopied(object sender, SqlCeRowsCopiedEventArgs e)
        {
            _worker.ReportProgress(50, new DatanormUserState
            {
                Anzahl = _anzahlNeuanlage,
                Aktueller = e.RowsCopied
            });
        }

        /// <summary>
        /// Overwrites loaded products from change records, with one ProduktDal.Update call per
        /// matching product. Only name, unit, net price and category change; number, barcode and
        /// description stay as stored. An exception here is logged and not rethrown, so it does not
        /// become the worker's error and the completed handler treats the run as successful.
        /// </summary>
        private void UpdateÄnderungen(DoWorkEventArgs pE)
        {
            const int workerReportPercent = 100;

            try
            {
                Common.DbgTimerStart("Start UpdateÄnderungen");

                _worker.ReportProgress(0, new DatanormUserState
                {
                    Text = ImportPagesResource.ImportÄnderungenGestartet,
                });

                // The inner join skips change records that have no product with the same article
                // number in the loaded data. The group joins are left joins on the same group key as
                // for new records, so a missing group falls back to the main group value.
                var list = (from änderungen in _änderungsSätze
                            join prod in AppData.ProduktList on änderungen.ArtikelNummer equals prod.Artikelnummer
                            join hauptsatz2 in _hauptsätze2 on änderungen.ArtikelNummer equals hauptsatz2.ArtikelNummer into merge1
                            from merge2 in merge1.DefaultIfEmpty()
                            join warenGruppe in _warenGruppe on new { änderungen.Hauptwarengruppe, Warengruppe = merge2?.Warengruppe } equals new { warenGruppe.Hauptwarengruppe, warenGruppe.Warengruppe } into wrgGruppe
                            from rWarengruppe in wrgGruppe.Take(1).DefaultIfEmpty()
                            select new
                            {
                                Satz = änderungen,
                                Prod = prod,
                                Warengruppe = rWarengruppe,
                            }).ToList();

                int count = list.Count;

                for (int i = 0; i < count; i++)
                {
                    if (_worker.CancellationPending)
                    {
                        pE.Cancel = true;
                        return;
                    }

                    var satz = list[i].Satz;
                    var wg = list[i].Warengruppe;
                    var prod = list[i].Prod;

                    if (prod != null)
                    {
                        prod.Name = satz.Kurztextzeile1 + " " + satz.Kurztextzeile2;
                        prod.Einheit = satz.Mengeneinheit;
                        prod.Nettopreis = NettoEinzelpreis(satz);
                        prod.Kategorie = wg != null ? wg.Bezeichnung : satz.Hauptwarengruppe;

                        ProduktDal.Update(prod);
                    }

                    // Reports after every record. Aktueller is the index, not the number done: for
                    // 4 records the loop shows 0, 1, 2 and 3, and the report after the loop shows
                    // 4 of 4.
                    _worker.ReportProgress((int)(Konfig.Helpers.Divide(i, count, 0) * workerReportPercent), new DatanormUserState
                    {
                        Aktueller = i,
                        Anzahl = count
                    });
                }

                // Sent even when count is 0, so an empty change list still ends with a 0 of 0
                // report.
                _worker.ReportProgress((int)(Konfig.Helpers.Divide(count, count, 0) * workerReportPercent), new DatanormUserState
                {
                    Aktueller = count,
                    Anzahl = count
                });

                Common.DbgTimerStart("End UpdateÄnderungen");

                _worker.ReportProgress(workerReportPercent, new DatanormUserState
                {
                    Text = ImportPagesResource.ImportÄnderungenBeendet,
                });
            }
            catch (Exception e)
            {
                Common.HandleException(e);
            }
        }

        /// <summary>
        /// Runs on the UI thread. The application data is reloaded off the UI thread and then
        /// announced to bindings, and the window is closed afterwards unless the worker ended with
        /// an error. If the reload fails after a
        /// cancel, the window stays open and shows the cancel message.
        /// </summary>
        private async void WorkerOnRunWorkerCompleted(object pSender, RunWorkerCompletedEventArgs pRunWorkerCompletedEventArgs)
        {
            try
            {
                // Cleared in the finally below, which also clears the wait cursor left by
                // BtnStartImportClick after a cancel click.
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                try
                {
                    await System.Threading.Tasks.Task.Run(() =>
                    {
                        AppData.Fill();
                    });

                    // After the await, execution is back on the UI thread, which the binding
                    // notification and control updates below require.
                    AppData.NotifyStaticPropertyChanged();
                    // A cancel is not an error here, so a cancelled run whose reload succeeds also
                    // closes the window.
                    if (pRunWorkerCompletedEventArgs.Error != null)
                    {
                        tbBtnStartImportText.Text = ImportPagesResource.ImportStarten2;
                        Common.ShowExceptionMessageBox(pRunWorkerCompletedEventArgs.Error);
                        return;
                    }
                    CloseWindow();
                }
                catch (Exception)
                {
                    // The bindings are notified and the start label restored even though the
                    // reload failed.
                    AppData.NotifyStaticPropertyChanged();
                    tbBtnStartImportText.Text = ImportPagesResource.ImportStarten2;
                    // Only a cancelled run keeps the window open here, with the cancel message in
                    // the log.
                    if (pRunWorkerCompletedEventArgs.Cancelled)
                    {
                        WriteOutputText(SelroLor.Resources.Localization.Resources.ImportAbgebrochen);
                    }
                    else
                    {
                        // Close anyway - normally the cancel sign should be returned earlier
                        CloseWindow();
                    }
                }
            }
            catch (Exception e)
            {
                // Errors from the handling above, including from showing a message box, are logged
                // and shown here.
                Common.HandleException(e);
                Common.ShowExceptionMessageBox(e);
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        private void WorkerOnProgressChanged(object sender, ProgressChangedEventArgs myProgressChangedEventArgs)
        {
            const int fontColor = 1;

            // ProgressPercentage is ignored; the bar is computed from the counts alone, so the
            // percent values passed by the worker do not move it.
            if (myProgressChangedEventArgs.UserState is DatanormUserState userState)
            {
                // Text-only states leave the bar and the count text as they were.
                if (userState.Anzahl != null && userState.Aktueller != null)
                {
                    pBDownloadStatus.Value =
                        Convert.ToDouble(Konfig.Helpers.Divide(userState.Aktueller, userState.Anzahl, fontColor)) * 100;

                    tbProgressInfo.Text = $"{userState.Aktueller} von {userState.Anzahl} Datensätze wurden verarbeitet.";
                }

                if (userState.Text != null)
                {
                    // Text is logged independently of the counts, so a state can both move the bar
                    // and add a log line.
                    WriteOutputText(userState.Text);
                }
            }
        }

        private void PageLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // InitPage restores the cursor it found on entry; this line then clears any
                // override regardless.
                InitPage();

                Mouse.OverrideCursor = null;
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        private async void BtnStartImportClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                // The same button starts and cancels. While the worker runs, a click only requests
                // a cancel, and the wait cursor set above stays until the completed handler clears
                // it.
                if (_worker.IsBusy)
                {
                    _worker.CancelAsync();
                    return;
                }

                // The label switches to the cancel text; the completed handler sets it back when
                // the window stays open.
                tbBtnStartImportText.Text = ImportPagesResource.ImportAbbrechen;
                _worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                // The window closes right after the cancel request, without waiting for the worker
                // to stop.
                CancelWorker();
                CloseWindow();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        private void CancelWorker()
        {
            // Requests a cancel only while a run is active.
            if (_worker.IsBusy)
            {
                _worker.CancelAsync();
            }
        }

        private void CloseWindow()
        {
            try
            {
                // GetWindow returns null when the page is not hosted in a window, and then nothing
                // is closed.
                var window = Window.GetWindow(this);
                window?.Close();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Schema of the table filled by InsertNeuanalge: thirteen nullable columns whose names and
        /// types must match the row assignments there. Setting a column name that is not defined
        /// here throws ArgumentException, and a value that cannot be converted to the column type
        /// is rejected when set.
        /// </summary>
        private DataTable MakeDataTableAndDisplay()
        {
            DataTable tb = new DataTable();

            DataColumn myDataColumn;

            myDataColumn = new DataColumn
            {
                DataType = Type.GetType("System.Guid"),
                ColumnName = "ID",
                AllowDBNull = true
            };
            tb.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn
            {
                DataType = Type.GetType("System.Int32"),
                ColumnName = "Nummer",
                AllowDBNull = true
            };
            tb.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn
            {
                DataType = Type.GetType("System.String"),
                ColumnName = "Artikelnummer",
                AllowDBNull = true
            };
            tb.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn
            {
                DataType = Type.GetType("System.Boolean"),
                ColumnName = "Gesperrt",
                AllowDBNull = true
            };
            tb.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn
            {
                DataType = Type.GetType("System.String"),
                ColumnName = "Name",
                AllowDBNull = true
            };
            tb.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn
            {
                DataType = Type.GetType("System.String"),
                ColumnName = "Einheit",
                AllowDBNull = true
            };tb.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn
            {
                DataType = Type.GetType("System.Decimal"),
                ColumnName = "Nettopreis",
                AllowDBNull = true
            };
            tb.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn
            {
                DataType = Type.GetType("System.String"),
                ColumnName = "Kategorie",
                AllowDBNull = true
            };
            tb.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn
            {
                DataType = Type.GetType("System.DateTime"),
                ColumnName = "Registerdatum",
                AllowDBNull = true
            };
            tb.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn
            {
                DataType = Type.GetType("System.Decimal"),
                ColumnName = "Ust",
                AllowDBNull = true
            };
            tb.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn
            {
                DataType = Type.GetType("System.String"),
                ColumnName = "Barcode",
                AllowDBNull = true
            };
            tb.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn
            {
                DataType = Type.GetType("System.String"),
                ColumnName = "Beschreibung",
                AllowDBNull = true
            };
            tb.Columns.Add(myDataColumn);

            myDataColumn = new DataColumn
            {
                DataType = Type.GetType("System.DateTime"),
                ColumnName = "LastDateChanged",
                AllowDBNull = true
            };
            tb.Columns.Add(myDataColumn);

            return tb;
        }

        private void BackButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                CancelWorker();
                // The worker only gets a cancel request; navigation does not wait for it to
                // finish.
                if (NavigationService != null && NavigationService.CanGoBack)
                {
                    NavigationService.GoBack();
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        private void InitPage()
        {
            Window window = Window.GetWindow(this);

            if (window != null)
            {
                // Sets the hosting window to 800 by 600 each time the page loads.
                window.Height = 600;
                window.Width = 800;
            }

            // The cursor found on entry is restored in the finally, whether parsing succeeds or
            // fails.
            var currentCursor = Mouse.OverrideCursor;
            try
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                if (_parameters != null)
                {
                    // Only the Datanorm source is handled; any other source leaves the lists empty
                    // and the page blank.
                    switch (_parameters.ImportSource)
                    {
                        case WizardImportSource.Datanorm:

                            // Parsing runs on the UI thread during the page load; a parse error
                            // goes to the catch below, which warns and navigates back.
                            var parserItems = DataNormParser.ParseFiles(_parameters.FilePath).ToList();

                            // Item merged doppelt (Reparatur)
                            List<DataNormWarengruppeSatz> distinctItems =
                                (from pi in parserItems.OfType<DataNormWarengruppeSatz>()
                                    orderby pi.Hauptwarengruppe, pi.Warengruppe, pi.Bezeichnung
                                    select pi).Distinct().ToList();

                            // The list is sorted by main group, group and name before Distinct, so
                            // where several group records share a key, the joins pick the one
                            // whose name sorts first. Distinct relies on the equality defined by
                            // DataNormWarengruppeSatz.
                            _warenGruppe = distinctItems.ToList();

                            List<DataNormHauptSatz1> hauptsätze1 = parserItems.OfType<DataNormHauptSatz1>().ToList();

                            _hauptsätze2 = parserItems.OfType<DataNormHauptSatz2>().ToList();
                            _dimensionsSätze = parserItems.OfType<DataNormDimensionsSatz>().ToList();

                            // Type-1 records are split by processing kind into separate lists, and
                            // each list is counted in the info text below.
                            _neuanlageSätze = hauptsätze1.Where(x => x.Verarbeitung == Datanorm.Enum.DataNormVerarbeitung.Neuanlage)
                                .ToList();

                            _änderungsSätze = hauptsätze1.Where(x => x.Verarbeitung == Datanorm.Enum.DataNormVerarbeitung.Änderung)
                                .ToList();

                            _löschungSätze = hauptsätze1.Where(x => x.Verarbeitung == Datanorm.Enum.DataNormVerarbeitung.Löschung)
                                .ToList();

                            string infoNeuanlageString = String.Format(
                                ImportPagesResource.EsSind0HauptsätzeZurNeuanlageVorhanden, _neuanlageSätze.Count);
                            string infoÄnderungsString = String.Format(
                                ImportPagesResource.EsSind0HauptsätzeZurÄnderungVorhanden, _änderungsSätze.Count);
                            string infoLöschungsString = String.Format(
                                ImportPagesResource.EsSind0HauptsätzeZurLöschungVorhanden, _löschungSätze.Count);

                            string infoHautsätze2String = String.Format(
                                ImportPagesResource.EsSind0Hauptsätze2Vorhanden, _hauptsätze2.Count);

                            string infoDimensionssätzeString = String.Format(
                                ImportPagesResource.EsSind0DimensionssätzeVorhanden, _dimensionsSätze.Count);

                            string infoText = infoNeuanlageString;
                            infoText += Environment.NewLine + infoÄnderungsString;
                            infoText += Environment.NewLine + infoLöschungsString;
                            infoText += Environment.NewLine + infoHautsätze2String;
                            infoText += Environment.NewLine + infoDimensionssätzeString;

                            tbInfo.Text = infoText;

                            // The grid shows all type-1 records, of every processing kind.
                            dataGrid.ItemsSource = hauptsätze1.ToList();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // With no parameters there is no path to name, so only the navigation back
                // happens.
                if (_parameters != null)
                {
                    string errorText = string.Format(SelroLor.Resources.Localization.Resources.DieDateienAmPfad0EntsprechenNichtDemDATANORMFormatOderKonntenNichtGelesenWerden,
                            _parameters.FilePath) + "\n\n" + ex.Message;
                    SelroLor.Windows.MessageBox.ShowWarning(errorText);
                }
                if (NavigationService != null && NavigationService.CanGoBack)
                {
                    NavigationService.GoBack();
                }
            }
            finally
            {
                Mouse.OverrideCursor = currentCursor;
            }
        }

        private void WriteOutputText(string pText)
        {
            // Newest line first: each message is prepended with the current time in general date
            // format.
            tbOutputText.Text = $"{DateTime.Now:G}: {pText}{Environment.NewLine}{tbOutputText.Text}";
        }
    }
}
