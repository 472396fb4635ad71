/*
 * Shows a dialog that either exports the stored document text templates into a zip file or imports
 * them from one, depending on the mode flag passed to the constructor. When the window loads, it
 * fills the grid with rows. In export mode the rows come from AppData.DokTextList. In import mode
 * they come from zip entries whose names have the form Dokument-TextTyp-Name with a .rtf or .txt
 * ending. Every row starts out selected, and both buttons act only on the rows still selected.
 * Export writes one zip entry per row, named by that same pattern. Import parses each name back
 * into enum values, then creates or overwrites the templates and refreshes the cached text list.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Win32;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Forms.Localization;
using SelroLor.Konfig;
using SelroLor.Resources.Localization;
using SelroLor.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using MessageBox = SelroLor.Windows.MessageBox;

namespace SelroLor.Forms
{
    /// <summary>
    /// Interaktionslogik für TexteImportExportWizard.xaml
    /// </summary>
    public partial class TexteImportExportWizard : DXWindow
    {
        /// <summary>
        /// Chosen once in the constructor; decides which button is visible and where WindowLoaded
        /// reads its rows from.
        /// </summary>
        private readonly bool _export;
        /// <summary>
        /// Zip file to read in import mode; not used in export mode.
        /// </summary>
        private readonly string _path;
        private SolmeRelList<ImportTexteViewItem> _solmeRelList;
        private ICollectionView _view;
        /// <summary>
        /// Static, so every instance of this window shares one dialog, and its suggested file name
        /// is built from the current year, month and day only once, when the type is first used.
        /// </summary>
        private static readonly SaveFileDialog Sfd = new SaveFileDialog
        {
            Title = SelroLor.Resources.Localization.Resources.BitteWählenSieDenExportnamen,
            Filter = "Zip |*.zip",
            FileName = String.Format("{0} {1}-{2:D2}-{3:D2}", TexteImportExportWizardRes.SicherungTexteSelroLor,
                DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day)
        };
        /// <summary>
        /// Source of the numeric suffix that CheckIfContainsKeyAndFix appends to clashing entry
        /// names.
        /// </summary>
        private static readonly Random vRnd = new Random();

        public TexteImportExportWizard(bool pExport, string pPath = null)
        {
            _export = pExport;
            _path = pPath;

            InitializeComponent();
        }

        /// <summary>
        /// Builds the row list for the current mode, binds it to the grid through a
        /// ListCollectionView and selects everything. Any exception goes to Common.HandleException,
        /// and the wait cursor is always cleared.
        /// </summary>
        private void WindowLoaded(object pSender, RoutedEventArgs pE)
        {
            List<ImportTexteViewItem> vTexteList = new List<ImportTexteViewItem>();

            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                if (_export)
                {
                    btnImport.Visibility = Visibility.Hidden;
                    btnExport.Visibility = Visibility.Visible;

                    // Internal texts are left out; the rest are sorted by document type and then
                    // by name, and both types are stored as enum names so they can be written into
                    // entry names.
                    foreach (DokText vText in AppData.DokTextList.Where(vX => vX.DokumentTyp != (int)DokumentTyp.Internal)
                        .OrderBy(vX => vX.DokumentTyp).ThenBy(vX => vX.Name).ToList())
                    {
                        vTexteList.Add(new ImportTexteViewItem
                        {
                            Text = vText.Text,
                            Name = vText.Name,
                            TextTyp = Enum.GetName(typeof(DokumentTextTyp), vText.TextTyp),
                            Dokument = Enum.GetName(typeof(DokumentTyp), vText.DokumentTyp)
                        });
                    }
                }
                else
                {
                    btnImport.Visibility = Visibility.Visible;
                    btnExport.Visibility = Visibility.Hidden;

                    foreach (KeyValuePair<string, string> vKeyValuePair in ZipHelper.ExtractZip(_path))
                    {
                        // Entry names are URL-decoded before parsing.
                        string filename = System.Web.HttpUtility.UrlDecode(vKeyValuePair.Key);
                        //DokText DokumentTexte
                        if (filename != null)
                        {
                            // The limit of 3 keeps any hyphens inside the name:
                            // "Rechnung-Kopf-Mein-Text.rtf" yields Dokument "Rechnung", TextTyp
                            // "Kopf" and Name "Mein-Text". Entries whose name splits into fewer
                            // than three parts are skipped.
                            string[] vData = filename.Replace(".rtf", "").Replace(".txt", "").Split(new[] { '-' }, 3);
                            if (vData.Length > 0)
                            {
                                string vDokumentTyp = vData[0];
                                if (vData.Length > 1)
                                {
                                    string vDokumentTextTyp = vData[1];
                                    if (vData.Length > 2)
                                    {
                                        string vName = vData[2];
                                        vTexteList.Add(new ImportTexteViewItem
                                        {
                                            Name = vName,
                                            TextTyp = vDokumentTextTyp,
                                            Dokument = vDokumentTyp,
                                            Text = vKeyValuePair.Value,
                                            IsTxtExtension = filename.EndsWith(".txt")
                                        });
                                    }
                                }
                            }
                        }
                    }

                }

                _solmeRelList = new SolmeRelList<ImportTexteViewItem>(vTexteList);

                mainDataGrid.ItemsSource = _view = new ListCollectionView(_solmeRelList);
                // Pre-selects all rows, so by default the buttons process everything that was
                // loaded.
                mainDataGrid.SelectAll();
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Saves the app settings and closes with a false result.
        /// </summary>
        private void BtnAbbruchClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                SelroLor.AppDataSettings.AppSettings.Save();
                DialogResult = false;
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
        }

        /// <summary>
        /// With the delete option checked, the user is asked first. Cancel stops the whole import,
        /// Yes deletes all non-internal texts, and any other answer imports without deleting. The
        /// cursor is reset before the question so the pointer looks normal while the box is open.
        /// </summary>
        private async void BtnImportClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if (chkDeleteExistingTexte.IsChecked.GetValueOrDefault(false))
                {
                    Mouse.OverrideCursor = null;
                    MessageBoxResult vMessageResult = MessageBox.ShowQuestion(this, TexteImportExportWizardRes.SindSieSicherDieBestehendenTextvorlagenZuLöschen,
                        TexteImportExportWizardRes.TextvorlagenLöschen);
                    if (vMessageResult == MessageBoxResult.Cancel)
                    {
                        return;
                    }
                    if (vMessageResult == MessageBoxResult.Yes)
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        await DokTextDal.DeleteAsync(AppData.DokTextList.Where(vX => vX.DokumentTyp != (int)DokumentTyp.Internal).ToList());
                    }
                }

                Mouse.OverrideCursor = Cursors.Wait;
                // Handles each selected row in turn. Enum.Parse throws on a type name it does not
                // recognise; the catch then reports the error, and rows handled before that point
                // stay saved.
                foreach (ImportTexteViewItem vImportTexteViewItem in GetSelectedItems())
                {
                    DokumentTyp vDokumentTyp = (DokumentTyp)Enum.Parse(typeof(DokumentTyp), vImportTexteViewItem.Dokument);
                    DokumentTextTyp vTextTyp = (DokumentTextTyp)Enum.Parse(typeof(DokumentTextTyp), vImportTexteViewItem.TextTyp);
                    DokText vDokText = AppData.DokTextList.FirstOrDefault(pX => pX.DokumentTyp == (int)vDokumentTyp &&
                        pX.TextTyp == (int)vTextTyp && pX.Name == vImportTexteViewItem.Name);

                    string vImportText;
                    // Plain-text entries become RTF using the configured font, except for EMail
                    // texts. This matches the export, which writes EMail texts unchanged.
                    if (vImportTexteViewItem.IsTxtExtension && vTextTyp != DokumentTextTyp.EMail)
                    {
                        vImportText = RtfHelpers.RtfText(vImportTexteViewItem.Text, DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Left, AppSettings.FontName, AppSettings.FontSize);
                    }
                    else
                    {
                        vImportText = vImportTexteViewItem.Text;
                    }

                    // A template is matched by document type, text type and name. With no match, a
                    // new template is created and marked non-standard through a second update.
                    // With a match, it is overwritten only if the overwrite option is checked;
                    // otherwise the row is skipped.
                    if (vDokText == null)
                    {
                        DokText vDokTextTmp = await DokTextDal.CreateAsync(vImportTexteViewItem.Name, vDokumentTyp, vTextTyp, vImportText);
                        vDokTextTmp.Standard = false;
                        await DokTextDal.UpdateAsync(vDokTextTmp);
                    }
                    else if (chkOverwriteExistingTexte.IsChecked.GetValueOrDefault(false))
                    {
                        vDokText.Text = vImportText;
                        await DokTextDal.UpdateAsync(vDokText);
                    }
                }
                Mouse.OverrideCursor = null;
                string vMessage = SelroLor.Resources.Localization.Resources.DieGewähltenTexteWurdeErfolgreichEingespielt;
                MessageBox.ShowInformation(this, vMessage, SelroLor.Resources.Localization.Resources.TexteEingespielt);
                // Reloads the cached document texts so the rest of the application sees the
                // imported templates.
                await AppData.RefreshAsync(AppData.CacheToRefresh.DokumentTexte);
                SelroLor.AppDataSettings.AppSettings.Save();
                DialogResult = true;
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Asks for a target file and builds a dictionary from entry name to content for the
        /// selected rows. That dictionary is written as a zip, after which the window closes with a
        /// true result. If the file dialog is cancelled, nothing happens and the window stays open.
        /// </summary>
        private void BtnExportClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                if (Sfd.ShowDialog().GetValueOrDefault(false))
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    string vFileName = Sfd.FileName;

                    Dictionary<string, string> vDictionary = new Dictionary<string, string>();
                    foreach (ImportTexteViewItem vImportTexteViewItem in GetSelectedItems())
                    {
                        // Entry names follow the pattern that WindowLoaded splits on import, so an
                        // exported file can be read back in.
                        string vKey = vImportTexteViewItem.Dokument + "-" + vImportTexteViewItem.TextTyp + "-" + vImportTexteViewItem.Name + ".rtf";
                        // In plain-text mode, non-EMail texts are stripped from RTF to plain text
                        // and the entry gets a .txt extension. EMail texts keep their stored
                        // content under the .txt name.
                        if (rbExportPlainText.IsChecked.GetValueOrDefault(false))
                        {
                            string vValue;
                            if (vImportTexteViewItem.TextTyp != Enum.GetName(typeof(DokumentTextTyp), DokumentTextTyp.EMail))
                            {
                                vValue = RtfHelpers.GetPlainTextFromRtf(vImportTexteViewItem.Text);
                            }
                            else
                            {
                                vValue = vImportTexteViewItem.Text;
                            }

                            string vNewKey = vKey.Replace(".rtf", ".txt");
                            vNewKey = CheckIfContainsKeyAndFix(vDictionary, vNewKey);
                            vDictionary.Add(vNewKey, vValue);
                        }
                        else
                        {
                            vKey = CheckIfContainsKeyAndFix(vDictionary, vKey);
                            vDictionary.Add(vKey, vImportTexteViewItem.Text);
                        }
                    }

                    ZipHelper.AddDictionaryToZip(vFileName, vDictionary);

                    Mouse.OverrideCursor = null;
                    MessageBox.ShowInformation(TexteImportExportWizardRes.DieSicherungDerTexteWurdeErfolgreichErstellt,
                        TexteImportExportWizardRes.SicherungDerTexteErfolgreichErstellt);
                    SelroLor.AppDataSettings.AppSettings.Save();
                    DialogResult = true;
                }
            }
            catch (Exception vEx)
            {
                // Unlike the import handler, this one also shows the exception in a message box.
                Common.HandleException(vEx);
                Common.ShowExceptionMessageBox(vEx);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Returns the key unchanged when it is not yet in the dictionary. Otherwise it inserts a
        /// random number from 1 to 1000 before the extension, e.g. "A-B-C.txt" becomes
        /// "A-B-C42.txt". The digits attach to the name part, so a later import keeps them in Name.
        /// </summary>
        private static string CheckIfContainsKeyAndFix(Dictionary<string, string> pDictionary, string pKey)
        {
            if (pDictionary.ContainsKey(pKey))
            {
                int vNr = vRnd.Next(1, 1001);
                string vPre = Path.GetFileNameWithoutExtension(pKey);
                string vExtension = Path.GetExtension(pKey);
                pKey = vPre + vNr + vExtension;
            }
            return pKey;
        }

        /// <summary>
        /// Copies the grid selection into a new list; the cast relies on the grid being bound only
        /// to ImportTexteViewItem rows.
        /// </summary>
        private List<ImportTexteViewItem> GetSelectedItems()
        {
            return mainDataGrid.SelectedItems.Cast<ImportTexteViewItem>().ToList();
        }

        /// <summary>
        /// One grid row. Dokument and TextTyp hold enum names as text, and IsTxtExtension is set
        /// only for rows read from a zip.
        /// </summary>
        internal class ImportTexteViewItem
        {
            public string Text { get; set; }
            public string Dokument { get; set; }
            public string TextTyp { get; set; }
            public string Name { get; set; }
            public bool IsTxtExtension { get; set; }
        }
    }
}
