using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.Serialization;
using CyriVel.ElRechnung;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.ElRechnung;
using SelroLor.Konfig;
using Xunit;

namespace SelroLor.Tests
{
    /// <summary>
    /// Expenses and e-invoices: the accounts tab's debit/credit lines, the revenue account a VAT
    /// line is classified to, the ebInterface XML the receipt import reads (its ZUGFeRD PDFs:
    /// DocumentOutputTests) and the submission to the e-invoice web service. The screen and its windows
    /// are WPF and are not run here.
    /// </summary>
    [Collection("AppData")]
    public class ExpenseTests
    {
        private const string EbInterfaceXml =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
            "<eb:Invoice xmlns:eb=\"http://www.ebinterface.at/schema/4p0/\" eb:GeneratingSystem=\"Test\" eb:DocumentType=\"Invoice\" eb:InvoiceCurrency=\"EUR\" eb:Language=\"ger\">" +
            "<eb:InvoiceNumber>RE-77</eb:InvoiceNumber><eb:InvoiceDate>2024-05-03</eb:InvoiceDate>" +
            "<eb:Biller><eb:VATIdentificationNumber>ATU12345678</eb:VATIdentificationNumber>" +
            "<eb:Address><eb:Name>Muster GmbH</eb:Name><eb:Street>Ring 1</eb:Street><eb:Town>Wien</eb:Town><eb:ZIP>1010</eb:ZIP>" +
            "<eb:Country eb:CountryCode=\"AT\">Österreich</eb:Country></eb:Address></eb:Biller>" +
            "<eb:InvoiceRecipient><eb:VATIdentificationNumber>ATU87654321</eb:VATIdentificationNumber>" +
            "<eb:Address><eb:Name>Kunde</eb:Name><eb:Town>Graz</eb:Town><eb:ZIP>8010</eb:ZIP><eb:Country>Österreich</eb:Country></eb:Address></eb:InvoiceRecipient>" +
            "<eb:Details><eb:ItemList><eb:ListLineItem><eb:PositionNumber>1</eb:PositionNumber><eb:Description>Papier</eb:Description>" +
            "<eb:Quantity eb:Unit=\"Stk.\">2</eb:Quantity><eb:UnitPrice>50</eb:UnitPrice><eb:TaxRate>20</eb:TaxRate><eb:LineItemAmount>100</eb:LineItemAmount></eb:ListLineItem>" +
            "<eb:ListLineItem><eb:Description>Buch</eb:Description><eb:Quantity eb:Unit=\"Stk.\">1</eb:Quantity><eb:UnitPrice>30</eb:UnitPrice><eb:TaxRate>10</eb:TaxRate><eb:LineItemAmount>30</eb:LineItemAmount></eb:ListLineItem>" +
            "</eb:ItemList></eb:Details>" +
            "<eb:Tax><eb:VAT><eb:Item><eb:TaxedAmount>100</eb:TaxedAmount><eb:TaxRate>20</eb:TaxRate><eb:Amount>20</eb:Amount></eb:Item>" +
            "<eb:Item><eb:TaxedAmount>30</eb:TaxedAmount><eb:TaxRate>10</eb:TaxRate><eb:Amount>3</eb:Amount></eb:Item></eb:VAT></eb:Tax>" +
            "<eb:TotalGrossAmount>153</eb:TotalGrossAmount>" +
            "<eb:PaymentMethod xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:type=\"eb:UniversalBankTransactionType\">" +
            "<eb:BeneficiaryAccount><eb:BIC>BKAUATWW</eb:BIC><eb:IBAN>AT611904300234573201</eb:IBAN></eb:BeneficiaryAccount></eb:PaymentMethod>" +
            "</eb:Invoice>";

        [Fact]
        public void AccountsTabBooksEachAmountInSollOnItsAccountAndInHabenOnTheCounterAccount()
        {
            var vBuchungen = new[]
            {
                new Buchung { Typ = (int)BuchungTyp.Ausgabe, Konto = "Büro (7600)", GKonto = "Bank (2800)", Netto = 100m, UstBetrag = 20m },
                new Buchung { Typ = (int)BuchungTyp.Einnahme, Konto = "Bank (2800)", GKonto = "Erlöse 20% (4000)", Netto = 50m, UstBetrag = 10m },
            };

            var vBrutto = SollHabenViewItem.FromBuchungen(vBuchungen, true).GroupBy(pX => pX.Konto)
                .ToDictionary(pX => pX.Key, pX => (Soll: pX.Sum(pY => pY.Soll ?? 0), Haben: pX.Sum(pY => pY.Haben ?? 0), Nummer: pX.First().KontoNummer));
            Assert.Equal((120m, 0m, "7600"), vBrutto["Büro (7600)"]);
            Assert.Equal((60m, 120m, "2800"), vBrutto["Bank (2800)"]);
            Assert.Equal((0m, 60m, "4000"), vBrutto["Erlöse 20% (4000)"]);

            // without VAT the net amounts; each line keeps its booking and counter account
            var vNetto = SollHabenViewItem.FromBuchungen(vBuchungen, false).ToList();
            Assert.Equal(new decimal?[] { 100m, null, 50m, null }, vNetto.Select(pX => pX.Soll));
            Assert.Equal(-100m, vNetto[1].Bewegung);
            Assert.Equal("Büro (7600)", vNetto[1].GegenKonto);
            Assert.Same(vBuchungen[0], vNetto[1].Buchung);
        }

        [Fact]
        public void RevenueAccountFollowsTheVatRateAndForZeroRateTheCustomersCountry()
        {
            AppSettings.MandantLand = "Österreich";
            AppSettings.KontenplanErtragskontoEu0Prozent = "Erlöse EU (4195)";
            AppSettings.KontenplanErtragskontoAusland0Prozent = "Erlöse Export (4150)";
            var vKonten = new List<string> { "Erlöse 0% (4100)", "Erlöse 10% (4010)", "Erlöse 20% (4000)", "Erlöse 13 % (4013)" };

            Assert.Equal("Erlöse 20% (4000)", Helpers.FindKontoByUst(0.2m, vKonten, "Österreich"));
            Assert.Equal("Erlöse 10% (4010)", Helpers.FindKontoByUst(0.1m, vKonten, null));
            Assert.Equal("Erlöse 13 % (4013)", Helpers.FindKontoByUst(0.13m, vKonten, "Österreich"));
            // "0%" is not read inside "10%" or "20%"
            Assert.Equal("Erlöse 0% (4100)", Helpers.FindKontoByUst(0m, vKonten, "Österreich"));
            Assert.Equal("Erlöse EU (4195)", Helpers.FindKontoByUst(0m, vKonten, "Italien"));
            Assert.Equal("Erlöse Export (4150)", Helpers.FindKontoByUst(0m, vKonten, "Schweiz"));
            Assert.Null(Helpers.FindKontoByUst(0.05m, vKonten, "Österreich"));
        }

        [Fact]
        public void EbInterfaceFileGivesTheReceiptAndOneVatGroupPerBooking()
        {
            var vInvoice = EbInterfaceV40Helper.MakeEbInterface_Invoice(EbInterfaceXml);

            Assert.Equal("RE-77", vInvoice.InvoiceNumber);
            Assert.Equal(new DateTime(2024, 5, 3), vInvoice.InvoiceDate);
            Assert.Equal(153m, vInvoice.TotalGrossAmount);
            Assert.Equal("Muster GmbH, 1010 Wien", vInvoice.Biller.Address.ToString());
            Assert.Equal(CountryCodeType.AT, vInvoice.Biller.Address.Country.CountryCode);
            var vGroups = vInvoice.Tax.VAT.Items.Cast<ItemType>().ToList();
            Assert.Equal(new[] { 100m, 30m }, vGroups.Select(pX => pX.TaxedAmount));
            Assert.Equal(new[] { 20m, 10m }, vGroups.Select(pX => pX.TaxRate.Value));
            Assert.Equal(new[] { 20m, 3m }, vGroups.Select(pX => pX.Amount));
            Assert.Equal("AT611904300234573201", ((UniversalBankTransactionType)vInvoice.PaymentMethod).BeneficiaryAccount[0].IBAN);

            // a file that is no ebInterface gives no invoice: the import books it as a plain row
            Assert.Null(EbInterfaceV40Helper.MakeEbInterface_Invoice("<Rechnung/>"));
        }

        [Fact]
        public void EbInterfaceXmlWrittenFromTheSchemaTypesReadsBackTheSame()
        {
            var vInvoice = EbInterfaceV40Helper.MakeEbInterface_Invoice(EbInterfaceXml);
            vInvoice.ReductionAndSurchargeDetails = new ReductionAndSurchargeDetailsType
            {
                Items = new[] { new ReductionAndSurchargeType { BaseAmount = 100m, Percentage = 5m, PercentageSpecified = true, TaxRate = new TaxRateType { TaxCode = "ATXXX", Value = 20m } } },
                ItemsElementName = new[] { ItemsChoiceType4.Reduction },
            };
            vInvoice.Delivery = new DeliveryType { Item = new DateTime(2024, 5, 2) };
            vInvoice.ManualProcessing = true;
            vInvoice.ManualProcessingSpecified = true;

            var vWriter = new StringWriter();
            new XmlSerializer(typeof(InvoiceType)).Serialize(vWriter, vInvoice);
            var vXml = vWriter.ToString();
            var vRead = EbInterfaceV40Helper.MakeEbInterface_Invoice(vXml);

            Assert.True(vRead.ManualProcessingSpecified && vRead.ManualProcessing);
            Assert.Equal(ItemsChoiceType4.Reduction, vRead.ReductionAndSurchargeDetails.ItemsElementName.Single());
            Assert.Equal(5m, vRead.ReductionAndSurchargeDetails.Items.Single().Percentage);
            Assert.Equal(new DateTime(2024, 5, 2), vRead.Delivery.Item);
            Assert.Equal(vInvoice.Details.ItemList[0].ListLineItem.Select(pX => pX.LineItemAmount), vRead.Details.ItemList[0].ListLineItem.Select(pX => pX.LineItemAmount));
            Assert.Equal("Stk.", vRead.Details.ItemList[0].ListLineItem[0].Quantity.Unit);
            Assert.Equal(vInvoice.TotalGrossAmount, vRead.TotalGrossAmount);
        }

        [Fact]
        public void DeletingForGoodNumbersTheNextExpenseAfterTheHighestIncludingTheRecycleBin()
        {
            var vGeloescht = new Buchung { ID = Guid.NewGuid(), Typ = (int)BuchungTyp.Ausgabe, Nummer = 3 };
            AppData.BuchungList.Load(new[] { vGeloescht });
            using (var vServer = new TestHelpers.NoServer())
            {
                // what stays: 1, 2 and 5, and 7 in the recycle bin (C1: the row marker of EF's projections)
                vServer.Rows["[dbo].[Buchungen]"] = new[] { 1, 2, 5, 7 }.Select(pX => (object)new
                    { ID = Guid.NewGuid(), Typ = (int?)BuchungTyp.Ausgabe, Nummer = (int?)pX, Status = pX == 7 ? 200 : 1, Datum = (DateTime?)DateTime.Today, C1 = 1 }).ToArray();

                BuchungDal.DeletePhysically(new[] { vGeloescht });
            }

            Assert.Equal(8, AppSettings.Ausgabennummer);
        }

        [Fact]
        public async Task SubmissionPostsTheInvoiceToTheEndpointOfTheSettingsAndReturnsTheAnswer()
        {
            var vPort = TestHelpers.FreePort();
            AppSettings.MandanERBWebserviceEndpoint = $"http://127.0.0.1:{vPort}/erb/";
            AppSettings.MandantERBUsername = "einbringer";
            AppSettings.MandantERBPassword = "geheim";
            AppSettings.MandantERBUseTestflag = true;
            using (var vListener = new HttpListener())
            {
                vListener.Prefixes.Add(AppSettings.MandanERBWebserviceEndpoint);
                vListener.Start();

                var vServer = TestHelpers.Serve(vListener, (200, "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><r><success>Rechnung 4711 übernommen</success></r></s:Body></s:Envelope>"));
                var vAnswer = await Task.Run(() => EbInterfaceV40Helper.UploadEbInterface(EbInterfaceXml));
                var vRequest = (await vServer)[0];

                Assert.Equal("Rechnung 4711 übernommen", vAnswer);
                Assert.Equal("uploadInvoice", vRequest.Headers["SOAPAction"]);
                var vSent = XDocument.Parse(vRequest.Body).Descendants().ToDictionary(pX => pX.Name.LocalName, pX => pX);
                Assert.Equal("einbringer", vSent["Username"].Value);
                Assert.Equal("geheim", vSent["Password"].Value);
                Assert.Equal("true", (string)vSent["settings"].Attribute("test"));
                Assert.Equal(EbInterfaceXml, Encoding.UTF8.GetString(Convert.FromBase64String(vSent["invoice"].Value)));

                // a refused login: the window tells wrong credentials by the 500 in the message
                vServer = TestHelpers.Serve(vListener, (500, ""));
                var vError = await Assert.ThrowsAsync<HttpRequestException>(() => Task.Run(() => EbInterfaceV40Helper.UploadEbInterface(EbInterfaceXml)));
                await vServer;
                Assert.Contains("500", vError.Message);
            }
        }
    }
}
