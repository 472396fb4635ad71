/*
 * Locates, configures, upgrades and restores the application's database, which is treated as SQL
 * Server Compact when the configured entity connection string contains ".sdf", as LocalDB when it
 * contains ".mdf", and as a full SQL Server otherwise. Nearly every method starts from the "DbDal"
 * entry of the application configuration: GetConnectionString reads it, the RunSql* properties
 * classify it, and the path helpers reduce it to a file or server name. The Set* methods rewrite
 * that entry both in memory and in the exe's config file, so later reads see the new target.
 * UpdateDb upgrades an older Compact file format and then runs a version-gated SQL script whose
 * version is tracked in a DokText row. RestoreDatabaseLogic chooses a restore route by the kind of
 * backup it is given and reloads AppData afterwards.
 */
namespace SelroLor.Konfig
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Data.Entity;
    using System.Data.Entity.Core.EntityClient;
    using System.Data.SqlClient;
    using System.Data.SqlServerCe;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using AppDataSettings;
    using DAL;
    using Konfig.DatabaseConverters;
    using Windows;

    using MessageBox = Windows.MessageBox;

    #endregion

    /// <summary>
    /// Helper-Class for Database-Transactions
    /// Sql-Server or Sql-Compact-Edition
    /// </summary>
    public class DbHelpers
    {
        /// <summary>
        /// Is Sql-Compact?
        /// </summary>
        public static bool RunSqlCompact => GetConnectionString().Contains(".sdf");

        /// <summary>
        /// Is Sql local DB?
        /// </summary>
        public static bool RunSqlLocalDb => GetConnectionString().Contains(".mdf");

        /// <summary>
        /// Is Sql Server?
        /// </summary>
        public static bool RunSqlServer
        {
            // Anything that is neither Compact nor LocalDB counts as a server. Both tests read the
            // configuration again on each access, so all three properties throw when the "DbDal"
            // entry is missing.
            get { return !RunSqlCompact && !RunSqlLocalDb; }
        }

        /// <summary>
        /// Perform an update for the database
        /// </summary>
        /// <param name="pDal"></param>
        /// <param name="pHandleExcpetion"></param>
        public static void UpdateDb(DbDal pDal, bool pHandleExcpetion = true)
        {
            // The update runs in two stages, first the Compact file format and then the versioned
            // script. This outer catch covers the script stage; when pHandleExcpetion is false,
            // its errors are dropped without any report.
            try
            {
                // Errors from the format upgrade are reported here and not thrown on, so the
                // script stage below still runs after a failed upgrade.
                try
                {
                    // Only the provider part of the entity string is used, because that is the
                    // form SqlCeEngine takes.
                    string vConnectionString = DbHelpers.GetEntityConnectionStringConnectionString();

                    if (string.IsNullOrWhiteSpace(vConnectionString))
                    {
                        throw new Exception(Resources.Localization.Resources.DerConnectionStringIstLeer);
                    }
                    else
                    {
                        // Only Compact files have a file format to upgrade; LocalDB and server
                        // targets go straight to the script stage.
                        if (DbHelpers.RunSqlCompact)
                        {
                            // Reads the format from the file header. If the file cannot be read,
                            // DetermineVersion ends the process.
                            Konfig.DbHelpers.SqlceVersion vVersion = Konfig.DbHelpers.DetermineVersion(GetAbsoluteConnectionStringPath());

                            //CE 4.0 schon das Upgrade?
                            if (vVersion != Konfig.DbHelpers.SqlceVersion.Sqlce40)
                            {
                                // Any result other than 4.0, including SqlceUnknown, triggers an
                                // upgrade in place, with the same string as source and
                                // destination.
                                using (SqlCeEngine en = new SqlCeEngine(vConnectionString))
                                {
                                    en.Upgrade(vConnectionString);
                                }
                            }
                        }
                    }
                }
                catch (IOException ioExp)
                {
                    Common.HandleException(ioExp);
                }
                catch (Exception e)
                {
                    Common.HandleException(new Exception("Fehler beim Upgrade der Datenbank: ", e), true);
                }

                //********** __UpdateDBVersion ab hier **********
                using (pDal)
                {
                    // The schema version is kept in a DokText row marked by DokumentTyp 99 and the
                    // name "UpdateDBVersion". If several such rows exist, only the first one the
                    // query returns is used.
                    DokText vDbUpdateTableEntry = pDal.DokTexte.Where(vX => vX.DokumentTyp == 99 && vX.Name == "UpdateDBVersion").FirstOrDefault();
                    
                    //falls noch nicht vorhanden
                    if (vDbUpdateTableEntry == null)
                    {
                        //Tabellen-Eintrag erstellen
                        vDbUpdateTableEntry = new DokText() { ID = Guid.NewGuid(), DokumentTyp = 99, Name = "UpdateDBVersion", Text = "3.27.0", LastDateChanged = DateTime.Now };
                        // A missing row is created at "3.27.0" and marked Added, so a database
                        // without the row is always treated as outdated below.
                        pDal.DokTexte.Add(vDbUpdateTableEntry);
                    }

                    // An empty version text is treated like the initial "3.27.0", so the Version
                    // constructor does not throw on it.
                    if (String.IsNullOrWhiteSpace(vDbUpdateTableEntry.Text))
                    {
                        vDbUpdateTableEntry.Text = "3.27.0";
                    }

                    // Text that is not a valid version string makes this constructor throw. That
                    // exception ends up in the outer catch, and the script does not run.
                    Version vDalVersion = new Version(vDbUpdateTableEntry.Text);
                    Version vDesiredVersion = new Version(3, 41, 0);
                    // Example: a stored "3.27.0" is below 3.41.0, so the script runs and the text
                    // becomes "3.41.0"; a stored "3.41.0" or higher skips the script. Raising the
                    // target here runs the same script file again for every database below the new
                    // target.
                    if (vDalVersion < vDesiredVersion)
                    {

                        //Update DB
                        PerformDbScript("Upgrade 3-25-0.sqlce", pDal);

                        vDbUpdateTableEntry.Text = vDesiredVersion.ToString();
                        // A row added during this call must stay Added so that SaveChanges inserts
                        // it. An existing row is marked Modified so that the new text is written.
                        if (pDal.Entry(vDbUpdateTableEntry).State != EntityState.Added) { pDal.Entry(vDbUpdateTableEntry).State = EntityState.Modified; }
                    }
                    // SaveChanges is called even when the version did not change. The using block
                    // disposes the caller's DbDal, so that context cannot be used after UpdateDb
                    // returns.
                    pDal.SaveChanges();
                }

            }
            catch (Exception ex)
            {
                if (pHandleExcpetion)
                {
                    Common.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// SqlCe-Versionen
        /// </summary>
        private enum SqlceVersion
        {
            SqlceUnknown = -1, // The database file is not a valid SQL Server Compact database file, or there was an error determining the version.
            Sqlce20 = 0, // SQL Server Compact 2.0 database file
            Sqlce30 = 1, // SQL Server Compact 3.0 database file
            Sqlce35 = 2, // SQL Server Compact 3.5 database file
            Sqlce40 = 3 // SQL Server Compact 4.0 database file
        }

        /// <summary>
        /// DetermineVersion
        /// </summary>
        /// <param name="pFilename"></param>
        /// <returns></returns>
        private static SqlceVersion DetermineVersion(string pFilename)
        {

            // Reads a 32-bit value at byte offset 0x10 of the file and looks it up in a fixed
            // table of known header values.
            try
            {

                // The keys are the raw header values, and each one maps to one enum member.
                var types = new Dictionary<int, SqlceVersion>
                        {
                            { 0x73616261, SqlceVersion.Sqlce20 },
                            { 0x002DD714, SqlceVersion.Sqlce30 },
                            { 0x00357B9D, SqlceVersion.Sqlce35 },
                            { 0x003D0900, SqlceVersion.Sqlce40 }
                        };
                int versionValue;

                // FileMode.Open fails when the file is missing. This FileStream overload opens for
                // read and write, so a file that can only be read also lands in the catch.
                using (FileStream fsSourceFile = new FileStream(pFilename, FileMode.Open))
                {
                    fsSourceFile.Seek(0x10, SeekOrigin.Begin);
                    using (BinaryReader br = new BinaryReader(fsSourceFile))
                    {
                        // BinaryReader reads the four bytes as a little-endian integer before the
                        // lookup.
                        versionValue = br.ReadInt32();
                    }
                }
                // A value outside the table yields SqlceUnknown, which UpdateDb treats as needing
                // an upgrade.
                if (types.ContainsKey(versionValue))
                {
                    return types[versionValue];
                }
                return SqlceVersion.SqlceUnknown;
            }
            catch (Exception e)
            {
                // Any read failure is logged with the file name and shown to the user, and then
                // the process ends with exit code 10.
                Common.WriteToLogfile("Datei: " + pFilename, e.Message);

                MessageBox.ShowError(
                    Resources.Localization.Resources.FehlerBeimZugriffAufDieDatenbank + "\n" + pFilename
                    + "\n\n" + Resources.Localization.Resources.StellenSieSicherDassCyriVelDieDatenbankLesenUndBeschreibenKann);

                // End of Application
                Environment.Exit(10);
            }

            // Environment.Exit does not return, so this line only gives every path a result.
            return SqlceVersion.SqlceUnknown;
        }

        /// <summary>
        /// Ausführen uc Non DB-Query after new Version / nur Ce (Keine Statistik)
        /// </summary>
        internal static void PerformDbScript(string pFileName, DbDal pDbDal)
        {
            // The script path is resolved by Extensions.GetDatabasePath. Each non-blank line runs
            // as a separate command, so every statement has to fit on a single line.
            StreamReader readFile = new StreamReader(Extensions.GetDatabasePath(pFileName));
            // Peek returns -1 at the end of the stream, which ends the loop.
            while (readFile.Peek() >= 0)
            {
                string line = readFile.ReadLine();

                // Falls nicht Ce, dann ersetzen ...
                if (pDbDal.Database.Connection.DataSource.Contains(".sdf") == false && line != null)
                {
                    // For targets whose data source lacks ".sdf", the Compact script is adapted by
                    // plain, case-sensitive text replacement. For example, "ALTER TABLE T ADD
                    // column C ntext" becomes "ALTER TABLE T ADD  C nvarchar(max)".
                    line = line.Replace("column", "");
                    line = line.Replace("ntext", "nvarchar(max)");
                }

                try
                {
                    if (string.IsNullOrWhiteSpace(line) == false)
                    {
                        pDbDal.Database.ExecuteSqlCommand(line);
                    }
                }
                catch (Exception vE)
                {
                    // A failing line is reported with its SQL text as the message, and the loop
                    // continues with the next line, so one bad statement does not stop the rest.
                    Common.HandleException(new Exception(line, vE));
                }
            }
        }

        #region Connection string stuff

        /// <summary>
        /// Returns the file or server of the current configuration. It parses the "DbDal" entity
        /// string and lets GetDataSourceFromConnString pick the key that matches the current
        /// provider kind.
        /// </summary>
        public static string GetConnectionStringPath()
        {
            return GetDataSourceFromConnString(new EntityConnectionStringBuilder(GetConnectionString()), RunSqlCompact);
        }

        /// <summary>
        /// Gets the datasource contained within the connection string
        /// </summary>
        /// <param name="pBuilder">The <see cref="EntityConnectionStringBuilder"/> which should be used.</param>
        /// <param name="pIsSqlCompact">Is the connection string for Sql-Compact?</param>
        /// <returns></returns>
        public static string GetDataSourceFromConnString(EntityConnectionStringBuilder pBuilder, bool pIsSqlCompact = true)
        {
            // Compact strings only carry Data Source. For SqlClient strings, AttachDBFilename wins
            // when it is set, otherwise Data Source is used. For example, "data
            // source=(LocalDB)\MSSQLLocalDB;attachdbfilename=C:\d.mdf" gives "C:\d.mdf", while
            // "data source=srv;initial catalog=x" gives "srv".
            if (pIsSqlCompact)
            {
                var cnSb = new SqlCeConnectionStringBuilder(pBuilder.ProviderConnectionString);
                return cnSb.DataSource;
            }
            else
            {
                var cnSb = new SqlConnectionStringBuilder(pBuilder.ProviderConnectionString);
                return string.IsNullOrWhiteSpace(cnSb.AttachDBFilename)
                    ? cnSb.DataSource
                    : cnSb.AttachDBFilename;
            }
        }

        /// <summary>
        /// holt absoluten Pfad
        /// </summary>
        /// <param name="pConnString"></param>
        /// <returns></returns>
        public static string GetAbsoluteConnectionStringPath(string pConnString = null)
        {
            // pConnString is used only when the configured path is null. The steps below turn the
            // raw value into a file path: for example, "|DataDirectory|\Database\a.sdf" becomes
            // "\Database\a.sdf", and then the executing assembly's folder is put in front of that
            // text.
            string vConnectionString = (GetConnectionStringPath() ?? pConnString ?? string.Empty).Replace("|DataDirectory|", "");

            // These steps strip leftovers of the Compact provider-string shape that
            // GetCeConnectionStringFromPath produces.
            if (vConnectionString.StartsWith("Data Source="))
            {
                vConnectionString = vConnectionString.Replace("Data Source=", "");
            }

            if (vConnectionString.Contains(@"Max Database Size=4000"))
            {
                vConnectionString = vConnectionString.Replace("Max Database Size=4000", "");
            }

            // Only one trailing semicolon is removed.
            if (vConnectionString.EndsWith(";"))
            {
                vConnectionString = vConnectionString.Remove(vConnectionString.Length - 1);
            }
            // A leading backslash marks a path relative to the executing assembly's folder. The
            // folder is prefixed by plain concatenation.
            if (vConnectionString.StartsWith("\\"))
            {
                vConnectionString = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + vConnectionString;
            }

            return vConnectionString;
        }

        /// <summary>
        /// holt absoluten Datenbank-Deploy-Pfad!
        /// </summary>
        /// <param name="pConnString"></param>
        /// <returns></returns>
        public static string GetAbsoluteDeployPath(string pConnString = null)
        {
            // Performs the same cleanup as GetAbsoluteConnectionStringPath, but only on the
            // argument; null or empty input yields an empty string. Example: "Data
            // Source=|DataDirectory|\db.sdf;Max Database Size=4000" becomes "\db.sdf;" after the
            // replacements, "\db.sdf" after the trim, and finally the assembly folder followed by
            // "\db.sdf".
            string vConnectionString = (pConnString ?? string.Empty).Replace("|DataDirectory|", "");

            if (vConnectionString.StartsWith("Data Source="))
            {
                vConnectionString = vConnectionString.Replace("Data Source=", "");
            }

            if (vConnectionString.Contains(@"Max Database Size=4000"))
            {
                vConnectionString = vConnectionString.Replace("Max Database Size=4000", "");
            }

            if (vConnectionString.EndsWith(";"))
            {
                vConnectionString = vConnectionString.Remove(vConnectionString.Length - 1);
            }
            if (vConnectionString.StartsWith("\\"))
            {
                vConnectionString = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + vConnectionString;
            }

            return vConnectionString;
        }

        /// <summary>
        /// Gibt den Absoluten-Pfad zur SqlServer-LocalDb-Datei zurück
        /// </summary>
        /// <param name="pConnString"></param>
        /// <returns></returns>
        public static string GetAbsoluteConnectionStringPathLocalDb(string pConnString)
        {
            // Takes a plain SqlClient string, not an entity string. The result follows the same
            // rule as GetDataSourceFromConnString: AttachDBFilename first, then Data Source.
            var cnSb = new SqlConnectionStringBuilder(pConnString);

            return string.IsNullOrWhiteSpace(cnSb.AttachDBFilename)
                    ? cnSb.DataSource
                    : cnSb.AttachDBFilename;
        }

        /// <summary>
        /// ... holt aktuellen ConnectionString
        /// </summary>
        /// <returns></returns>
        public static string GetConnectionString()
        {
            // sagt Data source=Db-Path
            var entityConnString = ConfigurationManager.ConnectionStrings["DbDal"];

            // Returns the full entity connection string, with metadata, provider and the quoted
            // provider string. A missing "DbDal" entry is an error, not a fallback to a default.
            if (entityConnString != null)
            {
                return entityConnString.ConnectionString;
            }
            else
            {
                throw new Exception("Kein ConnectionString für DalContainer in der .config vorhanden!");
            }
        }

        /// <summary>
        /// Verbindungs-String anpassen
        /// </summary>
        /// <param name="pConnString"></param>
        public static void SetConnectionString(string pConnString)
        {
            //!!! read the connection string from the programe.exe.config file !!!
            var entityConnString = ConfigurationManager.ConnectionStrings["DbDal"];

            // ConfigurationManager hands out a read-only element. Clearing the private "_readOnly"
            // field through reflection lets the in-memory value be replaced; if the field is not
            // found, the flag stays set and the assignment below is rejected.
            FieldInfo readOnly = typeof(ConfigurationElement).GetField(
                "_readOnly",
                BindingFlags.Instance | BindingFlags.NonPublic);
            if (readOnly != null) readOnly.SetValue(
              entityConnString,
              false);

            // The running process is updated first, and the lines below write the same value to
            // the exe's config file.
            entityConnString.ConnectionString = pConnString;

            Configuration objConfiguration;
            objConfiguration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            objConfiguration.ConnectionStrings.ConnectionStrings["DbDal"].ConnectionString =
                entityConnString.ConnectionString;

            // Saves the changed configuration; the true argument forces the write. RefreshSection
            // then drops the cached section, so the next GetConnectionString call reads the saved
            // value.
            objConfiguration.Save(ConfigurationSaveMode.Modified, true);
            ConfigurationManager.RefreshSection("connectionStrings");
        }

        /// <summary>
        /// Returns the provider part of the configured entity string, which is what SqlCeEngine and
        /// the converters are given.
        /// </summary>
        public static string GetEntityConnectionStringConnectionString()
        {
            // get the entity connection string
            EntityConnectionStringBuilder entBuilder = new EntityConnectionStringBuilder(GetConnectionString());

            // get the con string
            return entBuilder.ProviderConnectionString;
        }

        #endregion

        #region Small-Tools

        /// <summary>
        /// Diese Methode kopiert Verzeichnisse und Inhalte
        /// </summary>
        /// <param name="pSourceDirName"></param>
        /// <param name="pDestDirName"></param>
        /// <param name="pCopySubDirs"></param>
        /// <param name="pOverwrite"></param>
        internal static void DirectoryCopy(string pSourceDirName, string pDestDirName, bool pCopySubDirs, bool pOverwrite)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo vSourceDir = new DirectoryInfo(pSourceDirName);
            // Copies the files of this folder first, then recurses into each subfolder with the
            // same flags, creating destination folders as needed.
            DirectoryInfo[] vDirs = vSourceDir.GetDirectories();

            // Falls nicht vorhanden, dann Ende
            if (!vSourceDir.Exists)
            {
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + pSourceDirName);
            }

            // If the destination directory doesn't exist, create it. 
            if (!Directory.Exists(pDestDirName))
            {
                Directory.CreateDirectory(pDestDirName);
            }

            // Get the files in the directory and copy them to the new location. 
            FileInfo[] vFiles = vSourceDir.GetFiles();
            // CopyTo throws when the target exists and pOverwrite is false, which aborts the rest
            // of the copy.
            foreach (FileInfo file in vFiles)
            {
                // Name of new File und Ort ermitteln
                string tempPath = Path.Combine(pDestDirName, file.Name);
                // Datei kopieren und falls existent, überschreiben
                file.CopyTo(tempPath, pOverwrite);
            }

            // Gibt es ein Unterverzeichnis? die gleichen überprüfungen wie zuvor
            if (pCopySubDirs)
            {
                foreach (DirectoryInfo subdir in vDirs)
                {
                    string vTempPath = Path.Combine(pDestDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, vTempPath, pCopySubDirs, pOverwrite);
                }
            }
        }

        #endregion


        /// <summary>
        /// Datenquelle anhand Provider aus dem Verbindungsstring ermitteln
        /// </summary>
        /// <param name="pDbPath"></param>
        /// <param name="pIsCe"></param>
        /// <returns></returns>
        public static string GetConnectionStringDependOnSql(string pDbPath, bool pIsCe)
        {
            // pDbPath must be a full entity connection string, not a file path. pIsCe chooses
            // between the Compact rule and the SqlClient rule when the data source is extracted.
            return GetDataSourceFromConnString(new EntityConnectionStringBuilder(pDbPath), pIsCe);
        }

        /// <summary>
        /// Sql-Ce-Verbindungsstring aus Pfad erzeugen
        /// </summary>
        /// <param name="pCePath"></param>
        /// <returns></returns>
        public static string GetCeConnectionStringFromPath(string pCePath)
        {
            // Example: "C:\Db\a.sdf" gives "Data Source=C:\Db\a.sdf;Max Database Size=4000", which
            // GetAbsoluteDeployPath strips back to the path.
            string connString = "Data Source=" + pCePath + ";Max Database Size=4000";

            return connString;
        }


        /// <summary>
        /// Brings an older Compact backup into the current database, by conversion into the current
        /// Compact file or by merge into the current server database. The loading window is owned
        /// by pHostWindow and shares its CancellationTokenSource with the worker; the token given
        /// to Task.Run only stops a task that has not started yet.
        /// </summary>
        public static async Task RestoreCyriVel1Db(string pEf1SdfPath, Window pHostWindow)
        {
            CancellationTokenSource vCts = new CancellationTokenSource();
            Windows.ConverterLoadingWindow vLoadingWindow =
            new Windows.ConverterLoadingWindow()
            {
                Owner = pHostWindow,
                CancellationTokenSource = vCts
            };
            vLoadingWindow.Show();
            try
            {
                string vSdfConnectionString = GetCeConnectionStringFromPath(pEf1SdfPath);
                // The kind of the current target, not of the backup, decides between converter and
                // merger.
                if (RunSqlCompact)
                {
                    // Current Db is SQL CE
                    string vNewDbPath = GetAbsoluteConnectionStringPath();
                    string vNewConnectionString = GetCeConnectionStringFromPath(vNewDbPath);

                    // The conversion runs on a pool thread so the UI thread stays free for the
                    // loading window.
                    await Task.Run(() => DatabaseConverters.DatabaseConverterEf1CeToEf2Ce.DoConvert(
                      vSdfConnectionString,
                      vNewConnectionString,
                      vCts,
                      vLoadingWindow), vCts.Token);
                }
                else
                {
                    // Current DB is SQL Server
                    string vCurrentDbConnString = GetEntityConnectionStringConnectionString();


                    await Task.Run(() => DatabaseMergers.DatabaseMergerEF1CEToEF2SQL.DoMerge(
                        vSdfConnectionString,
                        vCurrentDbConnString,
                        vCts,
                        vLoadingWindow), vCts.Token);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown here and are not passed to the caller. The finally
                // block closes the window on every path.
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                vLoadingWindow?.Close();
            }
        }

        /// <summary>
        /// Restores a backup in the current format. For a Compact target, the backup file
        /// overwrites the configured database file, and UpdateDb then brings it to the current
        /// script version; File.Copy errors on this path reach the caller. For other targets, the
        /// Compact backup is converted into the current server database behind a loading window,
        /// and errors are shown rather than thrown.
        /// </summary>
        public static async Task RestoreSelroLorDb(string pSourceSdfPath)
        {
            if (RunSqlCompact)
            {
                string vTargetSdfPath = GetAbsoluteConnectionStringPath();
                File.Copy(pSourceSdfPath, vTargetSdfPath, true);
                // A new DbDal is created here because UpdateDb disposes the context it receives.
                DbHelpers.UpdateDb(new DbDal("DbDal"));
            }
            else
            {
                // Unlike in RestoreCyriVel1Db, this loading window gets no owner.
                CancellationTokenSource vCts = new CancellationTokenSource();
                var vLoadingWindow = new Windows.ConverterLoadingWindow()
                {
                    CancellationTokenSource = vCts,
                };
                vLoadingWindow.Show();
                try
                {

                    // Current DB is SQL Server
                    var vCurrentLocalDb = DbHelpers.GetEntityConnectionStringConnectionString();

                    await Task.Run(() => DatabaseConverterEF2CeToEF2SQL.DoConvert(
                        GetCeConnectionStringFromPath(pSourceSdfPath),
                        vCurrentLocalDb,
                        vCts,
                        vLoadingWindow), vCts.Token);
                }
                catch (Exception ex)
                {
                    Common.HandleException(ex, true);
                    Common.ShowExceptionMessageBox(ex);
                }
                finally
                {
                    vLoadingWindow?.Close();
                }
            }
        }


        /// <summary>
        /// Returns true only when no database file was found, after telling the user, and false
        /// once a restore has run; restore errors are handled inside and do not change the result.
        /// A source ending in lower-case ".zip" is extracted into pDestinationPath, and the
        /// returned file path is used; any other source is used as given.
        /// </summary>
        public static async Task<bool> RestoreDatabaseLogic(string pSourcePath, string pDestinationPath, Window pWindow)
        {
            string vServerPathToDb = pSourcePath;
            if (pSourcePath.EndsWith(".zip"))
            {
                vServerPathToDb = await Task.Run(() => ZipHelper.ExtractZip(pSourcePath, pDestinationPath));
            }
            if (string.IsNullOrWhiteSpace(vServerPathToDb))
            {
                MessageBox.ShowInformation(Resources.Localization.Resources.DatabaseNotFound);
                return true;
            }
            // DatabaseConverterCommon.DatabaseIsSelroLor picks the route: a backup in the current
            // format is restored directly, and anything else goes through the older-format
            // converter.
            if (DatabaseConverterCommon.DatabaseIsSelroLor(vServerPathToDb))
            {
                await RestoreSelroLorDb(vServerPathToDb);
            }
            else
            {
                await RestoreCyriVel1Db(vServerPathToDb, pWindow);
            }

            // Reloads AppData from the restored database on a pool thread, so cached data matches
            // the new contents.
            await Task.Run(() => AppData.Fill());
            return false;
        }


        /// <summary>
        /// Updates the "DbDal" entry the same way as SetConnectionString, with the value built by
        /// GetConnStringSql from pAth.
        /// </summary>
        public static void SetConnectionStringSql(string pAth)
        {

            var entityConnString = ConfigurationManager.ConnectionStrings["DbDal"];

            // File opening rights!
            FieldInfo readOnly = typeof(ConfigurationElement).GetField(
                "_readOnly",
                BindingFlags.Instance | BindingFlags.NonPublic);

            if (readOnly != null) readOnly.SetValue(
              entityConnString,
              false);

            var connection = GetConnStringSql(pAth);
            entityConnString.ConnectionString = connection;

            Configuration objConfiguration;

            objConfiguration = ConfigurationManager.OpenExeConfiguration(
                ConfigurationUserLevel.None);

            objConfiguration.ConnectionStrings.ConnectionStrings["DbDal"].ConnectionString =
                entityConnString.ConnectionString;

            objConfiguration.Save(ConfigurationSaveMode.Modified, true);
            ConfigurationManager.RefreshSection("connectionStrings");
        }

        /// <summary>
        /// Builds a SqlClient entity connection string with metadata files under .\DAL. A path
        /// containing ".mdf" in any case is attached to the LocalDB instance with Windows
        /// authentication; for example, "C:\d.mdf" yields "...attachdbfilename=C:\d.mdf;integrated
        /// security=True;...". Any other pAth is taken as a complete provider string and only gets
        /// MARS and the app name appended inside the quotes.
        /// </summary>
        public static string GetConnStringSql(string pAth)
        {
            const string partOne =
                "metadata=.\\DAL\\DbDal.csdl|.\\DAL\\DbDal.ssdl|.\\DAL\\DbDal.msl;provider=System.Data.SqlClient;provider connection string=\"data source=(LocalDB)\\MSSQLLocalDB;attachdbfilename=";
            const string partTwo =
                ";integrated security=True;MultipleActiveResultSets=True;App=EntityFramework\"";

            string partNew;
            if (pAth.ToLower().Contains(".mdf"))
            {
                partNew = $"{partOne}{pAth}{partTwo}";
            }
            else
            {
                const string partOneMy =
                    "metadata=.\\DAL\\DbDal.csdl|.\\DAL\\DbDal.ssdl|.\\DAL\\DbDal.msl;provider=System.Data.SqlClient;provider connection string=\"";
                const string partTwoMy =
                    ";MultipleActiveResultSets=True;App=EntityFramework\"";
                partNew = $"{partOneMy}{pAth}{partTwoMy}";
            }

            return $"{partNew}";
        }

        /// <summary>
        /// Updates the "DbDal" entry the same way, with a Compact 4.0 entity string built by
        /// GetSqlCeConnectionString.
        /// </summary>
        public static void SetSqlCeConnectionString(string pAth)
        {
            var entityConnString = ConfigurationManager.ConnectionStrings["DbDal"];
            var connection = GetSqlCeConnectionString(pAth);

            // File opening rights!
            FieldInfo readOnly = typeof(ConfigurationElement).GetField(
                "_readOnly",
                BindingFlags.Instance | BindingFlags.NonPublic);

            if (readOnly != null) readOnly.SetValue(
              entityConnString,
              false);

            entityConnString.ConnectionString = connection;

            Configuration objConfiguration;

            objConfiguration = ConfigurationManager.OpenExeConfiguration(
                ConfigurationUserLevel.None);

            objConfiguration.ConnectionStrings.ConnectionStrings["DbDal"].ConnectionString =
                entityConnString.ConnectionString;

            objConfiguration.Save(ConfigurationSaveMode.Modified, true);
            ConfigurationManager.RefreshSection("connectionStrings");
        }

        /// <summary>
        /// Starts from a fixed Compact 4.0 template whose metadata comes from embedded resources.
        /// Only Data Source is replaced, so other keys such as Max Database Size are kept, and the
        /// template's own Data Source value is always overwritten.
        /// </summary>
        public static string GetSqlCeConnectionString(string pAth)
        {
            EntityConnectionStringBuilder entBuilder =
                new EntityConnectionStringBuilder(
                @"metadata=res://*/DAL.DbDal.csdl|res://*/DAL.DbDal.ssdl|res://*/DAL.DbDal.msl;provider=System.Data.SqlServerCe.4.0;provider connection string=""Data Source =| DataDirectory |\Database\CyriVel2Database.sdf; Max Database Size = 4000""");

            var sqlCeSB = new SqlCeConnectionStringBuilder(entBuilder.ProviderConnectionString)
            {
                DataSource = pAth
            };

            // Both builders write the string out again, so the key spelling and quoting in the
            // result follow the builders rather than the template.
            entBuilder.ProviderConnectionString = sqlCeSB.ToString();

            return entBuilder.ToString();
        }

        /// <summary>
        /// Gibt den SQLServer-Connection-String zurück
        /// </summary>
        /// <param name="pDatenbankSqlServerUserId"></param>
        /// <param name="pDatenbankSqlServerPwd"></param>
        /// <param name="pDatenbankSqlServerAddress"></param>
        /// <param name="pDatenbankSqlServerDbName"></param>
        /// <returns></returns>
        public static string GetSqlServerConnectionString(string pDatenbankSqlServerUserId
            , string pDatenbankSqlServerPwd
            , string pDatenbankSqlServerAddress
            , string pDatenbankSqlServerDbName)
        {
            // The values are inserted as given, without quoting, into a SqlClient string with a
            // 30-second connection timeout.
            return @"user id=" + pDatenbankSqlServerUserId +
                ";password=" + pDatenbankSqlServerPwd +
                ";data source=" + pDatenbankSqlServerAddress +
                ";initial catalog=" + pDatenbankSqlServerDbName + "; connection timeout=30";
        }

        /// <summary>
        /// Prüft ob die SqlServer-ConnectionDaten vorhanden und fehlerfrei sind
        /// </summary>
        /// <param name="pDatenbankSqlServerAddress"></param>
        /// <param name="pDatenbankSqlServerDbName"></param>
        /// <param name="pDatenbankSqlServerPwd"></param>
        /// <param name="pDatenbankSqlServerUserId"></param>
        /// <returns></returns>
        public static bool CheckSqlServerConnectionData(string pDatenbankSqlServerAddress
            , string pDatenbankSqlServerDbName
            , string pDatenbankSqlServerPwd
            , string pDatenbankSqlServerUserId)
        {
            // Returns true when at least one field is blank, after warning the user, and false
            // when all four are filled; whether the server is reachable is not checked. The
            // parameter order differs from GetSqlServerConnectionString.
            if (string.IsNullOrWhiteSpace(pDatenbankSqlServerAddress)
                    || string.IsNullOrWhiteSpace(pDatenbankSqlServerDbName)
                        || string.IsNullOrWhiteSpace(pDatenbankSqlServerPwd)
                            || string.IsNullOrWhiteSpace(pDatenbankSqlServerUserId)
                )
            {
                MessageBox.ShowWarning(Resources.Localization.Resources.PleaseEnterYourSQLSERVERConnectionData);
                return true;
            }
            return false;
        }

    }
}
