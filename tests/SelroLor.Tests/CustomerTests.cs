using System;
using System.Linq;
using System.Threading.Tasks;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using Xunit;

namespace SelroLor.Tests
{
    /// <summary>
    /// The logic under the customer screen: a new customer (KundeDal.Create), the search and the
    /// recycle bin's filter (Helpers.SearchInKunde), the delete for good (KundeDal.DeletePhysicalAsync).
    /// </summary>
    [Collection("AppData")]
    public class CustomerTests
    {
        [Fact]
        public void CreateNumbersTheNewCustomerFromTheSettings()
        {
            AppSettings.Kundennummer = 41;
            AppSettings.Kundetext = "Kunde {0}";

            Kunde vKunde;
            using (var vDal = TestHelpers.ModelOnly())
            {
                vKunde = KundeDal.Create(vDal);
            }

            Assert.Equal(41, vKunde.Nummer);
            Assert.Equal(42, AppSettings.Kundennummer);
            Assert.Equal("Kunde 41", vKunde.Name);
            Assert.NotEqual(Guid.Empty, vKunde.ID);
            Assert.Equal("Firma", vKunde.Typ);
            Assert.Equal((int)DokumentStatus.Offen, vKunde.Status);
            Assert.False(vKunde.LiefIstAdr);
            Assert.Equal(DateTime.Today, vKunde.Registerdatum.Date);
        }

        [Fact]
        public void SearchFindsCustomersInAnyFieldAndLeavesDeletedOnesOut()
        {
            var vKunden = new[]
            {
                new Kunde { Nummer = 1, Firma = "Muster GmbH", AdrOrt = "Wien", Status = 1 },
                new Kunde { Nummer = 2, Nachname = "Huber", AdrOrt = "Graz" },
                new Kunde { Nummer = 3, Firma = "Wiener Bau", Status = 200 },
                new Kunde { Nummer = 4, Feld3 = "wien-nord", Status = 1 }
            };

            // case-insensitive, any field; highest number first when sorted descending
            Assert.Equal(new int?[] { 4, 1 }, Helpers.SearchInKunde("WIEN", vKunden, true).Select(pX => pX.Nummer));
            // a trailing blank asks for the whole field
            Assert.Equal(new int?[] { 1 }, Helpers.SearchInKunde("wien ", vKunden, false).Select(pX => pX.Nummer));
            Assert.Equal(new int?[] { 1, 2, 4 }, Helpers.SearchInKunde("", vKunden, false).Select(pX => pX.Nummer));
        }

        [Fact]
        public void DeletedCustomersShowOnlyInTheRecycleBinUntilRestored()
        {
            var vKunde = new Kunde { Firma = "Wiener Bau", Status = (int)DokumentStatus.Deleted };

            Assert.False("Wiener".SearchInKunde(vKunde));
            Assert.True("Wiener".SearchInKunde(vKunde, true));
            Assert.False("Linz".SearchInKunde(vKunde, true));

            // restored customers are open again (KundeDal.RestoreAsync sets status 1)
            vKunde.Status = 1;
            Assert.True("Wiener".SearchInKunde(vKunde));
            Assert.False("Wiener".SearchInKunde(vKunde, true));
        }

        [Fact]
        public async Task DeleteForGoodLoadsTheDocumentsAndProductsItUnlinks()
        {
            using (var vServer = new TestHelpers.NoServer())
            {
                await KundeDal.DeletePhysicalAsync(new[] { new Kunde { ID = Guid.NewGuid() } });

                // lazy loading is off: only what the query brings is unlinked before the DELETE
                var vSql = Assert.Single(vServer.Sql);
                Assert.Contains("[dbo].[Kunden]", vSql);
                Assert.Contains("[dbo].[Dokumente]", vSql);
                Assert.Contains("[dbo].[ProduktKunde]", vSql);
            }
        }

        [Fact]
        public void ACustomerSavedWhileTheCacheLoadsIsReadAgainByTheNextRefresh()
        {
            using (var vServer = new TestHelpers.NoServer())
            {
                vServer.Rows["[dbo].[Kunden]"] = new object[] { new KundeSavedWhileRead() };

                AppData.Fill();

                Assert.True(AppData.KundeList.Single().LastDateChanged > AppData.LastDateRefreshedKunde);
            }
        }

        /// <summary>A customer row whose change date is the moment the load reads it.</summary>
        private class KundeSavedWhileRead
        {
            public Guid ID { get; } = Guid.NewGuid();
            public DateTime Registerdatum { get; } = DateTime.Today;
            public DateTime? LastDateChanged => DateTime.Now;
        }
    }
}
