/*
 * Loads DevExpress report templates (.repx), opens them in the end-user designer, and fills in
 * names, export settings and parameters. ReadReport(DokumentTyp) picks a template path from
 * AppSettings and passes it to ReadReport(path, name). That method loads the file, retries after
 * stripping assembly lines, and falls back to a built-in RechnungReport. It also stores the path
 * in Tag, sanitizes the name and lets the report load its own data through CheckInterfaces. Both
 * LoadReportDesigner overloads show the report modally under a wait cursor and use Tag as the
 * designer's file name. Most errors are logged through HandleException and then swallowed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Input;
using SelroLor;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using SelroLor.Windows;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.UserDesigner;
using SelroLor.Resources.Localization;
using SelroLor.Reports.DataSources;

namespace SelroLor.Reports
{
    [Obfuscation(Exclude = true)]
    class ReportHelper
    {
        /// <summary>
        /// Same prefix that appears in the default search pattern of GetDokumentReports.
        /// </summary>
        public const string ReportPreFixK = "Report-";

        /// <summary>
        /// Opens the designer for the template that belongs to a document type. With no data source
        /// given, the report gets a new, empty ReportDokumentDataSource, so the field list still
        /// has a schema to show.
        /// </summary>
        public static void LoadReportDesigner(DokumentTyp pDokumentTyp, object pDataSouce = null)
        {
            // The previous cursor may be null or a cursor set by a caller. The finally block puts
            // back exactly that value, even when the designer throws.
            var _oldCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                using (var _designForm = new XRDesignForm())
                {
                    var _designMdiController = _designForm.DesignMdiController;
                    // The service is registered on the MDI controller before OpenReport, so it is
                    // already present when the report is opened in the designer.
                    _designMdiController.AddService(typeof(ReportTypeService), new ReportService());
                    var _report = ReadReport(pDokumentTyp);
                    // This replaces the display name that ReadReport derived from the file name
                    // with the enum name, for example "Rechnung2". Enum.GetName gives null for a
                    // value the enum does not define.
                    _report.DisplayName = Enum.GetName(typeof(DokumentTyp), pDokumentTyp);
                    if (pDataSouce != null)
                    {
                        _report.DataSource = pDataSouce;
                    }
                    else
                    {
                        _report.DataSource = new ReportDokumentDataSource();
                    }
                    _designMdiController.OpenReport(_report);

                    // ReadReport stores the template path in Tag. Using it as the panel's file
                    // name points the designer's save at that same template file.
                    if (_report.Tag != null)
                    {
                        _designForm.ActiveDesignPanel.FileName = _report.Tag.ToNullString();
                    }
                    // The field list dock panel is shown explicitly so the data source's fields
                    // are visible when the dialog opens.
                    _designForm.DesignDockManager[DesignDockPanelType.FieldList].Show();
                    // ShowDialog blocks until the designer closes. The using block then disposes
                    // the form.
                    _designForm.ShowDialog();
                }
            }
            catch (Exception _exp)
            {
                // The exception is logged and not rethrown, so the caller gets no signal that the
                // designer failed to open.
                _exp.HandleException();
            }
            finally
            {
                Mouse.OverrideCursor = _oldCursor;
            }
        }

        /// <summary>
        /// When pReport is given, it is opened as it is: pFilePath is not read and pDataSouce is
        /// not assigned. Otherwise the template is loaded from pFilePath and gets pDataSouce as its
        /// data source.
        /// </summary>
        public static void LoadReportDesigner(string pFilePath, string pDisplayName, object pDataSouce, XtraReport pReport = null)
        {
            var _oldCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                using (var _designForm = new XRDesignForm())
                {
                    var _designMdiController = _designForm.DesignMdiController;
                    _designMdiController.AddService(typeof(ReportTypeService), new ReportService());

                    XtraReport _report;
                    if (pReport == null)
                    {
                        _report = ReportHelper.ReadReport(pFilePath, pDisplayName);
                        // If assigning the data source fails, the error is logged and the report
                        // still opens in the designer without that data source.
                        try
                        {
                            ((XtraReportBase)_report).DataSource = pDataSouce;
                        }
                        catch (Exception _exp)
                        {
                            _exp.HandleException();
                        }
                    }
                    else
                    {
                        _report = pReport;
                    }
                    // Name gets pDisplayName unchanged here. SetReportName would instead strip
                    // every character that is not a letter or digit.
                    _report.Name = pDisplayName;
                    _report.DisplayName = pDisplayName;
                    _designMdiController.OpenReport(_report);
                    // Only a report that carries its path in Tag gets a file name in the designer.
                    if (_report.Tag != null)
                    {
                        _designForm.ActiveDesignPanel.FileName = _report.Tag.ToString();
                    }
                    _designForm.DesignDockManager[DesignDockPanelType.FieldList].Show();
                    _designForm.ShowDialog();
                }
            }
            catch (System.IO.FileNotFoundException _fNFex)
            {
                _fNFex.HandleException();
                _fNFex.ShowExceptionMessageBox();
            }
            catch (Exception _exp)
            {
                _exp.HandleException();
            }
            finally
            {
                Mouse.OverrideCursor = _oldCursor;
            }
        }

        /// <summary>
        /// Each case takes its template path from AppSettings. A path with a colon is used as it
        /// is; any other value is passed through GetVorlagenPath. For example, a drive-qualified
        /// path such as C:\x.repx stays unchanged, while a bare file name is resolved.
        /// </summary>
        public static XtraReport ReadReport(DokumentTyp pDokumentTyp)
        {
            var _dokumentTypName = pDokumentTyp.ToNullString();
            var _vorlageName = string.Empty;

            switch (pDokumentTyp)
            {
                case DokumentTyp.Angebot:
                    if (IstExtraReport(AppSettings.AngebotVorlagePfad))
                    {
                        _vorlageName = AppSettings.AngebotVorlagePfad;
                    }
                    else
                    {
                        _vorlageName = AppSettings.AngebotVorlagePfad.GetVorlagenPath();
                    }
                    break;
                case DokumentTyp.Rechnung:
                    if (IstExtraReport(AppSettings.RechnungVorlagePfad))
                    {
                        _vorlageName = AppSettings.RechnungVorlagePfad;
                    }
                    else
                    {
                        _vorlageName = AppSettings.RechnungVorlagePfad.GetVorlagenPath();
                    }
                    break;
                case DokumentTyp.Rechnung2:
                    if (IstExtraReport(AppSettings.Rechnung2VorlagePfad))
                    {
                        _vorlageName = AppSettings.Rechnung2VorlagePfad;
                    }
                    else
                    {
                        _vorlageName = AppSettings.Rechnung2VorlagePfad.GetVorlagenPath();
                    }
                    break;
                case DokumentTyp.Rechnung3:
                    if (IstExtraReport(AppSettings.Rechnung3VorlagePfad))
                    {
                        _vorlageName = AppSettings.Rechnung3VorlagePfad;
                    }
                    else
                    {
                        _vorlageName = AppSettings.Rechnung3VorlagePfad.GetVorlagenPath();
                    }
                    break;
                case DokumentTyp.Rechnung4:
                    if (IstExtraReport(AppSettings.Rechnung4VorlagePfad))
                    {
                        _vorlageName = AppSettings.Rechnung4VorlagePfad;
                    }
                    else
                    {
                        _vorlageName = AppSettings.Rechnung4VorlagePfad.GetVorlagenPath();
                    }
                    break;
                case DokumentTyp.Auftragsbestätigung:
                    if (IstExtraReport(AppSettings.AuftragVorlagePfad))
                    {
                        _vorlageName = AppSettings.AuftragVorlagePfad;
                    }
                    else
                    {
                        _vorlageName = AppSettings.AuftragVorlagePfad.GetVorlagenPath();
                    }
                    break;
                case DokumentTyp.Lieferschein:
                    if (IstExtraReport(AppSettings.LieferscheinVorlagePfad))
                    {
                        _vorlageName = AppSettings.LieferscheinVorlagePfad;
                    }
                    else
                    {
                        _vorlageName = AppSettings.LieferscheinVorlagePfad.GetVorlagenPath();
                    }
                    break;
                case DokumentTyp.Gutschrift:
                    if (IstExtraReport(AppSettings.GutschriftVorlagePfad))
                    {
                        _vorlageName = AppSettings.GutschriftVorlagePfad;
                    }
                    else
                    {
                        _vorlageName = AppSettings.GutschriftVorlagePfad.GetVorlagenPath();
                    }
                    break;
                case DokumentTyp.Bestellung:
                    if (IstExtraReport(AppSettings.BestellungVorlagePfad))
                    {
                        _vorlageName = AppSettings.BestellungVorlagePfad;
                    }
                    else
                    {
                        _vorlageName = AppSettings.BestellungVorlagePfad.GetVorlagenPath();
                    }
                    break;
                // All three reminder and dunning types share the one MahnungVorlagePfad template.
                case DokumentTyp.Zahlungserinnerung:
                case DokumentTyp.ErsteMahnung:
                case DokumentTyp.LetzteMahnung:
                    if (IstExtraReport(AppSettings.MahnungVorlagePfad))
                    {
                        _vorlageName = AppSettings.MahnungVorlagePfad;
                    }
                    else
                    {
                        _vorlageName = AppSettings.MahnungVorlagePfad.GetVorlagenPath();
                    }
                    break;
                case DokumentTyp.Brief:
                    if (IstExtraReport(AppSettings.BriefVorlagePfad))
                    {
                        _vorlageName = AppSettings.BriefVorlagePfad;
                    }
                    else
                    {
                        _vorlageName = AppSettings.BriefVorlagePfad.GetVorlagenPath();
                    }
                    break;
                case DokumentTyp.Wareneingang:
                    if (IstExtraReport(AppSettings.WareneingangVorlagePfad))
                    {
                        _vorlageName = AppSettings.WareneingangVorlagePfad;
                    }
                    else
                    {
                        _vorlageName = AppSettings.WareneingangVorlagePfad.GetVorlagenPath();
                    }
                    break;
                case DokumentTyp.OffenerAuftrag:
                    if (IstExtraReport(AppSettings.OffenerAuftragVorlagePfad))
                    {
                        _vorlageName = AppSettings.OffenerAuftragVorlagePfad;
                    }
                    else
                    {
                        _vorlageName = AppSettings.OffenerAuftragVorlagePfad.GetVorlagenPath();
                    }
                    break;
                case DokumentTyp.Registrierkasse:
                    if (IstExtraReport(AppSettings.RegistrierkasseVorlagePfad))
                    {
                        _vorlageName = AppSettings.RegistrierkasseVorlagePfad;
                    }
                    else
                    {
                        _vorlageName = AppSettings.RegistrierkasseVorlagePfad.GetVorlagenPath();
                    }
                    break;
                // Every other type, including a value the enum does not define, falls back to the
                // Rechnung template.
                default:
                    if (IstExtraReport(AppSettings.RechnungVorlagePfad))
                    {
                        _vorlageName = AppSettings.RechnungVorlagePfad;
                    }
                    else
                    {
                        _vorlageName = AppSettings.RechnungVorlagePfad.GetVorlagenPath();
                    }
                    break;
            }

            return ReportHelper.ReadReport(_vorlageName, _dokumentTypName);
        }

        /// <summary>
        /// Loading goes through up to three stages: a direct load, a retry after filtering the
        /// file, and finally a built-in RechnungReport. Once a report exists, it gets its Tag and
        /// name and then goes through CheckInterfaces.
        /// </summary>
        public static XtraReport ReadReport(string pFilePath, string pDisplayName)
        {
            try
            {
                XtraReport _report = null;
                try
                {
                    try
                    {
                        _report = XtraReport.FromFile(pFilePath, true);
                    }
                    catch (Exception)
                    {
                        // remove lines that contains AssemblyLocation or AssemblyFullName
                        var _lines = File.ReadAllLines(pFilePath);
                        // The match ignores case because both sides are lowered. Any line that
                        // contains either word anywhere is removed as a whole.
                        _lines = _lines.Where(line => !line.ToLower().Contains("AssemblyFullName".ToLower()) && !line.ToLower().Contains("AssemblyLocation".ToLower())).ToArray();
                        // The filtered lines overwrite the template file on disk. From here on,
                        // every load reads the stripped version.
                        File.WriteAllLines(pFilePath, _lines);
                        _report = XtraReport.FromFile(pFilePath, true);
                    }
                }
                catch (Exception _exp)
                {
                    _exp.HandleException(false);
                    _report = new CyriVel.Reports.RechnungReport();
                }

                // FromFile returned null without throwing. The user gets an error box and the
                // built-in report is used instead.
                if (_report == null)
                {
                    MessageBox.ShowError("Fehler", Resources.Localization.Resources.FehlerBeimLesenDerVorlage, "", false, System.Windows.MessageBoxOptions.None, false);
                    _report = new CyriVel.Reports.RechnungReport();
                }
                // The requested path is stored even for a fallback report, so the designer's file
                // name still points at that path.
                _report.Tag = pFilePath;
                var _fileName = Path.GetFileName(pFilePath);
                // Only a path with both a file name and an extension renames the report. Otherwise
                // the loaded or fallback report keeps its own Name.
                if (!string.IsNullOrWhiteSpace(_fileName) && pFilePath != null)
                {
                    var _extension = Path.GetExtension(pFilePath);
                    if (!string.IsNullOrWhiteSpace(_extension))
                    {
                        // Replace removes every occurrence of the extension text in the file name,
                        // not just the trailing one.
                        var _name = _fileName.Replace(_extension, "");
                        _report.Name = Extensions.MakePathName(_name);
                    }
                }

                // Removing ".repx" and passing through SetReportName sets DisplayName to the name
                // as it is. Name keeps only letters and digits; for example, Report-Rechnung
                // becomes ReportRechnung.
                SetReportName(_report, _report.Name.Replace(".repx", ""));
                // CheckInterfaces runs after naming, on every report that returns through this
                // path, fallbacks included.
                CheckInterfaces(_report);
                return _report;
            }
            catch (Exception _exp)
            {
                // Something failed after loading, for example while naming. The user sees the
                // error, and a fresh RechnungReport is returned without a Tag, without a name and
                // without CheckInterfaces.
                _exp.HandleException();
                _exp.ShowExceptionMessageBox();
                return new CyriVel.Reports.RechnungReport();
            }
        }

        /// <summary>
        /// A colon anywhere in the value counts, not just a drive prefix. Null returns false.
        /// </summary>
        private static bool IstExtraReport(string pVorlagePfad)
        {
            if (pVorlagePfad != null && pVorlagePfad.Contains(":"))  // wenn der Vorlagenpfad beinhaltet xx: = extra Vorlagen
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The two interfaces are checked on their own. A report that implements both runs
        /// LoadDataSource first and then the parameterless SetData. Any failure is logged and the
        /// report is still returned.
        /// </summary>
        private static void CheckInterfaces(XtraReport pReport)
        {
            try
            {
                if (pReport is IReport)
                    (pReport as IReport).LoadDataSource();

                if (pReport is IReportSetData)
                    (pReport as IReportSetData).SetData();
            }
            catch (Exception _exp)
            {
                _exp.HandleException();
            }
        }

        /// <summary>
        /// Does nothing when either argument is null. Otherwise it fills the PDF export subject,
        /// title and application from the document, names the report after the document, and passes
        /// the document to SetData.
        /// </summary>
        public static void SetReportData(Dokument pSelectedDok, XtraReport pReport)
        {
            try
            {
                if (pSelectedDok == null || pReport == null)
                    return;

                pReport.ExportOptions.Pdf.DocumentOptions.Subject = pSelectedDok.Betreff;
                pReport.ExportOptions.Pdf.DocumentOptions.Title = pSelectedDok.Name;
                pReport.ExportOptions.Pdf.DocumentOptions.Application = "SolmeRel CyriVel 2";

                // With this setting the print preview shows the export options dialog before each
                // export.
                pReport.ExportOptions.PrintPreview.ShowOptionsBeforeExport = true;
                SetReportName(pReport, pSelectedDok.Name);

                if (pReport is IReportSetData)
                    (pReport as IReportSetData).SetData(pSelectedDok);
            }
            catch (Exception _exp)
            {
                _exp.HandleException();
            }
        }

        /// <summary>
        /// DisplayName keeps the given text. Name keeps only ASCII letters and digits and must not
        /// start with a digit. Null or empty input becomes "report" in both.
        /// </summary>
        public static void SetReportName(XtraReport pReport, string pName)
        {
            try
            {
                if (string.IsNullOrEmpty(pName))
                {
                    pName = "report";
                }
                pReport.DisplayName = pName;
                pReport.Name = Regex.Replace(pName, "[^A-Za-z0-9]+", "");
                if (pReport.Name.Length > 0)
                {
                    if (char.IsDigit(pReport.Name[0]))
                    {
                        pReport.Name = "r" + pReport.Name;
                    }
                }
                else
                {
                    pReport.Name = "report";
                }
            }
            catch (Exception _exp)
            {
                _exp.HandleException();
            }
        }

        public static List<string> GetDokumentReports()
        {
            // The default pattern lists every .repx file in the template folder whose name starts
            // with "Report-".
            return GetDokumentReports("Report-*.repx");
        }

        /// <summary>
        /// Several wildcard patterns can be joined with ';'. Each one is searched in the folder
        /// that "".GetVorlagenPath() resolves, and the results are listed without ".repx".
        /// </summary>
        public static List<string> GetDokumentReports(string pSearchFilters)
        {
            var _directory = new DirectoryInfo("".GetVorlagenPath());
            var _fileinfos = new List<FileInfo>();
            // A file that matches more than one pattern is collected once per pattern.
            foreach (var _filter in pSearchFilters.ToNullString().Split(';'))
                foreach (var _fileinfo in _directory.EnumerateFiles(_filter))
                {
                    _fileinfos.Add(_fileinfo);
                }

            var _fileNames = new List<string>();
            foreach (var _fileinfo in _fileinfos)
            {
                var _fileName = _fileinfo.Name.Replace(".repx", "");
                if (!string.IsNullOrWhiteSpace(pSearchFilters))
                {
                    _fileName = _fileName.Replace(pSearchFilters, "");
                }
                _fileNames.Add(_fileName);
            }
            // Distinct removes those duplicates, and the names are returned sorted.
            return _fileNames.Distinct().OrderBy(pX => pX).ToList();
        }

        /// <summary>
        /// Only parameters that the report defines are set. A missing start date is stored as an
        /// empty string, while a missing end date is stored as null.
        /// </summary>
        public static void SetParameters(XtraReport pReport, DateTime? pDateVon, DateTime? pDateBis)
        {
            // triggered by ReportViewer when creating new Report
            if (pReport.Parameters["DatumVon"] != null)
            {
                pReport.Parameters["DatumVon"].Value = pDateVon;
                if (!pDateVon.HasValue)
                {
                    pReport.Parameters["DatumVon"].Value = string.Empty;
                }
            }
            if (pReport.Parameters["DatumBis"] != null)
            {
                pReport.Parameters["DatumBis"].Value = pDateBis;
                if (!pDateBis.HasValue)
                {
                    pReport.Parameters["DatumBis"].Value = null;
                }
            }
        }

        /// <summary>
        /// Copies Fusszeile, Kopfzeile and Absender from AppSettings into parameters of the same
        /// name, for each one that exists in the collection. Any failure is logged and not
        /// rethrown.
        /// </summary>
        internal static void SetParameters(DevExpress.XtraReports.Parameters.ParameterCollection pParameters)
        {
            try
            {
                if (pParameters["Fusszeile"] != null)
                {
                    pParameters["Fusszeile"].Value = AppSettings.Fusszeile;
                }
                if (pParameters["Kopfzeile"] != null)
                {
                    pParameters["Kopfzeile"].Value = AppSettings.Kopfzeile;
                }
                if (pParameters["Absender"] != null)
                {
                    pParameters["Absender"].Value = AppSettings.Absender;
                }
            }
            catch (Exception _exp)
            {
                _exp.HandleException();
            }
        }
    }
}
