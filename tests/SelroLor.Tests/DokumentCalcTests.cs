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
    /// Document totals as the program computes them: Dokument.CalcAll over the cached positions
    /// and payments (AppData, the bookings as ZahlungWindow writes them), with the price mode and
    /// 5-cent rounding from AppSettings.
    /// </summary>
    [Collection("AppData")]
    public class DokumentCalcTests
    {
        [Fact]
        public void NetPricesTwoRatesDiscountAndRappenRundung()
        {
            AppSettings.PreiseSindBrutto = false;
            AppSettings.RappenRundung = true;
            var vDokument = TestHelpers.Invoice(
                new Position { Index = 1, Name = "A", Netto = 10m, Menge = 3, Ustprozent = 0.2m, Rabattprozent = 0.1m },
                new Position { Index = 2, Name = "B", Netto = 7.33m, Menge = 1, Ustprozent = 0.1m },
                new Position { Index = 3, Name = "gelöscht", Netto = 50m, Menge = 1, Ustprozent = 0.2m, Status = (int)PositionStatus.Deleted });
            // 10 % off the document
            vDokument.ZuAbSchlagBetrag1 = -0.1m;
            AppData.BuchungList.Load(new[] { TestHelpers.Booking(vDokument, BuchungTyp.Zahlung, 20m, 1) });

            vDokument.CalcAll();

            // article net 27 + 7.33 = 34.33, VAT 5.40 + 0.733 = 6.13; less 10 %: 3.43 net, 0.61 VAT
            Assert.Equal(34.33m, vDokument.ArtikelNetto);
            Assert.Equal(30.90m, vDokument.Netto);
            Assert.Equal(5.52m, vDokument.Ust);
            // 36.42 rounded to 5 cents
            Assert.Equal(36.40m, vDokument.Brutto);
            // the line discount of 3.00 and the document's 3.43
            Assert.Equal(-6.43m, vDokument.Rabatt);

            Assert.Equal(new[] { 0.1m, 0.2m }, vDokument.UStItemList.Select(pX => pX.Prozent));
            Assert.Equal(6.60m, vDokument.UStItemList[0].Netto);
            Assert.Equal(0.663m, vDokument.UStItemList[0].Betrag);
            Assert.Equal(24.30m, vDokument.UStItemList[1].Netto);
            Assert.Equal(4.86m, vDokument.UStItemList[1].Betrag);

            Assert.Equal(20m, vDokument.Offen);
            Assert.Equal(16.40m, vDokument.OffenerBetrag);
            Assert.Equal((int)DokumentStatus.Offen, vDokument.Status);
        }

        [Fact]
        public void GrossPricesKeepGrossAndPaidInFullSetsBezahlt()
        {
            AppSettings.PreiseSindBrutto = true;
            AppSettings.RappenRundung = false;
            var vDokument = TestHelpers.Invoice(
                new Position { Index = 1, Brutto = 11.90m, Menge = 2, Ustprozent = 0.19m, IstPreisBrutto = true },
                new Position { Index = 2, Brutto = 10.70m, Menge = 1, Ustprozent = 0.07m, IstPreisBrutto = true, Rabattprozent = 0.5m },
                new Position { Index = 3, Brutto = 99m, Menge = 1, Ustprozent = 0.19m, IstPreisBrutto = true, IstAlternativ = true });
            AppData.BuchungList.Load(new[]
            {
                TestHelpers.Booking(vDokument, BuchungTyp.Zahlung, 25m, 1, new DateTime(2024, 3, 5)),
                TestHelpers.Booking(vDokument, BuchungTyp.Skonto, 4.15m, 2, new DateTime(2024, 3, 6)),
                // a fee the bank kept is no payment of the invoice
                TestHelpers.Booking(vDokument, BuchungTyp.Gebühr, -5m, 3),
            });
            vDokument.Mahnstatus = (int)MahnStatus.ErsteMahnung;

            vDokument.CalcAll();

            // 23.80 + 5.35 gross; the alternative line is left out; VAT 3.80 + 0.35
            Assert.Equal(29.15m, vDokument.Brutto);
            Assert.Equal(4.15m, vDokument.Ust);
            Assert.Equal(25.00m, vDokument.Netto);
            Assert.Equal(0m, vDokument.OffenerBetrag);
            Assert.Equal((int)DokumentStatus.Bezahlt, vDokument.Status);
            Assert.Equal(new DateTime(2024, 3, 6), vDokument.Zahldatum);
            // paid: no more dunning
            Assert.Null(vDokument.Mahnstatus);
        }

        [Fact]
        public async Task AllRefreshAfterOnePositionChangedKeepsTheTotalOfAll()
        {
            var (vCached, _) = await InvoiceRefreshedAfterTheTwentyChangedTo25(null);

            Assert.Equal(65m, vCached.Netto);
        }

        [Fact]
        public async Task ProductRemovedAfterARefreshSavesTheTotalOfAll()
        {
            AppSettings.LagerRechnung = false;
            var (vCached, vChanged) = await InvoiceRefreshedAfterTheTwentyChangedTo25(Guid.NewGuid());

            using (var vServer = new TestHelpers.NoServer())
            {
                await PositionDal.RemoveProduktFromPosition(vChanged, vCached);
                Assert.Contains(vServer.Writes, pX => pX.Sql.Contains("[Dokumente]") && pX.Values.Contains(65m));
            }
            Assert.Equal(65m, vCached.Netto);
        }

        /// <summary>Net positions 10, 20, 30; the 20 saved as 25 and read back by the All refresh. Gives the cached document and position.</summary>
        private static async Task<(Dokument, Position)> InvoiceRefreshedAfterTheTwentyChangedTo25(Guid? pProduktID)
        {
            AppSettings.PreiseSindBrutto = false;
            AppSettings.RappenRundung = false;
            var vDokument = TestHelpers.Invoice(new Position { Netto = 10m, Menge = 1 }, new Position { Netto = 20m, Menge = 1 }, new Position { Netto = 30m, Menge = 1 });
            AppData.DokumentList.Load(new[] { vDokument });
            AppData.LastDateRefreshedDokument = DateTime.Now;
            var vChanged = vDokument.Position.Single(pX => pX.Netto == 20m);

            using (var vServer = new TestHelpers.NoServer())
            {
                // saved: the changed position and its document, read in the refresh's one context
                vServer.Rows["[dbo].[Positionen]"] = new object[] { new Position { ID = vChanged.ID, DokumentID = vDokument.ID, Index = 2, Netto = 25m, Menge = 1, ProduktID = pProduktID } };
                vServer.Rows["[dbo].[Dokumente]"] = new object[] { new Dokument { ID = vDokument.ID, Typ = vDokument.Typ, Status = vDokument.Status } };
                await AppData.RefreshAsync(AppData.CacheToRefresh.All);
            }
            return (AppData.DokumentList.Single(pX => pX.ID == vDokument.ID), AppData.PositionList[vDokument.ID].Single(pX => pX.ID == vChanged.ID));
        }
    }
}
