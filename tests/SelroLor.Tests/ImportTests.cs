using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure.Interception;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web;
using GemBox.Spreadsheet;
using MarketplaceWebServiceOrders.Model;
using NPOI.XSSF.UserModel;
using SelroLor.AmazonAPI;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Datanorm;
using SelroLor.Datanorm.Enum;
using SelroLor.Datanorm.Satz;
using SelroLor.Forms;
using SelroLor.Import;
using SelroLor.Import.Providers;
using SelroLor.Import.Restext;
using SelroLor.Konfig;
using SelroLor.Zugferd;
using Xunit;

namespace SelroLor.Tests
{
    /// <summary>
    /// Imports through the logic under the wizard and the import windows (they are WPF):
    /// the CSV and Excel reading, the field mapping, Datanorm files, a ZUGFeRD invoice.
    /// </summary>
    [Collection("AppData")]
    public class ImportTests
    {
        /// <summary>The mapping page's automatic mapping: each field to the column of its display name.</summary>
        private static List<ImportFieldsMappingItem> Mapping(Type pType, System.Resources.ResourceManager pResource, DataTable pData)
        {
            var vMapping = ImportHelper.GetProperties(pType, pResource);
            foreach (var vItem in vMapping)
            {
                vItem.Field = pData.Columns.Cast<DataColumn>().Select(pC => pC.ColumnName)
                                   .FirstOrDefault(pC => string.Equals(pC, vItem.DisplayName, StringComparison.InvariantCultureIgnoreCase));
            }
            return vMapping;
        }

        /// <summary>The mapped cells of a row set on the record, as the customer and product imports do.</summary>
        private static T Fill<T>(T pRecord, DataRow pRow, IEnumerable<ImportFieldsMappingItem> pMapping)
        {
            foreach (var vItem in pMapping.Where(pX => !string.IsNullOrEmpty(pX.Field) && pRow[pX.Field] != DBNull.Value))
            {
                pRecord.SetPropertyWert(vItem.Name, pRow[vItem.Field], false);
            }
            return pRecord;
        }

        /// <summary>The records a context holds, with their states, when it opens its connection to save them.</summary>
        private class SaveRecorder : DatabaseLogFormatter
        {
            internal readonly List<(object Entity, EntityState State)> Entries = new List<(object Entity, EntityState State)>();

            public SaveRecorder() : base(pX => { })
            {
            }

            public override void Opening(DbConnection pConnection, DbConnectionInterceptionContext pContext) =>
                Entries.AddRange(pContext.DbContexts.SelectMany(pX => pX.ChangeTracker.Entries()).Select(pX => (pX.Entity, pX.State)));
        }

        [Fact]
        public void RegisterPositionImportStoresANewReceiptWithItsPositions()
        {
            AppData.BuchungList.Load(new Buchung[0]);
            var vRecorder = new SaveRecorder();
            DbInterception.Add(vRecorder);
            try
            {
                // no server here: the save fails after the context has taken the records
                Assert.ThrowsAny<Exception>(() => PositionDal.CreatePositionsFromArray(new[] { "Brot;2;3", "Wein;1;12" }));
            }
            finally
            {
                DbInterception.Remove(vRecorder);
            }

            var vBon = Assert.Single(vRecorder.Entries, pX => pX.Entity is Dokument);
            Assert.Equal(EntityState.Added, vBon.State);
            Assert.Equal((int)DokumentTyp.Registrierkasse, ((Dokument)vBon.Entity).Typ);
            Assert.Equal(18m, ((Dokument)vBon.Entity).Brutto);
            var vPositionen = vRecorder.Entries.Where(pX => pX.Entity is Position).ToList();
            Assert.Equal(new[] { "Brot", "Wein" }, vPositionen.Select(pX => ((Position)pX.Entity).Name));
            Assert.All(vPositionen, pX => Assert.Equal(EntityState.Added, pX.State));
            Assert.All(vPositionen, pX => Assert.Equal(((Dokument)vBon.Entity).ID, ((Position)pX.Entity).DokumentID));
        }

        [Fact]
        public void RegisterPositionImportSavesTheRaisedReceiptNumber()
        {
            AppData.BuchungList.Load(new Buchung[0]);
            AppData.LastDateRefreshedEinstellung = DateTime.Now.AddMinutes(-1);
            AppSettings.RegistrierkasseNummer = 7;
            using (var vServer = new TestHelpers.NoServer())
            {
                PositionDal.CreatePositionsFromArray(new[] { "Brot;2;3" });

                Assert.Contains(vServer.Writes, pX => pX.Sql.StartsWith("INSERT [dbo].[Dokumente]") && pX.Values.Contains(7));
                // the settings' lookup finds no row: the raised number is inserted with the receipt
                Assert.Contains(vServer.Writes, pX => pX.Sql.StartsWith("INSERT [dbo].[Einstellungen]") && pX.Values.Contains("8"));
            }
        }

        [Fact]
        public void CsvRowsBecomeTheCustomersThatTheBulkCopyWrites()
        {
            AppSettings.Kundennummer = 100;
            AppSettings.Kundetext = "Kunde {0}";
            var vFile = Path.GetTempFileName();
            // in the ANSI code page, as Helpers.CsvExporter writes an export
            File.WriteAllText(vFile, "Nummer;Firma;Nachname;Kommentar;Unbekannt\r\n" +
                                     "17;\"Huber; Söhne \"\"Bau\"\" GmbH\";Huber;erste##r####n##zweite Zeile;x\r\n" +
                                     "\r\n" +
                                     ";Muster AG;\"Berg\r\nmann\"\r\n",
                              System.Text.CodePagesEncodingProvider.Instance.GetEncoding(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ANSICodePage));

            var vData = DelimitedTextReader.ReadFile(vFile, ";");
            File.Delete(vFile);
            var vMapping = Mapping(typeof(Kunde), KundenResource.ResourceManager, vData);
            var vKunden = vData.Rows.Cast<DataRow>().Select(pRow => Fill(KundeDal.CreateDefault(), pRow, vMapping)).ToList();
            var vTable = KundeDal.CreateDataTable(vKunden, vMapping);

            Assert.Equal(2, vTable.Rows.Count);
            // the number column is mapped, so the update of old customers is offered
            Assert.Equal("Nummer", vMapping.Single(pX => pX.Name == "Nummer").Field);
            Assert.Equal(17, vTable.Rows[0]["Nummer"]);
            Assert.Equal("Huber; Söhne \"Bau\" GmbH", vTable.Rows[0]["Firma"]);
            Assert.Equal("erste\r\nzweite Zeile", vTable.Rows[0]["Kommentar"]);
            // an empty number keeps the one the new customer got
            Assert.Equal(101, vTable.Rows[1]["Nummer"]);
            Assert.Equal("Berg\r\nmann", vTable.Rows[1]["Nachname"]);
            Assert.Equal(vKunden[1].ID, vTable.Rows[1]["ID"]);
        }

        [Fact]
        public void ExcelSheetIsReadAsTheWizardReadsItIntoProducts()
        {
            var vFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            var vBook = new XSSFWorkbook();
            vBook.CreateSheet("Leer");
            var vSheet = vBook.CreateSheet("Artikel");
            var vValues = new[] { new object[] { "Nummer", "Artikelnummer", "Name", "Nettopreis" }, new object[] { 5, "A-1", "Schraube", 0.25 }, new object[] { 6, "A-2", "Mutter" } };
            for (var vR = 0; vR < vValues.Length; vR++)
            {
                var vRow = vSheet.CreateRow(vR);
                for (var vC = 0; vC < vValues[vR].Length; vC++)
                {
                    if (vValues[vR][vC] is string vText) vRow.CreateCell(vC).SetCellValue(vText);
                    else vRow.CreateCell(vC).SetCellValue(Convert.ToDouble(vValues[vR][vC]));
                }
            }
            using (var vStream = File.Create(vFile))
            {
                vBook.Write(vStream);
            }

            // StartPage lists the sheets, PreviewDataPage reads the chosen one
            Assert.Equal(new[] { "Leer", "Artikel" }, ExcelFile.Load(vFile).Worksheets.Select(pX => pX.Name));
            var vExcelSheet = ExcelFile.Load(vFile).Worksheets.First(pX => pX.Name == "Artikel");
            var vData = new DataTable();
            foreach (var vCell in vExcelSheet.Rows[0].AllocatedCells)
            {
                vData.Columns.Add(vCell.Value.ToNullString());
            }
            vExcelSheet.ExtractToDataTable(vData, new ExtractToDataTableOptions(1, 0, vExcelSheet.Rows.Count));
            File.Delete(vFile);

            var vMapping = Mapping(typeof(Produkt), ProdukteResource.ResourceManager, vData);
            var vProdukte = vData.Rows.Cast<DataRow>().Select(pRow => Fill(new Produkt { Nettopreis = 9m }, pRow, vMapping)).ToList();

            Assert.Equal(new int?[] { 5, 6 }, vProdukte.Select(pX => pX.Nummer));
            Assert.Equal(new[] { "A-1", "A-2" }, vProdukte.Select(pX => pX.Artikelnummer));
            Assert.Equal("Schraube", vProdukte[0].Name);
            Assert.Equal(0.25m, vProdukte[0].Nettopreis);
            // an empty cell leaves the value as it was
            Assert.Equal(9m, vProdukte[1].Nettopreis);
        }

        [Fact]
        public void DatanormFilesGiveTheHeaderNewChangedAndDeletedArticlesWithTheirEanTextAndGroups()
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
                DataNormExporter.ExportDataNorm(Path.Combine(vFolder, "DATANORM.001"), vHeader,
                    new[] { vArticle, Article("4712", DataNormVerarbeitung.Änderung), Article("4713", DataNormVerarbeitung.Löschung) });
                // a line of an unknown record type and a main record with a bad processing mark are skipped
                File.AppendAllText(Path.Combine(vFolder, "DATANORM.001"),
                                   "\r\nB;N;4711;SCHRAUBE;;;;;;4006381333931;;WG1\r\nD;N;4711;1;2;;zweite Zeile\r\nD;N;4711;1;1;;erste Zeile\r\nX;unbekannt\r\nA;Q;1;0;kaputt",
                                   DataNormParser.encoding);
                File.WriteAllText(Path.Combine(vFolder, "LIEF.WRG"), "S;N;HW;;WG1;Schrauben\r\n");

                // as the Datanorm page reads the folder the start page gives it: every DATANORM.* and *.WRG file
                var vSätze = DataNormParser.ParseFiles(vFolder).ToList();

                var vParsedHeader = Assert.Single(vSätze.OfType<DataNormHeader>());
                Assert.Equal(new DateTime(2024, 3, 5), vParsedHeader.Datum);
                Assert.Equal("Großhandel", vParsedHeader.InformationsText1.Trim());
                Assert.Equal(4, vParsedHeader.Version);
                Assert.Equal("EUR", vParsedHeader.Währung);

                var vHaupt = vSätze.OfType<DataNormHauptSatz1>().ToList();
                Assert.Equal(3, vHaupt.Count);
                var vNeu = Assert.Single(vHaupt, pX => pX.Verarbeitung == DataNormVerarbeitung.Neuanlage);
                Assert.Equal("4711", vNeu.ArtikelNummer);
                Assert.Equal("Schraube Ø 4", vNeu.Kurztextzeile1);
                Assert.Equal(PreisKennzeichen.Netto, vNeu.Preiskennzeichen);
                Assert.Equal(DataNormMengenEinheit.Per100, vNeu.Preiseinheit);
                Assert.Equal(12.34m, vNeu.Preis);
                Assert.Equal("HW", vNeu.Hauptwarengruppe);
                Assert.Equal("4712", Assert.Single(vHaupt, pX => pX.Verarbeitung == DataNormVerarbeitung.Änderung).ArtikelNummer);
                Assert.Equal("4713", Assert.Single(vHaupt, pX => pX.Verarbeitung == DataNormVerarbeitung.Löschung).ArtikelNummer);
                var vSatz2 = Assert.Single(vSätze.OfType<DataNormHauptSatz2>());
                Assert.Equal(("4711", "4006381333931", "WG1"), (vSatz2.ArtikelNummer, vSatz2.EAN, vSatz2.Warengruppe));
                Assert.Equal(new[] { "erste Zeile", "zweite Zeile" },
                             vSätze.OfType<DataNormDimensionsSatz>().Where(pX => pX.ArtikelNummer == "4711").OrderBy(pX => pX.Zeilennummer).Select(pX => pX.Textzeile));

                var vGruppe = Assert.Single(vSätze.OfType<DataNormWarengruppeSatz>());
                Assert.Equal("WG1", vGruppe.Warengruppe);
                Assert.Equal("Schrauben", vGruppe.Bezeichnung);
            }
            finally
            {
                Directory.Delete(vFolder, true);
            }
        }

        private static DataNormHauptSatz1 Article(string pNummer, DataNormVerarbeitung pVerarbeitung) => new DataNormHauptSatz1
        {
            Verarbeitung = pVerarbeitung, ArtikelNummer = pNummer, Kurztextzeile1 = "Artikel " + pNummer, Preiskennzeichen = PreisKennzeichen.Netto,
            Preiseinheit = DataNormMengenEinheit.Per100, Mengeneinheit = "Stk", Preis = 1m, Hauptwarengruppe = "HW"
        };

        [Fact]
        public async Task ZugferdXmlIsReadIntoADocumentForTheCustomerWithItsVatId()
        {
            AppSettings.PreiseSindBrutto = false;
            AppSettings.RappenRundung = false;
            AppSettings.MandantName = "Muster GmbH";
            var vDokument = TestHelpers.Invoice(new Position { Name = "Montage", Netto = 100m, Menge = 2, Ustprozent = 0.2m });
            vDokument.Name = "RE-2024-9";
            vDokument.Datum = new DateTime(2024, 6, 3);
            vDokument.Firma = "Kunde AG";
            vDokument.Uid = "ATU99999999";
            var vFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

            ZugferdHelper.WriteZugferdXml(vDokument, vFile);
            var vRead = ZugferdHelper.ReadZugferdFromXml(vFile);
            File.Delete(vFile);
            var vKunde = new Kunde { ID = Guid.NewGuid(), Firma = "Kunde AG", Uid = "ATU99999999" };
            AppData.KundeList.Load(new[] { new Kunde { ID = Guid.NewGuid(), Firma = "Andere", Uid = "ATU11111111" }, vKunde });
            await ZugferdHelper.CheckCustomerAndAdd(vRead);

            Assert.Equal(vKunde.ID, vRead.KundeID);
            Assert.Equal("RE-2024-9", vRead.Name);
            Assert.Equal(new DateTime(2024, 6, 3), vRead.Datum);
            Assert.Equal("Montage", Assert.Single(vRead.Position).Name);
            Assert.Equal(200m, vRead.Netto);
            Assert.Equal(240m, vRead.Brutto);

            // without a VAT ID it is not given to a customer that has none either, but to a new one
            var vOhneUid = new Kunde { ID = Guid.NewGuid(), Firma = "Ohne" };
            AppData.KundeList.Load(new[] { vOhneUid });
            vRead.Uid = null;
            using (new TestHelpers.NoServer())
            {
                await ZugferdHelper.CheckCustomerAndAdd(vRead);
            }
            Assert.NotEqual(vOhneUid.ID, vRead.KundeID);
        }
    }

    /// <summary>
    /// The marketplace's orders and finances clients against a listener on this machine, which the service URL
    /// of the user settings points at; shares the user settings with their ini tests.
    /// </summary>
    [Collection("UserSettings ini")]
    public class MarketplaceImportTests
    {
        private const string Ns = "https://mws.amazonservices.com/Orders/2013-09-01";

        private static string Order(string pId, string pStatus, string pBuyer, string pTotal) =>
            $"<Order><AmazonOrderId>{pId}</AmazonOrderId><PurchaseDate>2024-03-01T10:00:00Z</PurchaseDate><OrderStatus>{pStatus}</OrderStatus>" +
            $"<BuyerName>{pBuyer}</BuyerName><OrderTotal><CurrencyCode>EUR</CurrencyCode><Amount>{pTotal}</Amount></OrderTotal>" +
            "<ShippingAddress><Name>Anna Berg</Name><City>Wien</City><CountryCode>AT</CountryCode></ShippingAddress></Order>";

        [Fact]
        public async Task OrdersAndTheirItemsAreReadPageByPageUntilTheServiceThrottles()
        {
            UserSettings.AmazonServiceUrl = $"http://127.0.0.1:{TestHelpers.FreePort()}";
            UserSettings.AmazonSellerID = "S-1";
            UserSettings.AmazonMarketplaceID = "M-1";
            UserSettings.AmazonAccessKey = "AK";
            UserSettings.AmazonSecretKey = "geheim";

            using (var vListener = new HttpListener())
            {
                vListener.Prefixes.Add(UserSettings.AmazonServiceUrl + "/");
                vListener.Start();
                var vServer = TestHelpers.Serve(vListener,
                    (200, $"<ListOrdersResponse xmlns=\"{Ns}\"><ListOrdersResult><NextToken>T1</NextToken><Orders>{Order("302-1", "Shipped", "Anna Berg", "29.90")}</Orders></ListOrdersResult></ListOrdersResponse>"),
                    (200, $"<ListOrdersByNextTokenResponse xmlns=\"{Ns}\"><ListOrdersByNextTokenResult><Orders>{Order("302-2", "Pending", "Karl Bauer", "5.00")}</Orders></ListOrdersByNextTokenResult></ListOrdersByNextTokenResponse>"),
                    (200, $"<ListOrderItemsResponse xmlns=\"{Ns}\"><ListOrderItemsResult><AmazonOrderId>302-1</AmazonOrderId><OrderItems><OrderItem><ASIN>B0001</ASIN><Title>Buch</Title>" +
                          "<QuantityOrdered>2</QuantityOrdered><ItemPrice><CurrencyCode>EUR</CurrencyCode><Amount>24.90</Amount></ItemPrice><ShippingPrice><Amount>5.00</Amount></ShippingPrice></OrderItem></OrderItems></ListOrderItemsResult></ListOrderItemsResponse>"),
                    (503, "<ErrorResponse><Error><Type>Sender</Type><Code>RequestThrottled</Code><Message>Request is throttled</Message></Error></ErrorResponse>"));

                var vThrottled = false;
                var vCounter = 0;
                var vOrders = await Task.Run(() => AmazonMarketplaceApi.GetOrders(new DateTime(2024, 2, 1), new DateTime(2024, 3, 2), null, ref vThrottled).ToList());
                var vItems = await Task.Run(() => AmazonMarketplaceApi.GetOrderItems("302-1", ref vThrottled, null, ref vCounter).ToList());
                Assert.False(vThrottled);
                var vThrottledItems = await Task.Run(() => AmazonMarketplaceApi.GetOrderItems("302-2", ref vThrottled, null, ref vCounter));
                var vSent = (await vServer).Select(pX => HttpUtility.ParseQueryString(pX.Body)).ToList();

                Assert.Equal(new[] { "302-1", "302-2" }, vOrders.Select(pX => pX.AmazonOrderId));
                Assert.Equal(new[] { "Shipped", "Pending" }, vOrders.Select(pX => pX.OrderStatus));
                Assert.Equal("29.90", vOrders[0].OrderTotal.Amount);
                Assert.Equal("Wien", vOrders[0].ShippingAddress.City);
                Assert.Equal(("ListOrders", "S-1", "M-1", "T1"), (vSent[0]["Action"], vSent[0]["SellerId"], vSent[0]["MarketplaceId.Id.1"], vSent[1]["NextToken"]));
                Assert.Equal("2024-02-01", DateTime.Parse(vSent[0]["CreatedAfter"]).ToString("yyyy-MM-dd"));
                Assert.NotNull(vSent[0]["Signature"]);

                var vItem = Assert.Single(vItems);
                Assert.Equal(("B0001", "Buch", 2m, "24.90", "5.00"), (vItem.ASIN, vItem.Title, vItem.QuantityOrdered, vItem.ItemPrice.Amount, vItem.ShippingPrice.Amount));
                Assert.Equal(("ListOrderItems", "302-1"), (vSent[2]["Action"], vSent[2]["AmazonOrderId"]));
                Assert.Equal(1, vCounter);
                // a throttled order gives no items, which ends the window's import loop
                Assert.Null(vThrottledItems);
                Assert.True(vThrottled);
                // the invoice keeps the order as XML
                Assert.Contains("302-1", Common.Serialize(new OrderAndTransaction { Order = vOrders[0] }));
            }
        }

        [Fact]
        public async Task FeesAreReadFromEveryPageOfTheFinancialEvents()
        {
            UserSettings.AmazonServiceUrl = $"http://127.0.0.1:{TestHelpers.FreePort()}";
            string Page(string pOperation, string pToken, string pOrderId) =>
                $"<{pOperation}Response><{pOperation}Result>{(pToken == null ? "" : $"<NextToken>{pToken}</NextToken>")}<FinancialEvents><ShipmentEventList>" +
                $"<ShipmentEvent><AmazonOrderId>{pOrderId}</AmazonOrderId></ShipmentEvent></ShipmentEventList></FinancialEvents></{pOperation}Result></{pOperation}Response>";

            using (var vListener = new HttpListener())
            {
                vListener.Prefixes.Add(UserSettings.AmazonServiceUrl + "/");
                vListener.Start();
                var vServer = TestHelpers.Serve(vListener, (200, Page("ListFinancialEvents", "T1", "302-1")),
                    (200, Page("ListFinancialEventsByNextToken", "T2", "302-2")), (200, Page("ListFinancialEventsByNextToken", null, "302-3")));

                var vThrottled = false;
                var vCounter = 0;
                var vEvents = await Task.Run(() => AmazonFinanceAPI.GetFinancialEvents(null, null, null, ref vThrottled, null, ref vCounter).ToList());
                await vServer;

                Assert.Equal(new[] { "302-1", "302-2", "302-3" }, vEvents.SelectMany(pX => pX.ShipmentEventList).Select(pX => pX.AmazonOrderId));
                Assert.Equal(3, vCounter);
            }
        }
    }
}
