/*
 * Lists .repx report templates and copies them between the template folder and a zip package, in
 * one of two modes fixed at construction. In export mode the grid shows the .repx files in the
 * template folder, and the export button writes the selected ones into a new zip chosen through a
 * shared save dialog. In import mode the grid shows the .repx parts of the package at the given
 * path, and the import button copies the selected ones into the template folder. Every row is
 * selected on load, so all templates are taken unless the user deselects some.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using SelroLor.AppDataSettings;
using SelroLor.Konfig;
using SelroLor.Resources.Localization;
using MessageBox = SelroLor.Windows.MessageBox;
using Microsoft.Win32;

namespace SelroLor.Forms
{
    public partial class ImportVorlagenForm
    {
        /// <summary>
        /// Shown in the path box in both modes; in import mode it is the zip that gets listed, and
        /// the import button later reopens whatever path the box then holds.
        /// </summary>
        private readonly string _vorlagenPath;
        /// <summary>
        /// True selects export mode, false import mode; WindowLoaded reads it to choose the visible
        /// button and the source of the list.
        /// </summary>
        private readonly bool _export;

        /// <summary>
        /// One grid row holding only the bare file name, which import and export use to find the
        /// file again.
        /// </summary>
        internal class ImportVorlagenViewItem
        {
            public string Name { get; set; }
        }

        /// <summary>
        /// Static, so one dialog is shared by every instance of the form; its default file name is
        /// built once, when the static field is initialized, from the year and the month and day
        /// padded to two digits (month 3 becomes 03).
        /// </summary>
        static readonly SaveFileDialog sfd = new SaveFileDialog
        {
            Title = SelroLor.Resources.Localization.Resources.BitteWählenSieDenExportnamen,
            Filter = "Zip |*.zip",
            FileName = $"{SelroLor.Resources.Localization.Resources.SicherungVorlagenSelroLor} {DateTime.Now.Year}-{DateTime.Now.Month:D2}-{DateTime.Now.Day:D2}"
        };


        public ImportVorlagenForm(string pVorlagenPath, bool pExport)
        {
            _vorlagenPath = pVorlagenPath;
            _export = pExport;
            InitializeComponent();
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The finally block clears the wait cursor even when listing fails.
                Mouse.OverrideCursor = Cursors.Wait;


                var vDataList = new List<ImportVorlagenViewItem>();
                tbVorlagenPfad.Text = _vorlagenPath;
                if (_export)
                {
                    btnImport.Visibility = Visibility.Hidden;
                    btnExport.Visibility = Visibility.Visible;
                    // Export lists the template folder itself, not the path passed in; only its
                    // top level is enumerated, and names are matched by the case-sensitive suffix
                    // .repx.
                    var vPath = new DirectoryInfo(Extensions.GetVorlagenPath());
                    foreach (var vFileInfo in vPath.EnumerateFiles())
                    {
                        if (vFileInfo != null)
                        {
                            if (vFileInfo.Name.EndsWith(".repx"))
                            {
                                vDataList.Add(new ImportVorlagenViewItem { Name = vFileInfo.Name });
                            }
                        }
                    }
                }
                else
                {
                    btnImport.Visibility = Visibility.Visible;
                    btnExport.Visibility = Visibility.Hidden;
                    // Each part URI is reduced to its last segment, so a part such as /sub/a.repx
                    // is listed as a.repx.
                    using (var vPackage = Package.Open(_vorlagenPath, FileMode.OpenOrCreate))
                    {
                        foreach (var vZipStream in vPackage.GetParts())
                        {
                            var vFileNode = Path.GetFileName(vZipStream.Uri.OriginalString);
                            if (vFileNode.EndsWith(".repx"))
                            {
                                vDataList.Add(new ImportVorlagenViewItem { Name = vFileNode });
                            }
                        }
                    }
                }

                mainDataGrid.ItemsSource = vDataList;
                mainDataGrid.SelectAll();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Casts the grid's current selection back to row items; both buttons act only on these
        /// names.
        /// </summary>
        private List<ImportVorlagenViewItem> GetSelectedItems()
        {
            return mainDataGrid.SelectedItems.Cast<ImportVorlagenViewItem>().ToList();
        }

        private void BtnImportClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                var vVorlagen = (from x in GetSelectedItems()
                                 select x.Name).ToList();


                // The package is reopened from the text box, and each .repx part is checked by
                // file name against the selected names.
                using (var vPackage = Package.Open(tbVorlagenPfad.Text, FileMode.OpenOrCreate))
                {

                    foreach (var vZipStream in vPackage.GetParts())
                    {
                        var vFileNode = Path.GetFileName(vZipStream.Uri.OriginalString);

                        if (vFileNode.EndsWith(".repx"))
                        {
                            if (vVorlagen.Contains(vFileNode))
                            {
                                using (var vFileOut = vZipStream.GetStream(FileMode.Open, FileAccess.Read))
                                {
                                    // The file name is appended to the folder path with no
                                    // separator added.
                                    var zVorlagenPath = Extensions.GetVorlagenPath() + vFileNode;
                                    // A template already in the folder is replaced only when the
                                    // overwrite box is checked; otherwise it is skipped without
                                    // notice and the success message still appears.
                                    // FileMode.Create truncates an existing file before copying.
                                    if (!File.Exists(zVorlagenPath) ||
                                        (File.Exists(zVorlagenPath) && chkOverwriteOldVorlagen.IsChecked.GetValueOrDefault()))
                                    {
                                        using (FileStream vFileIn = new FileStream(zVorlagenPath, FileMode.Create,
                                            FileAccess.Write))
                                        {
                                            ZipHelper.CopyStream(vFileOut, vFileIn);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                MessageBox.ShowInformation(
                    SelroLor.Resources.Localization.Resources.DieGewähltenVorlagenWurdeErfolgreichEingepielt,
                    SelroLor.Resources.Localization.Resources.VorlagenEingespielt);

                AppSettings.Save();

                // Setting DialogResult closes the dialog and returns true to the caller of
                // ShowDialog.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void BtnAbbruchClick(object sender, RoutedEventArgs e)
        {
            try
            {
                AppSettings.Save();

                DialogResult = false;
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        private void BtnExportClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Nothing happens if the save dialog is cancelled; FileMode.Create replaces any
                // existing zip at the chosen path.
                if (sfd.ShowDialog().GetValueOrDefault())
                {
                    using (var vPackage = Package.Open(sfd.FileName, FileMode.Create))
                    {
                        var vVorlagen = (from x in GetSelectedItems()
                                         select x.Name).ToList();
                        foreach (var vFile in vVorlagen)
                        {
                            var zVorlagenPath = Extensions.GetVorlagenPath() + vFile;
                            // A relative name such as a.repx becomes the part URI /a.repx; a part
                            // with that URI is removed first, because CreatePart throws on a
                            // duplicate.
                            var realUri = PackUriHelper.CreatePartUri(new Uri(vFile, UriKind.Relative));
                            if (vPackage != null && vPackage.PartExists(realUri))
                            {
                                vPackage.DeletePart(realUri);
                            }

                            // Parts get an empty content type and normal compression; a template
                            // missing from the folder makes the FileStream throw, which ends the
                            // export in the catch block.
                            var vPart = vPackage.CreatePart(realUri, string.Empty, CompressionOption.Normal);
                            using (var vInputFileStream = new FileStream(zVorlagenPath, FileMode.Open, FileAccess.Read))
                            {
                                if (vPart != null)
                                {
                                    using (var vZipStream = vPart.GetStream())
                                        ZipHelper.CopyStream(vInputFileStream, vZipStream);
                                }
                            }
                        }
                    }

                    MessageBox.ShowInformation(string.Format(SelroLor.Resources.Localization.Resources.DieSicherungDerVorlagenWurdeErfolgreichErstellt),
                        SelroLor.Resources.Localization.Resources.SicherungDerVorlagenErfolgreichErstellt);

                    AppSettings.Save();
                    DialogResult = true;
                }
            }
            catch (Exception x)
            {
                // Export errors are both handled and shown in a message box.
                Common.HandleException(x);
                Common.ShowExceptionMessageBox(x);
            }
        }
    }
}
