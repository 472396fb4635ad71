using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Microsoft.Data.Sqlite;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using SelroLor.Konfig.DatabaseConverters;
using Xunit;

namespace SelroLor.Tests
{
    /// <summary>
    /// The settings screen's tools under the view: template and text-block zips, recognising and
    /// emptying a Compact database (the SQLite stand-in), the connection switch in the program's
    /// config, and a setting stored under its key.
    /// </summary>
    public class SettingsTests
    {
        private static string NewFolder() => Directory.CreateTempSubdirectory("i13").FullName;

        private static void Execute(string pFile, string pSql)
        {
            using (var vConnection = new SqliteConnection("Data Source=" + pFile))
            {
                vConnection.Open();
                var vCommand = vConnection.CreateCommand();
                vCommand.CommandText = pSql;
                vCommand.ExecuteNonQuery();
            }
        }

        [Fact]
        public void TemplatesZipIsBackedUpAndRestored()
        {
            var vFolder = NewFolder();
            var vVorlagen = Directory.CreateDirectory(Path.Combine(vFolder, "Vorlagen"));
            File.WriteAllText(Path.Combine(vVorlagen.FullName, "Rechnung.repx"), "<Report>Rechnung</Report>");
            File.WriteAllText(Path.Combine(vVorlagen.FullName, "Angebot.repx"), "<Report>Angebot</Report>");
            File.WriteAllText(Path.Combine(vVorlagen.FullName, "notiz.txt"), "kein Report");
            var vZip = Path.Combine(vFolder, "Sicherung.zip");

            ZipHelper.AddVorlagenToZip(vZip, vVorlagen);
            var vContent = ZipHelper.ExtractZip(vZip);
            Assert.Equal("<Report>Rechnung</Report>", Assert.Single(vContent, pX => pX.Key.EndsWith("Rechnung.repx")).Value);
            Assert.DoesNotContain("notiz.txt", vContent.Keys);

            var vRestore = Path.Combine(vFolder, "restore");
            Assert.Equal("", ZipHelper.ExtractZip(vZip, vRestore));

            // ExtractZip lays the parts out as <folder>\Vorlagen\<name> (Windows paths).
            Assert.Equal("<Report>Rechnung</Report>", File.ReadAllText(vRestore + "\\Vorlagen\\Rechnung.repx"));
            Assert.Equal("<Report>Angebot</Report>", File.ReadAllText(vRestore + "\\Vorlagen\\Angebot.repx"));
            Assert.False(File.Exists(vRestore + "\\Vorlagen\\notiz.txt"));
        }

        [Fact]
        public void TextBlocksAreExportedAndImportedAsZip()
        {
            var vZip = Path.Combine(NewFolder(), "Texte.zip");
            var vTexte = new Dictionary<string, string>
            {
                // the wizard's entry names: Dokument-TextTyp-Name, .rtf or .txt
                { "Rechnung-Kopftext-Mein Kopf-Text.rtf", @"{\rtf1 Sehr geehrte Damen und Herren}" },
                { "Mahnung-EMail-Grüße.txt", "Mit freundlichen Grüßen" }
            };

            ZipHelper.AddDictionaryToZip(vZip, vTexte);
            var vImported = ZipHelper.ExtractZip(vZip).ToDictionary(pX => HttpUtility.UrlDecode(pX.Key), pX => pX.Value);

            Assert.Equal(vTexte, vImported);
        }

        [Fact]
        public void CompactDatabaseIsRecognisedAsOldOrCurrentSchema()
        {
            var vFolder = NewFolder();
            var vOld = Path.Combine(vFolder, "FakturaPlusDatabase.sdf");
            var vCurrent = Path.Combine(vFolder, "CyriVel2Database.sdf");
            Execute(vOld, "CREATE TABLE Einstellungen2 (ID TEXT); CREATE TABLE Kunden (ID TEXT);");
            Execute(vCurrent, "CREATE TABLE Einstellungen (ID TEXT); CREATE TABLE Kunden (ID TEXT);");

            Assert.False(DatabaseConverterCommon.DatabaseIsSelroLor(vOld));
            Assert.True(DatabaseConverterCommon.DatabaseIsSelroLor(vCurrent));
        }

        [Fact]
        public void DeleteScriptEmptiesEveryTableChildrenFirst()
        {
            var vFile = Path.Combine(NewFolder(), "CyriVel2Database.sdf");
            // the model's tables and foreign keys (Database\ef2sqlcreate.sql), one linked row each
            Execute(vFile, @"
                CREATE TABLE Kunden (ID TEXT PRIMARY KEY);
                CREATE TABLE Produkte (ID TEXT PRIMARY KEY);
                CREATE TABLE Dokumente (ID TEXT PRIMARY KEY, KundeID TEXT REFERENCES Kunden(ID));
                CREATE TABLE Positionen (ID TEXT, DokumentID TEXT REFERENCES Dokumente(ID), ProduktID TEXT REFERENCES Produkte(ID));
                CREATE TABLE Buchungen (ID TEXT, Dokument_ID TEXT REFERENCES Dokumente(ID));
                CREATE TABLE Wiederholungen (ID TEXT, Dokument_ID TEXT REFERENCES Dokumente(ID));
                CREATE TABLE ProduktKunde (Kunden_ID TEXT REFERENCES Kunden(ID), Produkte_ID TEXT REFERENCES Produkte(ID));
                CREATE TABLE DokTexte (ID TEXT);
                CREATE TABLE Einstellungen (ID TEXT);
                INSERT INTO Kunden VALUES ('k'); INSERT INTO Produkte VALUES ('p'); INSERT INTO Dokumente VALUES ('d', 'k');
                INSERT INTO Positionen VALUES ('1', 'd', 'p'); INSERT INTO Buchungen VALUES ('1', 'd'); INSERT INTO Wiederholungen VALUES ('1', 'd');
                INSERT INTO ProduktKunde VALUES ('k', 'p'); INSERT INTO DokTexte VALUES ('1'); INSERT INTO Einstellungen VALUES ('1');");

            using (var vConnection = new SqlCeConnection(DbHelpers.GetCeConnectionStringFromPath(vFile)))
            {
                vConnection.Open();
                var vEnforce = vConnection.CreateCommand();
                vEnforce.CommandText = "PRAGMA foreign_keys = ON";
                vEnforce.ExecuteNonQuery();

                // a parent deleted before its children would fail the foreign key
                DatabaseConverterCommon.DeleteAllTableContentCE(vConnection);

                foreach (var vTable in DatabaseConverterEf1CeToEf2Ce.TablesInDb(vConnection).ToList())
                {
                    var vCount = vConnection.CreateCommand();
                    vCount.CommandText = "SELECT COUNT(*) FROM [" + vTable + "]";
                    using (var vReader = vCount.ExecuteReader())
                    {
                        vReader.Read();
                        Assert.Equal(0L, vReader.GetInt64(0));
                    }
                }
            }
        }

        [Fact]
        public void CreateScriptDropsTheExistingTablesChildrenFirstBeforeCreatingThem()
        {
            var vSql = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Database", "ef2sqlcreate.sql"));
            int Drop(string pTable) => vSql.IndexOf("DROP TABLE [dbo].[" + pTable + "]", StringComparison.Ordinal);
            var vFirstCreate = vSql.IndexOf("CREATE TABLE", StringComparison.Ordinal);

            foreach (Match vCreate in Regex.Matches(vSql, @"CREATE TABLE \[dbo\]\.\[(\w+)\]"))
            {
                Assert.InRange(Drop(vCreate.Groups[1].Value), 0, vFirstCreate);
            }
            // a parent dropped before a table that references it would fail the foreign key
            foreach (Match vKey in Regex.Matches(vSql, @"ALTER TABLE \[dbo\]\.\[(\w+)\] .*REFERENCES \[dbo\]\.\[(\w+)\]"))
            {
                Assert.True(Drop(vKey.Groups[1].Value) < Drop(vKey.Groups[2].Value), vKey.Value);
            }
        }

        [Fact]
        public void ConnectionStringSwitchIsWrittenAndReadBack()
        {
            var vConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath;
            var vKept = File.ReadAllText(vConfig);
            File.WriteAllText(vConfig, "<?xml version=\"1.0\"?><configuration><connectionStrings><add name=\"DbDal\" connectionString=\"" +
                                       "metadata=res://*/DAL.DbDal.csdl|res://*/DAL.DbDal.ssdl|res://*/DAL.DbDal.msl;provider=System.Data.SqlClient;" +
                                       "provider connection string=&quot;data source=(LocalDB)\\MSSQLLocalDB;initial catalog=SelroLor&quot;\" providerName=\"System.Data.EntityClient\" />" +
                                       "</connectionStrings></configuration>");
            try
            {
                ConfigurationManager.RefreshSection("connectionStrings");
                Assert.True(DbHelpers.RunSqlServer);

                DbHelpers.SetSqlCeConnectionString(@"C:\Daten\CyriVel2Database.sdf");
                Assert.True(DbHelpers.RunSqlCompact);
                Assert.Equal(@"C:\Daten\CyriVel2Database.sdf", DbHelpers.GetConnectionStringPath());
                Assert.Contains("provider=System.Data.SqlServerCe.4.0", File.ReadAllText(vConfig));

                DbHelpers.SetConnectionStringSql(@"C:\Daten\CyriVel2Database.mdf");
                Assert.True(DbHelpers.RunSqlLocalDb);
                Assert.Equal(@"C:\Daten\CyriVel2Database.mdf", DbHelpers.GetConnectionStringPath());

                DbHelpers.SetConnectionStringSql(DbHelpers.GetSqlServerConnectionString("sa", "geheim", "server01", "Firma"));
                ConfigurationManager.RefreshSection("connectionStrings");
                Assert.True(DbHelpers.RunSqlServer);
                Assert.Equal("server01", DbHelpers.GetConnectionStringPath());
                Assert.Contains("initial catalog=Firma", DbHelpers.GetEntityConnectionStringConnectionString());
            }
            finally
            {
                File.WriteAllText(vConfig, vKept);
                ConfigurationManager.RefreshSection("connectionStrings");
            }
        }

        [Fact]
        public void SettingIsStoredAndReadBackUnderItsKey()
        {
            AppSettings.MandantSteuernummer = "ATU12345678";
            AppSettings.Ust13 = 19.5m;
            AppSettings.Rechnung4nummer = 4711;

            Assert.Equal("ATU12345678", AppData.EinstellungList.Single(pX => pX.Name == nameof(AppSettings.MandantSteuernummer)).Value);
            Assert.Equal("19.5", AppData.EinstellungList.Single(pX => pX.Name == nameof(AppSettings.Ust13)).Value);
            Assert.Equal("ATU12345678", AppSettings.MandantSteuernummer);
            Assert.Equal(19.5m, AppSettings.Ust13);
            Assert.Equal(4711, AppSettings.Rechnung4nummer);

            // an emptied rate is kept as "null", not as a missing row that would give the default
            AppSettings.Ust13 = null;
            Assert.Equal("null", AppData.EinstellungList.Single(pX => pX.Name == nameof(AppSettings.Ust13)).Value);
            Assert.Null(AppSettings.Ust13);
        }
    }
}
