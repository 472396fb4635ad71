/*
 * Creates and restores backup zip archives with System.IO.Packaging. Backup flows from
 * MakeBackupDialog or the automatic MakeBackup overload into MakeBackup(string, ...). That method
 * first adds the database, either the SQL Compact file itself or a temporary .sdf filled from SQL
 * Server. It then adds report templates (.repx) and every file of the RegKassen folder. Each Add
 * method opens the package anew and replaces any part with the same URI, so repeated adds
 * overwrite rather than duplicate. Restore goes through ExtractZipFromBackup, which unpacks into
 * the application folder, restores from the extracted .sdf, updates the schema and reloads
 * AppData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig.DatabaseConverters;
using SelroLor.Resources.Localization;
using SelroLor.Windows;
using Cursors = System.Windows.Input.Cursors;

namespace SelroLor.Konfig
{
    public class ZipHelper
    {
        /// <summary>
        /// Upper bound for the copy buffer. Streams shorter than this get a buffer of exactly their
        /// own length.
        /// </summary>
        private const long BufferSizeK = 4096;
        /// <summary>
        /// Name of the temporary SQL Compact copy that is created in the backup folder during a SQL
        /// Server backup.
        /// </summary>
        internal const string SelrolorDatabaseSqlbackupSdfK = "SelroLorDatabase-SqlBackup.sdf";
        


        #region New

        /// <summary>
        /// FileMode.OpenOrCreate creates the archive if it is missing and otherwise adds to it. The
        /// part is named after the file name alone, at the archive root, so the source directory is
        /// not kept.
        /// </summary>
        public static void AddFileToZip(string pZipFilename, string pFileToAdd)
        {
            using (Package vPackage = Package.Open(pZipFilename, FileMode.OpenOrCreate))
            {
                Uri vUri = PackUriHelper.CreatePartUri(new Uri(@".\" + Path.GetFileName(pFileToAdd), UriKind.Relative));

                // Deleting an existing part first makes a second add of the same file a
                // replacement; creating it again without this would fail.
                if (vPackage.PartExists(vUri))
                {
                    vPackage.DeletePart(vUri);
                }

                // The content type is left empty, and the data is stored compressed.
                PackagePart vPackagePart = vPackage.CreatePart(vUri, "", CompressionOption.Normal);

                // FileShare.Read lets other readers keep the file open while it is copied.
                using (FileStream vFileStream = new FileStream(pFileToAdd, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (Stream vDestinationStream = vPackagePart.GetStream())
                    {
                        CopyStream(vFileStream, vDestinationStream);
                        vDestinationStream.Close();
                    }
                    vFileStream.Close();
                }
                vPackage.Close();
            }
        }

        /// <summary>
        /// Only top-level files whose extension ends in "repx" are taken; subfolders are not
        /// searched.
        /// </summary>
        public static void AddVorlagenToZip(string pZipFilename, DirectoryInfo pDirectoryInfo)
        {
            List<FileInfo> vFileInfosx = pDirectoryInfo.EnumerateFiles().Where(pX => pX.Extension.EndsWith("repx")).ToList();

            AddDirectoryToZip(pZipFilename, pDirectoryInfo, vFileInfosx);
        }

        /// <summary>
        /// The package is opened and closed once per file. Each file lands under a folder named
        /// after pDirectoryInfo.Name, which ExtractZip uses to rebuild the folder. An empty list
        /// leaves the archive untouched.
        /// </summary>
        private static void AddDirectoryToZip(string pZipFilename, DirectoryInfo pDirectoryInfo, List<FileInfo> pFileInfos)
        {
            foreach (var vFileInfo in pFileInfos)
            {
                using (Package vPackage = Package.Open(pZipFilename, FileMode.OpenOrCreate))
                {
                    Uri vUri = PackUriHelper.CreatePartUri(new Uri($@".\{pDirectoryInfo.Name}\{Path.GetFileName(vFileInfo.FullName)}", UriKind.Relative));

                    if (vPackage.PartExists(vUri))
                    {
                        vPackage.DeletePart(vUri);
                    }

                    PackagePart vPackagePart = vPackage.CreatePart(vUri, "", CompressionOption.Normal);

                    using (FileStream vFileStream = new FileStream(vFileInfo.FullName, FileMode.Open, FileAccess.Read))
                    {
                        using (Stream vDestinationStream = vPackagePart.GetStream())
                        {
                            CopyStream(vFileStream, vDestinationStream);
                            vDestinationStream.Close();
                        }
                        vFileStream.Close();
                    }
                    vPackage.Close();
                }
            }
        }



        /// <summary>
        /// Each key becomes a part path and each value is stored as UTF-8 text/plain. A key that
        /// already exists replaces the earlier part. ExtractZip(string) reads such archives back.
        /// </summary>
        public static void AddDictionaryToZip(string pZipFilename, Dictionary<string, string> pDictionary)
        {
            foreach (var vKeyValuePair in pDictionary)
            {
                using (Package vPackage = Package.Open(pZipFilename, FileMode.OpenOrCreate))
                {
                    Uri vUri = PackUriHelper.CreatePartUri(new Uri(vKeyValuePair.Key, UriKind.Relative));

                    if (vPackage.PartExists(vUri))
                    {
                        vPackage.DeletePart(vUri);
                    }

                    PackagePart vPackagePart = vPackage.CreatePart(vUri, "text/plain", CompressionOption.Normal);

                    using (MemoryStream vStringStream = new MemoryStream(Encoding.UTF8.GetBytes(vKeyValuePair.Value)))
                    {
                        using (Stream vDestinationStream = vPackagePart.GetStream())
                        {
                            CopyStream(vStringStream, vDestinationStream);
                            vDestinationStream.Close();
                        }
                        vStringStream.Close();
                    }
                    vPackage.Close();
                }
            }
        }

        /// <summary>
        /// This copies until Read returns 0. For an empty input, Length is 0, so the buffer has
        /// zero length, the first Read returns 0 and nothing is written. bytesWritten is never
        /// read.
        /// </summary>
        public static void CopyStream(FileStream pInputStream, Stream pOutputStream)
        {
            long bufferSize = pInputStream.Length < BufferSizeK ? pInputStream.Length : BufferSizeK;
            byte[] buffer = new byte[bufferSize];
            int bytesRead = 0;
            long bytesWritten = 0;
            while ((bytesRead = pInputStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                pOutputStream.Write(buffer, 0, bytesRead);
                bytesWritten += bufferSize;
            }
        }

        /// <summary>
        /// This is the same loop for any stream; the input must support Length.
        /// </summary>
        public static void CopyStream(Stream pInputStream, Stream pOutputStream)
        {
            long bufferSize = pInputStream.Length < BufferSizeK ? pInputStream.Length : BufferSizeK;
            byte[] buffer = new byte[bufferSize];
            int bytesRead = 0;
            long bytesWritten = 0;
            while ((bytesRead = pInputStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                pOutputStream.Write(buffer, 0, bytesRead);
                bytesWritten += bufferSize;
            }
        }

        /// <summary>
        /// Writes every part below pFolder and returns the path of the last extracted .sdf part, or
        /// "" when there is none. Existing files are overwritten.
        /// </summary>
        public static string ExtractZip(string pZipFilename, string pFolder)
        {
            string vReturnFilename = "";

            // The zip file is opened read-only; a missing zip file fails instead of being created.
            using (Package vZipPackage = Package.Open(pZipFilename, FileMode.Open, FileAccess.Read))
            {
                foreach (var vPart in vZipPackage.GetParts())
                {
                    using (var vStream = vPart.GetStream(FileMode.Open, FileAccess.Read))
                    {
                        // Unescaping turns encodings such as %20 back into characters before paths
                        // are built.
                        string vFilenameUnescaped = Uri.UnescapeDataString(vPart.Uri.OriginalString);
                        string vFilename = Path.GetFileName(vFilenameUnescaped);


                        if (vFilenameUnescaped.Contains(":"))
                        {
                            vFilenameUnescaped = vFilenameUnescaped.Replace(":", "");
                        }

                        // Removing the file name and then every "/" collapses the folder path.
                        // "/Vorlagen/a.repx" becomes "Vorlagen", so nested folders merge into one
                        // folder name.
                        string vDirectoryPath = vFilenameUnescaped.Replace(vFilename, "");

                        vDirectoryPath = vDirectoryPath.Replace("/", "");

                        string vPath = pFolder + "\\" + vDirectoryPath + "\\" + vFilename;

                        string vDirPath = Path.GetDirectoryName(vPath);

                        // This creates the target folder on the first file that needs it.
                        if (!Directory.Exists(vDirPath))
                        {
                            Directory.CreateDirectory(vDirPath);
                        }

                        if (vFilename.EndsWith(".sdf"))
                        {
                            vReturnFilename = vPath;
                        }

                        using (FileStream wFileStream = new FileStream(vPath, FileMode.Create, FileAccess.Write))
                        {
                            CopyStream(vStream, wFileStream);
                        }

                        // The database update runs right after the .sdf file has been fully
                        // written and closed, once for each such part.
                        if (vFilename.EndsWith(".sdf"))
                        {
                            // in database is old version, we need to update it
                            DbHelpers.UpdateDb(new DbDal("DbDal"), true);
                        }
                    }
                }
            }

            return vReturnFilename;
        }

        /// <summary>
        /// Reads every part as text into a dictionary keyed by file name alone. Two parts with the
        /// same name in different folders make Dictionary.Add throw. OpenOrCreate means a missing
        /// file is created as an empty package and an empty dictionary comes back.
        /// </summary>
        public static Dictionary<string, string> ExtractZip(string pZipFilename)
        {
            Dictionary<string, string> vDictionary = new Dictionary<string, string>();

            using (Package vZipPackage = Package.Open(pZipFilename, FileMode.OpenOrCreate))
            {
                foreach (var vPart in vZipPackage.GetParts())
                {
                    using (var vStreamReader = new StreamReader(vPart.GetStream(FileMode.Open, FileAccess.Read)))
                    {
                        string vFilename = Path.GetFileName(vPart.Uri.OriginalString);
                        string vContent = vStreamReader.ReadToEnd();
                        vDictionary.Add(vFilename, vContent);
                    }
                }
            }

            return vDictionary;
        }

        /// <summary>
        /// The archive is looked up in the Backup subfolder of the application folder and unpacked
        /// into the application folder itself. The steps run in order: restore from the returned
        /// .sdf path, update the schema, then reload AppData. ExtractZip has already run an update
        /// once per .sdf before the restore.
        /// </summary>
        public static async Task ExtractZipFromBackup(string pZipFilename)
        {
            string vCurrentPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            await DbHelpers.RestoreSelroLorDb(ZipHelper.ExtractZip(vCurrentPath + "\\Backup\\" + pZipFilename, vCurrentPath));

            // Update the database
            DbHelpers.UpdateDb(new DbDal("DbDal"), true);

            // and fill after
            AppData.Fill();
        }

        /// <summary>
        /// The flag is only ever set to true, and the settings are saved even when it was already
        /// set.
        /// </summary>
        private static void CheckStartedFirstTime()
        {
            if (!AppSettings.StartedFirstTime)
            {
                AppSettings.StartedFirstTime = true;
            }

            AppSettings.Save();
        }

        #endregion
        #region Backup

        /// <summary>
        /// Automatic backup named with the localized prefix and a timestamp of year, month, day,
        /// hour, minute and second, the parts after the year padded to two digits. The name is
        /// already a full path, so pIsFullName is passed as true.
        /// </summary>
        public static async Task MakeBackup(Window pCurrentMainWindow, bool pAddDb = true, bool pAddVorlagen = true)
        {
            string vCurrentPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            string vAutoBackupText = Resources.Localization.Resources.AutoBackup;

            await MakeBackup(Extensions.GetBackupPath(
                $"{vAutoBackupText} SelroLor {DateTime.Now.Year}-{DateTime.Now.Month:D2}-{DateTime.Now.Day:D2}-{DateTime.Now.Hour:D2}-{DateTime.Now.Minute:D2}-{DateTime.Now.Second:D2}.zip"),
                pCurrentMainWindow,
                true, 
                pAddDb, 
                pAddVorlagen);
        }

        public static async Task MakeBackup(string pFileName, Window pCurrentMainWindow, bool pIsFullName = true, bool pAddDb = true, bool pAddVorlagen = true)
        {
            try
            {
                // A bare name gets a to-the-second timestamp and is placed in the backup folder.
                if (!pIsFullName)
                {
                    string vCurrentPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    pFileName = Extensions.GetBackupPath(GetFileName(pFileName));
                }

                // With SQL Compact, the live database file is added directly, so an existing
                // archive of that name is extended.
                if (DbHelpers.RunSqlCompact && pAddDb)
                {
                    AddFileToZip(pFileName, DbHelpers.GetAbsoluteConnectionStringPath());
                }
                else if (!DbHelpers.RunSqlCompact && pAddDb)
                {
                    // With SQL Server, the data is first copied into a temporary SQL Compact file.
                    var vTempFilename = await CopySqlDbToNewTemporarySdf(DbHelpers.GetEntityConnectionStringConnectionString(), pCurrentMainWindow);

                    string vDestFileName = Extensions.GetBackupPath("SelroLorDatabase.sdf");

                    // Copying to SelroLorDatabase.sdf fixes the part name inside the archive,
                    // whatever the temporary file was called.
                    File.Copy(vTempFilename, vDestFileName, true);

                    try
                    {
                        // Only this branch deletes an existing archive first, so the backup starts
                        // empty. A failed delete is ignored and the archive is then extended.
                        File.Delete(pFileName);
                    }
                    catch { }

                    AddFileToZip(pFileName, vDestFileName);

                    // The temporary files are removed once the archive holds the database;
                    // failures here are ignored.
                    try
                    {
                        File.Delete(vTempFilename);
                        File.Delete(vDestFileName);
                    }
                    catch { }
                }

                Thread.Sleep(10);

                if (pAddVorlagen)
                {
                    DirectoryInfo vDirectoryInfo = new DirectoryInfo(Extensions.GetVorlagenPath(""));
                    AddVorlagenToZip(pFileName, vDirectoryInfo);
                }
                
                // The RegKassen folder is always added with all its top-level files, whatever
                // pAddDb and pAddVorlagen say.
                DirectoryInfo vKasseDirectoryInfo = new DirectoryInfo(Extensions.GetRegKassenPath(""));

                AddDirectoryToZip(pFileName, vKasseDirectoryInfo, vKasseDirectoryInfo.EnumerateFiles().ToList());
            }
            catch (Exception vEx)
            {
                Common.HandleException(vEx, true);

                // Any answer other than Yes rethrows, with the localized message naming the file.
                // Yes swallows the error and returns normally, leaving the archive possibly
                // incomplete.
                if (Common.ShowExceptionMessageBoxYesNo(vEx) != MessageBoxResult.Yes)
                {
                    throw new Exception(string.Format(Resources.Localization.Resources.FehlerBeimErstellenDesBackupFileName0, pFileName), vEx);
                }
            }
        }

        /// <summary>
        /// Prepares the deployed template .sdf to the current schema, copies it into the backup
        /// folder under SelrolorDatabaseSqlbackupSdfK and updates that copy too. It then copies the
        /// SQL Server data into the copy and returns the copy's path. Despite its name, the first
        /// parameter is the SQL Server connection string that serves as the copy source.
        /// </summary>
        private static async Task<string> CopySqlDbToNewTemporarySdf(string pGetAbsoluteConnectionStringPath, Window pCurrentMainWindow)
        {
            string vSdfFilePath = DbHelpers.GetAbsoluteDeployPath(@"Data Source=|DataDirectory|\Database\CyriVel2Database.sdf;Max Database Size=4000");

            // copy sdf init db to actual version
            DbHelpers.UpdateDb(new DbDal(DbHelpers.GetSqlCeConnectionString(vSdfFilePath), true), true);

            // Copy to backup directory
            string vNewSdfFilePath = Extensions.GetBackupPath(SelrolorDatabaseSqlbackupSdfK);
            File.Copy(vSdfFilePath, vNewSdfFilePath, true);

            string vCeConnectionString = DbHelpers.GetCeConnectionStringFromPath(vNewSdfFilePath);

            // copy sdf init db to actual version
            DbHelpers.UpdateDb(new DbDal(DbHelpers.GetSqlCeConnectionString(vNewSdfFilePath), true), true);

            var vCts = new System.Threading.CancellationTokenSource();
            LoadingWindow vLoadingWindow = new LoadingWindow { Owner = pCurrentMainWindow };

            // A wait cursor and a loading window owned by the main window are shown for the
            // duration of the copy.
            Mouse.OverrideCursor = Cursors.Wait;

            vLoadingWindow.Show();

            // The copy runs on the thread pool so the UI thread keeps the loading window
            // responsive. The token source is never cancelled here.
            await Task.Run(() => DatabaseConverterEF2SQLToEF2Ce.PerformCopySqlToCe(vCeConnectionString, pGetAbsoluteConnectionStringPath, vCts), vCts.Token);

            vLoadingWindow?.Close();
            Mouse.OverrideCursor = null;

            return vNewSdfFilePath;
        }

        public static string GetFileName(string pFileName)
        {
            // Appends "-year-month-day-hour-minute-second", using a 24-hour clock and two-digit
            // padding for all parts after the year. No extension is added.
            pFileName = $"{pFileName}-{DateTime.Now.Year}-{DateTime.Now.Month:D2}-{DateTime.Now.Day:D2}-{DateTime.Now.Hour:D2}-{DateTime.Now.Minute:D2}-{DateTime.Now.Second:D2}";

            return pFileName;
        }

        public static string GetFileNameDate(string pFileName)
        {
            // Same as GetFileName but with the date only, so several calls on one day yield the
            // same name.
            pFileName = $"{pFileName}-{DateTime.Now.Year}-{DateTime.Now.Month:D2}-{DateTime.Now.Day:D2}";

            return pFileName;
        }

        /// <summary>
        /// A single .repx is copied into the template folder, overwriting any file of the same
        /// name, and the method returns true. A zip is handed to ImportVorlagenForm with false as
        /// the second argument and its dialog result is returned. Cancelling returns false.
        /// </summary>
        public static bool? RestoreVorlagenDialog(Window pWindowOnwer)
        {
            OpenFileDialog vDlg = new OpenFileDialog
            {
                Title = Resources.Localization.Resources.BitteWählenSieDieSicherungDerVorlagen,
                Filter = "Zip |*.zip|Report|*.repx"
            };

            if (vDlg.ShowDialog() == true)
            {
                if (vDlg.FileName.EndsWith("repx"))
                {
                    // Default filepath of reports
                    string vDefaultFileName = Extensions.GetVorlagenPath("") + Path.GetFileName(vDlg.FileName);

                    // copy staff into easy2firma ordner
                    File.Copy(vDlg.FileName, vDefaultFileName, true);

                    return true;
                }

                Window vImportVorlagenForm = new Forms.ImportVorlagenForm(vDlg.FileName, false);

                vImportVorlagenForm.Owner = pWindowOnwer;
                return vImportVorlagenForm.ShowDialog();
            }

            return false;
        }
        
        public static bool? BackupVorlagenDialog(Window pWindowOnwer)
        {
            // This opens the same form on the template folder, passing true as the second argument
            // where the restore path passes false.
            Window vImportVorlagenForm = new Forms.ImportVorlagenForm(Extensions.GetVorlagenPath(""), true);

            vImportVorlagenForm.Owner = pWindowOnwer;

            return vImportVorlagenForm.ShowDialog();
        }

        /// <summary>
        /// Suggests a date-only file name, prefixed with the client short name when that setting is
        /// on, and starts in the configured backup folder only if that folder exists. Cancelling
        /// does nothing.
        /// </summary>
        public static async Task MakeBackupDialog(Window pCurrentMainWindow, bool pAddDb = true, bool pAddVorlagen = true)
        {
            string vFilename;

            string vSicherungText = Resources.Localization.Resources.Sicherung;

            if (AppSettings.UseMandantNameInSaveFileName)
            {
                vFilename = $"{AppSettings.MandantKuerzel} {vSicherungText} {DateTime.Now.Year}-{DateTime.Now.Month:D2}-{DateTime.Now.Day:D2}";
            }
            else
            {
                vFilename = $"{vSicherungText} SelroLor {DateTime.Now.Year}-{DateTime.Now.Month:D2}-{DateTime.Now.Day:D2}";
            }

            SaveFileDialog vSaveFileDialog = new SaveFileDialog()
            {
                Title = Resources.Localization.Resources.BitteWählenSieDenExportnamen,
                Filter = "Zip |*.zip",
                FileName = vFilename
            };

            if (!string.IsNullOrWhiteSpace(AppSettings.SicherungVerzeichnisPfad) &&
                Directory.Exists(AppSettings.SicherungVerzeichnisPfad))
            {
                vSaveFileDialog.InitialDirectory = AppSettings.SicherungVerzeichnisPfad;
            }

            if (vSaveFileDialog.ShowDialog() == true)
            {
                // The previous cursor is saved so that it can be restored after the backup, rather
                // than being reset to null.
                var vOldCursor = Mouse.OverrideCursor;

                Mouse.OverrideCursor = Cursors.Wait;

                await MakeBackup(vSaveFileDialog.FileName, pCurrentMainWindow, true, pAddDb, pAddVorlagen);

                Mouse.OverrideCursor = vOldCursor;
            }
        }

        #endregion
    }
}
