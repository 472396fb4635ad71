using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.XtraReports.UI;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using SelroLor.Zugferd;
using Xunit;

namespace SelroLor.Tests
{
    /// <summary>
    /// Document output: the ZUGFeRD PDF, payments, dunning, final invoices, the discount
    /// chain and the DATEV file, through the logic under the windows (the windows are WPF).
    /// </summary>
    [Collection("AppData")]
    public class DocumentOutputTests
    {
        [Fact]
        public void ZugferdPdfCarriesTheInvoiceAndReadsBack()
        {
            AppSettings.PreiseSindBrutto = false;
            AppSettings.RappenRundung = false;
            AppSettings.MandantName = "Muster GmbH";
            var vDokument = TestHelpers.Invoice(
                new Position { Name = "Montage", Netto = 100m, Menge = 2, Ustprozent = 0.2m, Rabattprozent = 0.1m },
                new Position { Name = "Buch", Netto = 50m, Menge = 1, Ustprozent = 0.1m });
            vDokument.Name = "RE-2024-7";
            vDokument.Betreff = "Küche";
            vDokument.Datum = new DateTime(2024, 3, 7);
            vDokument.Leistungsdatum = new DateTime(2024, 3, 1);
            vDokument.Firma = "Kunde AG";
            vDokument.Uid = "ATU12345678";
            vDokument.AdrLand = "Österreich";
            var vFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");

            ZugferdHelper.WriteZugferdPdf(vDokument, vFile, new XtraReport { DisplayName = vDokument.Name });
            var vRead = ZugferdHelper.ReadZugferdFromPdf(vFile);
            File.Delete(vFile);

            Assert.Equal("RE-2024-7", vRead.Name);
            Assert.Equal("Küche", vRead.Betreff);
            Assert.Equal(new DateTime(2024, 3, 7), vRead.Datum);
            Assert.Equal(new DateTime(2024, 3, 1), vRead.Leistungsdatum);
            Assert.Equal("Kunde AG", vRead.Firma);
            Assert.Equal("ATU12345678", vRead.Uid);
            Assert.Equal("österreich", vRead.AdrLand);
            // 2 × 100 less 10 % at 20 %, 50 at 10 %
            Assert.Equal(new[] { 0.1m, 0.2m }, vRead.UStItemList.Select(pX => pX.Prozent));
            Assert.Equal(new[] { 50m, 180m }, vRead.UStItemList.Select(pX => pX.Netto));
            Assert.Equal(new[] { 5m, 36m }, vRead.UStItemList.Select(pX => pX.Betrag));
            var vPositionen = vRead.Position.OrderBy(pX => pX.Index).ToList();
            Assert.Equal(new[] { "Montage", "Buch" }, vPositionen.Select(pX => pX.Name));
            Assert.Equal(0.1m, vPositionen[0].Rabattprozent);
            Assert.Equal(2m, vPositionen[0].Menge);
            Assert.Equal(230m, vRead.Netto);
            Assert.Equal(41m, vRead.Ust);
            Assert.Equal(271m, vRead.Brutto);
            // what the receipt import shows of such a PDF
            Assert.Equal(271m, vRead.Betrag);
            Assert.Equal(41m, vRead.GesamtUst);
        }

        [Fact]
        public void ZugferdSumsOfAnInvoiceWhosePositionsSitOnlyInTheCache()
        {
            AppSettings.PreiseSindBrutto = false;
            AppSettings.RappenRundung = false;
            var vDokument = TestHelpers.Invoice(
                new Position { Name = "Montage", Netto = 100m, Menge = 2, Ustprozent = 0.2m },
                new Position { Name = "Buch", Netto = 50m, Menge = 1, Ustprozent = 0.1m });
            // as the document list holds it: read without its positions
            vDokument.Position.Clear();

            var vSummen = ZugferdHelper.MakeZugferdInvoice(vDokument).SpecifiedSupplyChainTradeTransaction
                .ApplicableSupplyChainTradeSettlement.SpecifiedTradeSettlementMonetarySummation;

            Assert.Equal(250m, vSummen.TaxBasisTotalAmount[0].Value);
            Assert.Equal(45m, vSummen.TaxTotalAmount[0].Value);
            Assert.Equal(295m, vSummen.GrandTotalAmount[0].Value);
            // nothing is allowed off or charged on the line total
            Assert.Equal((0m, 0m), (vSummen.AllowanceTotalAmount[0].Value, vSummen.ChargeTotalAmount[0].Value));
        }

        [Fact]
        public void CreditNotePaidOutWithItsOwnBookingType()
        {
            AppSettings.PreiseSindBrutto = false;
            AppSettings.RappenRundung = false;
            var vGutschrift = TestHelpers.Invoice(new Position { Netto = 50m, Menge = 1, Ustprozent = 0.2m });
            vGutschrift.Typ = (int)DokumentTyp.Gutschrift;
            vGutschrift.Calc();
            AppData.BuchungList.Load(new[] { TestHelpers.Booking(vGutschrift, BuchungTyp.ZahlungGutschrift, 60m, 1, new DateTime(2024, 5, 6)) });

            vGutschrift.CalcZahlungen();

            Assert.Equal((int)DokumentStatus.Bezahlt, vGutschrift.Status);
        }

        [Fact]
        public void DunningNoticeAddsFeeAndInterestToTheOpenAmount()
        {
            AppSettings.PreiseSindBrutto = false;
            AppSettings.RappenRundung = false;
            var vRechnung = TestHelpers.Invoice(new Position { Netto = 1000m, Menge = 1, Ustprozent = 0.2m });
            vRechnung.Nextmahnung = DateTime.Now.Date.AddDays(-30);
            vRechnung.Calc();
            vRechnung.CalcZahlungen();

            // what MahnungWindow shows (two places): interest on the open sum, 360 days a year
            var vZinsen = Math.Round(Helpers.CalculateZinsen(vRechnung.OffeneSumme, 0.06m, vRechnung.ZahlungsverzugTage).Value, 2);
            Assert.Equal(30, vRechnung.ZahlungsverzugTage);
            Assert.Equal(6m, vZinsen);

            // the notice: open amount, fee and interest as gross lines without VAT
            var vMahnung = TestHelpers.Invoice(
                new Position { Brutto = vRechnung.OffeneSumme, Ustprozent = 0, IstPreisBrutto = true },
                new Position { Brutto = 5m, Ustprozent = 0, IstPreisBrutto = true },
                new Position { Brutto = vZinsen, Ustprozent = 0, IstPreisBrutto = true });
            vMahnung.Calc();

            Assert.Equal(1211m, vMahnung.Brutto);
            Assert.Equal(0m, vMahnung.Ust);
        }

        [Fact]
        public void FinalInvoiceDeductsEachPartialInvoicePerVatRate()
        {
            AppSettings.PreiseSindBrutto = false;
            AppSettings.RappenRundung = false;
            var vTeilrechnung = TestHelpers.Invoice(
                new Position { Netto = 100m, Menge = 1, Ustprozent = 0.2m },
                new Position { Netto = 50m, Menge = 1, Ustprozent = 0.1m });
            vTeilrechnung.CalcUStItemList(false);
            var vAbzuege = vTeilrechnung.UStItemList.Select(pX => new Position
            {
                Brutto = -pX.Brutto, Netto = -pX.Netto, Ustprozent = pX.Prozent, IstPreisBrutto = AppSettings.PreiseSindBrutto
            }).ToArray();

            var vSchluss = TestHelpers.Invoice(new[] { new Position { Brutto = 1200m, Ustprozent = 0.2m, IstPreisBrutto = true } }.Concat(vAbzuege).ToArray());
            vSchluss.Calc();
            vSchluss.CalcUStItemList(false);

            Assert.Equal(new decimal?[] { -55m, -120m }, vAbzuege.Select(pX => pX.BruttoGesamt));
            Assert.Equal(1025m, vSchluss.Brutto);
            Assert.Equal(new[] { -50m, 900m }, vSchluss.UStItemList.Select(pX => pX.Netto));
            Assert.Equal(new[] { -5m, 180m }, vSchluss.UStItemList.Select(pX => pX.Betrag));
        }

        [Fact]
        public void DiscountChainAppliesEachSlotToTheRunningTotal()
        {
            AppSettings.PreiseSindBrutto = true;
            AppSettings.RappenRundung = false;
            var vDokument = TestHelpers.Invoice(new Position { Brutto = 240m, Menge = 1, Ustprozent = 0.2m, IstPreisBrutto = true });
            // -10 %, -12.00, -5 %, +6.00 (the fixed slots are gross)
            vDokument.ZuAbSchlagBetrag1 = -0.1m;
            vDokument.ZuAbSchlagBetrag2 = -12m;
            vDokument.ZuAbSchlagBetrag3 = -0.05m;
            vDokument.ZuAbSchlagBetrag4 = 6m;

            vDokument.Calc();

            // 240 - 24 = 216, - 12 = 204, - 10.20 = 193.80, + 6 = 199.80
            Assert.Equal(199.80m, vDokument.Brutto);
            Assert.Equal(33.30m, vDokument.Ust);
            Assert.Equal(166.50m, vDokument.Netto);
            Assert.Equal(-40.20m, vDokument.DokumentRabattBrutto);

            // the fixed slots removed again: 240 - 24 = 216, - 10.80 = 205.20, VAT 40 - 4 - 1.80
            vDokument.ZuAbSchlagBetrag2 = null;
            vDokument.ZuAbSchlagBetrag4 = null;
            vDokument.Calc();
            Assert.Equal(205.20m, vDokument.Brutto);
            Assert.Equal(34.20m, vDokument.Ust);
        }

        [Fact]
        public void PrintDataOfGrossPositionsNumbersThemAndLeavesAlternativesOutOfTheRateSums()
        {
            AppSettings.PreiseSindBrutto = true;
            AppSettings.RappenRundung = false;
            AppSettings.Ust1 = 0.2m;
            var vDokument = TestHelpers.Invoice(
                new Position { Subkategorie = "Küche", Brutto = 12m, Menge = 1, Ustprozent = 0.2m, IstPreisBrutto = true },
                new Position { Subkategorie = "Küche", Brutto = 60m, Menge = 1, Ustprozent = 0.2m, IstPreisBrutto = true, IstAlternativ = true });
            vDokument.Datum = new DateTime(2024, 6, 3);
            vDokument.CalcAll();

            var vDruck = vDokument.GenerateReportDokument(true);

            Assert.Equal(new[] { "1.1.1", "1.1.2" }, vDruck.ArtikelPositionen.Select(pX => pX.PositonIndex));
            Assert.Equal((10m, 2m), (vDruck.Summen.USt1Summe, vDruck.Summen.USt1Betrag));
        }

        [Fact]
        public void DatevFileHasAHeaderAndOneAnsiLinePerInvoice()
        {
            AppSettings.PreiseSindBrutto = false;
            AppSettings.RappenRundung = false;
            var vCulture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var vKunde = new Kunde { ID = Guid.NewGuid(), Nummer = 4711 };
            AppData.KundeList.Load(new[] { vKunde });
            var vDokument = TestHelpers.Invoice(new Position { Netto = 100m, Menge = 1, Ustprozent = 0.19m });
            vDokument.Nummer = 12;
            vDokument.Name = "RE-12";
            vDokument.Datum = new DateTime(2024, 6, 3);
            vDokument.Nachname = "Müller";
            vDokument.Betreff = "Wartung";
            vDokument.KundeID = vKunde.ID;
            vDokument.Calc();
            var vFile = Path.GetTempFileName();

            try
            {
                DatevRechnungsausgangsbuch.WriteToFile(vFile, new[] { vDokument }.ToList());
            }
            finally
            {
                CultureInfo.CurrentCulture = vCulture;
            }
            var vBytes = File.ReadAllBytes(vFile);
            File.Delete(vFile);
            var vLines = CodePagesEncodingProvider.Instance.GetEncoding(1252).GetString(vBytes).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            Assert.Equal(2, vLines.Length);
            Assert.Equal(27, vLines[0].Split(';').Length);
            Assert.StartsWith("EUR;119,00;12;03.06.2024;RE-12;Müller;", vLines[1]);
            Assert.EndsWith(";Wartung;;;;;4711", vLines[1]);
            // ü in one byte (ANSI), not two (UTF-8)
            Assert.Contains((byte)0xFC, vBytes);
        }
    }
}
