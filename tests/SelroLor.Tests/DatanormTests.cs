using System;
using System.IO;
using System.Linq;
using System.Text;
using SelroLor.Datanorm;
using SelroLor.Datanorm.Enum;
using SelroLor.Datanorm.Satz;
using Xunit;

namespace SelroLor.Tests
{
    /// <summary>
    /// Datanorm files as the import reads them: every DATANORM.* and *.WRG file of a folder,
    /// through DataNormParser.
    /// </summary>
    public class DatanormTests
    {
        [Fact]
        public void ParsesTheArticleAndGroupFilesOfAFolder()
        {
            var vFolder = Directory.CreateTempSubdirectory("datanorm").FullName;
            try
            {
                var vHeader = new DataNormHeader { Datum = new DateTime(2024, 3, 5), InformationsText1 = "Großhandel", Währung = "EUR" };
                var vArticle = new DataNormHauptSatz1
                {
                    Verarbeitung = DataNormVerarbeitung.Neuanlage, ArtikelNummer = "4711", Kurztextzeile1 = "Schraube Ø 4", Kurztextzeile2 = "verzinkt",
                    Preiskennzeichen = PreisKennzeichen.Netto, Preiseinheit = DataNormMengenEinheit.Per100, Mengeneinheit = "Stk", Preis = 12.34m,
                    Rabattgruppe = "R1", Hauptwarengruppe = "HW"
                };
                DataNormExporter.ExportDataNorm(Path.Combine(vFolder, "DATANORM.001"), vHeader, new[] { vArticle });
                // a line of an unknown record type and a main record with a bad processing mark are skipped
                File.AppendAllText(Path.Combine(vFolder, "DATANORM.001"), "\r\nX;unbekannt\r\nA;Q;1;0;kaputt", Encoding.GetEncoding(28591));
                File.WriteAllText(Path.Combine(vFolder, "LIEF.WRG"), "S;N;HW;;WG1;Schrauben\r\n");

                var vSätze = DataNormParser.ParseFiles(vFolder).ToList();

                var vParsedHeader = Assert.Single(vSätze.OfType<DataNormHeader>());
                Assert.Equal(new DateTime(2024, 3, 5), vParsedHeader.Datum);
                Assert.Equal("Großhandel", vParsedHeader.InformationsText1.Trim());
                Assert.Equal(4, vParsedHeader.Version);
                Assert.Equal("EUR", vParsedHeader.Währung);

                var vParsed = Assert.Single(vSätze.OfType<DataNormHauptSatz1>());
                Assert.Equal("4711", vParsed.ArtikelNummer);
                Assert.Equal("Schraube Ø 4", vParsed.Kurztextzeile1);
                Assert.Equal(DataNormVerarbeitung.Neuanlage, vParsed.Verarbeitung);
                Assert.Equal(PreisKennzeichen.Netto, vParsed.Preiskennzeichen);
                Assert.Equal(DataNormMengenEinheit.Per100, vParsed.Preiseinheit);
                Assert.Equal(12.34m, vParsed.Preis);
                Assert.Equal("HW", vParsed.Hauptwarengruppe);

                var vGruppe = Assert.Single(vSätze.OfType<DataNormWarengruppeSatz>());
                Assert.Equal("WG1", vGruppe.Warengruppe);
                Assert.Equal("Schrauben", vGruppe.Bezeichnung);
            }
            finally
            {
                Directory.Delete(vFolder, true);
            }
        }
    }
}
