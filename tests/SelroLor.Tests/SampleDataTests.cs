using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using SelroLor.Konfig;
using SelroLor.Konfig.DatabaseConverters;
using Xunit;

namespace SelroLor.Tests
{
    /// <summary>
    /// The first-run setup's "Mit Beispieldaten": the shipped sample backup as the restore reads it.
    /// ExtractZip itself also updates the configured database, which needs SQL Server, so the
    /// package's database part is taken out here the way ExtractZip does it.
    /// </summary>
    public class SampleDataTests
    {
        [Fact]
        public void SampleBackupHoldsACurrentDatabaseWithTheSampleCompany()
        {
            // where ExtractZipFromBackup looks: Backup\ beside the program
            var vZip = Path.Combine(AppContext.BaseDirectory, "Backup", "Sicherung Mustermann.zip");
            var vSdf = Path.Combine(Directory.CreateTempSubdirectory("sample").FullName, "SelroLorDatabase.sdf");
            using (var vPackage = Package.Open(vZip, FileMode.Open, FileAccess.Read))
            using (var vPart = vPackage.GetPart(PackUriHelper.CreatePartUri(new Uri("SelroLorDatabase.sdf", UriKind.Relative))).GetStream(FileMode.Open, FileAccess.Read))
            using (var vFile = File.Create(vSdf))
            {
                ZipHelper.CopyStream(vPart, vFile);
            }

            Assert.True(DatabaseConverterCommon.DatabaseIsSelroLor(vSdf));
            using (var vConnection = new SqlCeConnection(DbHelpers.GetCeConnectionStringFromPath(vSdf)))
            {
                vConnection.Open();
                // every table the converter copies into SQL Server
                Assert.Subset(new HashSet<string>(DatabaseConverterEf1CeToEf2Ce.TablesInDb(vConnection)), new HashSet<string>(DatabaseConverterEF2SQLToEF2Ce.Tables));

                var vVersion = vConnection.CreateCommand();
                vVersion.CommandText = "SELECT Text FROM DokTexte WHERE DokumentTyp = 99 AND Name = 'UpdateDBVersion'";
                using (var vReader = vVersion.ExecuteReader())
                {
                    Assert.True(vReader.Read());
                    Assert.Equal("3.41.0", vReader.GetString(0));
                }

                // the rows as the converter hands them to SqlBulkCopy, typed as their columns
                var vKunden = new List<string>();
                var vQuery = vConnection.CreateCommand();
                vQuery.CommandText = "SELECT * FROM [Kunden] ORDER BY Nummer";
                using (var vReader = vQuery.ExecuteReader())
                {
                    while (vReader.Read())
                    {
                        Assert.IsType<Guid>(vReader["ID"]);
                        Assert.IsType<DateTime>(vReader["Registerdatum"]);
                        vKunden.Add((string)vReader["Nachname"]);
                    }
                }
                Assert.Equal(new[] { "Berger", "Schmidt", "Wagner" }, vKunden);
            }
        }
    }
}
