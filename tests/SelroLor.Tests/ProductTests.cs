using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using Xunit;

namespace SelroLor.Tests
{
    /// <summary>
    /// The logic under the product screen: a new product (ProduktDal.Create) and a copy (Copy), the price it shows,
    /// the stock-threshold filter (Helpers.SearchInProdukt), the delete for good
    /// (ProduktDal.DeletePhysicalAsync) and the delete-all script.
    /// </summary>
    [Collection("AppData")]
    public class ProductTests
    {
        [Fact]
        public void CreateNumbersTheNewProductAndSetsTheDefaults()
        {
            AppSettings.Produktnummer = 7;
            AppSettings.Produkttext = "Artikel {0}";
            AppSettings.StandardUst = 0.2m;
            AppSettings.UsesLager = true;
            AppSettings.BestandDefault = 10m;
            AppSettings.MinimalbestandDefault = 2m;

            Produkt vProdukt;
            using (new TestHelpers.NoServer())
            {
                vProdukt = ProduktDal.Create();
            }

            Assert.Equal(7, vProdukt.Nummer);
            Assert.Equal(8, AppSettings.Produktnummer);
            Assert.Equal("Artikel 7", vProdukt.Name);
            Assert.NotEqual(Guid.Empty, vProdukt.ID);
            Assert.False(vProdukt.Gesperrt);
            Assert.Equal(0.2m, vProdukt.Ust);
            Assert.True(vProdukt.Lager);
            Assert.Equal(10m, vProdukt.Bestand);
            Assert.Equal(2m, vProdukt.Minimalbestand);
            Assert.Null(vProdukt.Maximalbestand);
        }

        [Fact]
        public void PriceIsGrossOrNetAsTheSettingsSay()
        {
            var vProdukt = new Produkt { Nettopreis = 10.99m, Ust = 0.2m };

            AppSettings.PreiseSindBrutto = true;
            Assert.Equal(13.19m, vProdukt.Preis);
            AppSettings.PreiseSindBrutto = false;
            Assert.Equal(10.99m, vProdukt.Preis);

            // no rate: gross is net
            Assert.Equal(10.99m, new Produkt { Nettopreis = 10.99m }.Bruttopreis);
        }

        [Fact]
        public void StockThresholdShowsStockedProductsAtOrBelowTheirMinimum()
        {
            bool Meldeschwelle(Produkt pX) => Helpers.SearchInProdukt("", pX, true, true);

            Assert.True(Meldeschwelle(new Produkt { Lager = true, Minimalbestand = 5, Bestand = 5 }));
            Assert.True(Meldeschwelle(new Produkt { Lager = true, Minimalbestand = 0 }));
            Assert.False(Meldeschwelle(new Produkt { Lager = true, Minimalbestand = 5, Bestand = 6 }));
            Assert.False(Meldeschwelle(new Produkt { Lager = true, Bestand = 0 }));
            Assert.False(Meldeschwelle(new Produkt { Lager = false, Minimalbestand = 5, Bestand = 1 }));
            Assert.False(Meldeschwelle(new Produkt { Lager = true, Minimalbestand = 5, Bestand = 1, Status = 200 }));
        }

        [Fact]
        public async Task DeleteForGoodLoadsThePositionsAndSuppliersItUnlinks()
        {
            using (var vServer = new TestHelpers.NoServer())
            {
                await ProduktDal.DeletePhysicalAsync(new[] { new Produkt { ID = Guid.NewGuid() } });

                // lazy loading is off: only what the query brings is unlinked before the DELETE
                var vSql = Assert.Single(vServer.Sql);
                Assert.Contains("[dbo].[Produkte]", vSql);
                Assert.Contains("[dbo].[Positionen]", vSql);
                Assert.Contains("[dbo].[ProduktKunde]", vSql);
            }
        }

        [Fact]
        public void CopyLinksTheOriginalsSuppliersWithoutWritingThemAgain()
        {
            var vLieferant = new Kunde { ID = Guid.NewGuid(), Firma = "Lieferant AG" };
            var vOriginal = new Produkt { ID = Guid.NewGuid(), Name = "Schraube" };
            vOriginal.Lieferanten.Add(vLieferant);

            using (var vServer = new TestHelpers.NoServer())
            {
                var vKopie = ProduktDal.Copy(vOriginal);

                Assert.Equal("Kopie von Schraube", vKopie.Name);
                Assert.Same(vLieferant, Assert.Single(vKopie.Lieferanten));
                Assert.Contains(vServer.Writes, pX => pX.Sql.StartsWith("INSERT [dbo].[ProduktKunde]"));
                Assert.DoesNotContain(vServer.Writes, pX => pX.Sql.StartsWith("INSERT [dbo].[Kunden]"));
            }
        }

        [Fact]
        public void DeleteAllScriptEmptiesTheProductsAndKeepsThePositions()
        {
            var vFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            try
            {
                using (var vConnection = new SqliteConnection("Data Source=" + vFile + ";Foreign Keys=True"))
                {
                    vConnection.Open();
                    Run(vConnection, "CREATE TABLE [Produkte] ([ID] TEXT PRIMARY KEY)");
                    Run(vConnection, "CREATE TABLE [Kunden] ([ID] TEXT PRIMARY KEY)");
                    Run(vConnection, "CREATE TABLE [ProduktKunde] ([Kunden_ID] TEXT REFERENCES [Kunden]([ID]), [Produkte_ID] TEXT REFERENCES [Produkte]([ID]))");
                    Run(vConnection, "CREATE TABLE [Positionen] ([ID] TEXT PRIMARY KEY, [ProduktID] TEXT REFERENCES [Produkte]([ID]))");
                    Run(vConnection, "INSERT INTO [Produkte] VALUES ('p1'), ('p2'); INSERT INTO [Kunden] VALUES ('k1')");
                    Run(vConnection, "INSERT INTO [ProduktKunde] VALUES ('k1', 'p1'); INSERT INTO [Positionen] VALUES ('pos1', 'p2'), ('pos2', NULL)");

                    // as ProduktDal.DeleteAllProdukts runs it: each line a command of its own
                    foreach (var vLine in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Database", "deleteProduktScript.sql")))
                    {
                        Run(vConnection, vLine);
                    }

                    Assert.Equal(0L, Count(vConnection, "SELECT COUNT(*) FROM [Produkte]"));
                    Assert.Equal(0L, Count(vConnection, "SELECT COUNT(*) FROM [ProduktKunde]"));
                    Assert.Equal(1L, Count(vConnection, "SELECT COUNT(*) FROM [Kunden]"));
                    Assert.Equal(2L, Count(vConnection, "SELECT COUNT(*) FROM [Positionen] WHERE [ProduktID] IS NULL"));
                }
            }
            finally
            {
                SqliteConnection.ClearAllPools();
                File.Delete(vFile);
            }
        }

        private static void Run(SqliteConnection pConnection, string pSql)
        {
            using (var vCommand = new SqliteCommand(pSql, pConnection))
            {
                vCommand.ExecuteNonQuery();
            }
        }

        private static long Count(SqliteConnection pConnection, string pSql)
        {
            using (var vCommand = new SqliteCommand(pSql, pConnection))
            {
                return (long)vCommand.ExecuteScalar();
            }
        }
    }
}
