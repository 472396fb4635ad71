/*
 * Turns an application document into an ebInterface 4.0 invoice and back.
 * MakeEbInterface_Invoice(Dokument) reads the document's report data and the client settings, then
 * builds the biller, recipient, line items, VAT groups, surcharges or reductions, and the gross
 * total. WriteEbInterface and MakeEbInterfaceString serialize that object to a file or a string,
 * and UploadEbInterface posts such XML to the configured SOAP endpoint. Going the other way,
 * MakeEbInterface_Invoice(string) deserializes XML, and GenerateAndWriteAusgaben turns the VAT
 * groups of that XML into bookings. Settings come from the shared AppDataSettings.AppSettings, and
 * documents and products come from AppDataSettings.AppData.
 */
using CyriVel.ElRechnung;
using CyriVel.Reports;
using SelroLor.Konfig;
using SelroLor.Reports;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Windows;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace SelroLor.ElRechnung
{
    class EbInterfaceV40Helper
    {
        #region write
        /// <summary>
        /// Schreibt EbInterface Dokument
        /// </summary>
        /// <param name="pItem"></param>
        /// <param name="pFileName"></param>
        internal static void WriteEbInterface(DAL.Dokument pItem, string pFileName)
        {
            try
            {
                // Builds the invoice from the in-memory copy of the document. A null result is
                // serialized as-is and is not caught here.
                var r = MakeEbInterface_Invoice(pItem);               

                XmlSerializer serializer = new XmlSerializer(typeof(InvoiceType));
                // The file at pFileName is created or overwritten. The writer is closed only on
                // the success path.
                TextWriter WriteFileStream = new StreamWriter(pFileName);
                serializer.Serialize(WriteFileStream, r);
                WriteFileStream.Close();                
            }
            catch (Exception ex)
            {
                // Wraps any failure, whether in building, serializing or file access, with the
                // document name and target path. The original exception is kept as InnerException.
                throw new Exception("Fehlerhaftes Dokument: " + pItem.Name + "\n" + "Pfad: " + pFileName + "\n\n", ex);
            }
        }

        /// <summary>
        /// Schreibt EbInterface Dokument
        /// </summary>
        /// <param name="pItem"></param>
        internal static string MakeEbInterfaceString(DAL.Dokument pItem)
        {
            // On any failure the exception text is returned in place of XML, so callers get a
            // non-XML string rather than an exception.
            try
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    var r = MakeEbInterface_Invoice(pItem);

                
                    XmlSerializer serializer = new XmlSerializer(typeof(InvoiceType));
                    TextWriter writer = new StreamWriter(memoryStream);
                    serializer.Serialize(writer, r);

                    // The serializer has written into memoryStream through the StreamWriter.
                    // Rewinding to position 0 lets the StreamReader read back everything that was
                    // written.
                    memoryStream.Position = 0;
                    var res = new StreamReader(memoryStream).ReadToEnd();
                    writer.Close();

                    return res;
                }
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
        }
        /// <summary>
        /// Sends an ebInterface XML to the e-invoice web service the settings name
        /// (MandanERBWebserviceEndpoint): a SOAP upload with the web-service user's name and password
        /// and the test flag of the settings. Returns the text of the service's answer; a refused
        /// call throws with its HTTP status in the message (500 for wrong credentials).
        /// </summary>
        internal static string UploadEbInterface(string pXml)
        {
            // Builds a SOAP 1.1 envelope with a WS-Security UsernameToken header. The user name
            // and password come from the settings.
            XNamespace vSoap = "http://schemas.xmlsoap.org/soap/envelope/";
            XNamespace vWsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
            XNamespace vErb = "http://erb.eproc.brz.gv.at/ws/invoicedelivery/201306/";
            // The invoice XML is sent as Base64 of its UTF-8 bytes inside the invoice element. The
            // settings element carries the language "de" and the test flag as the string "true" or
            // "false".
            var vEnvelope = new XElement(vSoap + "Envelope",
                new XElement(vSoap + "Header",
                    new XElement(vWsse + "Security",
                        new XElement(vWsse + "UsernameToken",
                            new XElement(vWsse + "Username", AppDataSettings.AppSettings.MandantERBUsername),
                            new XElement(vWsse + "Password", AppDataSettings.AppSettings.MandantERBPassword)))),
                new XElement(vSoap + "Body",
                    new XElement(vErb + "uploadInvoice",
                        new XElement("invoice", new XAttribute("encoding", "UTF-8"), Convert.ToBase64String(Encoding.UTF8.GetBytes(pXml))),
                        new XElement("settings", new XAttribute("language", "de"),
                            new XAttribute("test", AppDataSettings.AppSettings.MandantERBUseTestflag ? "true" : "false")))));

            // Each call creates and disposes its own HttpClient.
            using (var vClient = new HttpClient())
            {
                var vRequest = new HttpRequestMessage(HttpMethod.Post, AppDataSettings.AppSettings.MandanERBWebserviceEndpoint)
                {
                    Content = new StringContent(vEnvelope.ToString(SaveOptions.DisableFormatting), Encoding.UTF8, "text/xml")
                };
                // The SOAPAction header names the uploadInvoice operation. The envelope is posted
                // unformatted as text/xml in UTF-8.
                vRequest.Headers.Add("SOAPAction", "uploadInvoice");
                // Blocks the calling thread until the HTTP response arrives, because the method is
                // synchronous.
                var vResponse = vClient.SendAsync(vRequest).GetAwaiter().GetResult();
                // Throws HttpRequestException for any non-2xx status, so no answer text is
                // returned in that case.
                vResponse.EnsureSuccessStatusCode();
                var vAnswer = vResponse.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                // The answer must be XML, or XDocument.Parse throws. If a SOAP Body exists, its
                // concatenated text is returned; otherwise the raw answer is returned, trimmed in
                // both cases.
                var vBody = XDocument.Parse(vAnswer).Descendants(vSoap + "Body").FirstOrDefault();
                return (vBody?.Value ?? vAnswer).Trim();
            }
        }
        #endregion


        /// <summary>
        /// Builds the ebInterface object from the document's calculated report data. The result is
        /// null when the report cannot be generated. The optional flag decides whether a mismatch
        /// with the calculated gross total is also shown in a message box; it is always written to
        /// the log.
        /// </summary>
        internal static InvoiceType MakeEbInterface_Invoice(DAL.Dokument pDokument, bool pShowException = false)
        {
            // Multiplier from the fractional VAT rate to a percentage, e.g. 0.2 × 100 = 20.
            int din = 100;
            InvoiceType invoice = null;
            // Looks up the stored document by ID rather than using pDokument directly. The lookup
            // is recalculated before the report is built, so sums and positions reflect current
            // data. The header fields further down still come from pDokument.
            DAL.Dokument tDokument = AppDataSettings.AppData.DokumentList.FirstOrDefault(x => x.ID == pDokument.ID);
            tDokument?.Calc(false);
            ReportDokument rp_Dokument = tDokument.GenerateReportDokument(true);

            // Without a report dokument nothing is built, and the method returns null.
            if (rp_Dokument != null)
            {
                //ERB in BGG entsprechend ADATA Standard
                invoice = new InvoiceType()
                {                    
                    GeneratingSystem = "CyriVel",
                    DocumentType = DocumentTypeType.Invoice,
                    ManualProcessing = true,
                    ManualProcessingSpecified = true,
                    DocumentTitle = pDokument.Betreff,
                    InvoiceCurrency = CurrencyType.EUR,
                    Language = LanguageType.deu,
                    LanguageSpecified = true,
                    InvoiceNumber = pDokument.Name,
                    InvoiceDate = pDokument.Datum ?? DateTime.Now,
                };
                //Dokument ist eine Stormorechnung                
                if (pDokument.Status == (int)SelroLor.Konfig.DokumentStatus.Storniert)
                {
                    // For a cancelled document, the cancelled-original field is set to the
                    // document's own invoice number.
                    invoice.CancelledOriginalDocument = invoice.InvoiceNumber;
                }
                //========= Biller (Leistungs-Rechnungssteller) =========
                BillerType billerType = new BillerType()
                {
                    VATIdentificationNumber = AppDataSettings.AppSettings.MandantUid,
                    InvoiceRecipientsBillerID = AppDataSettings.AppSettings.MandantLieferantennummer
                };

                //Rechnungssteller Addresse
                AddressType lAdData = new AddressType()
                {
                    Name = AppDataSettings.AppSettings.MandantName,
                    Street = AppDataSettings.AppSettings.MandantAnschrift,
                    POBox = AppDataSettings.AppSettings.MandantPostfach,
                    Town = AppDataSettings.AppSettings.MandantOrt,
                    ZIP = AppDataSettings.AppSettings.MandantPlz,
                    Email = AppDataSettings.AppSettings.MandantEmail,
                    Phone = AppDataSettings.AppSettings.MandantTelefon,
                };                
                // The country code is resolved from the country name, but CountryCodeSpecified is
                // false. Under the XmlSerializer Specified convention, that leaves the code out of
                // the XML, and only the country text is written.
                CountryType lCountryType = new CountryType() { Text = new string[] { AppDataSettings.AppSettings.MandantLand }, CountryCodeSpecified = false, CountryCode = Common.GetCountryCodeTypeForLandString(AppDataSettings.AppSettings.MandantLand) };
                lAdData.Country = lCountryType;

                billerType.Address = lAdData;
                invoice.Biller = billerType;
                //========= Biller (Leistungs-Rechnungssteller) =========

                //========= Payment =========
                UniversalBankTransactionType barr = new UniversalBankTransactionType();
                // The client's IBAN, BIC, bank name and name as account owner form the single
                // beneficiary account of a bank-transfer payment method.
                AccountType LAccBank = new AccountType() { IBAN = AppDataSettings.AppSettings.MandantIban, BIC = AppDataSettings.AppSettings.MandantBic, BankAccountOwner = AppDataSettings.AppSettings.MandantName, BankName = AppDataSettings.AppSettings.MandantBankName };
                barr.BeneficiaryAccount = new AccountType[] { LAccBank };
                invoice.PaymentMethod = barr;
                //========= Payment =========

                //========= ERB Kundenadresse =========
                //========= Rechnungsempfänger (Leistungsempfäger) =========
                InvoiceRecipientType lInvoiceRecipientType = new InvoiceRecipientType()
                {
                    BillersInvoiceRecipientID = rp_Dokument.Kunde.Name.WhitespaceToNullString() ?? rp_Dokument.Kunde.Nummer.ToNullString(),
                    VATIdentificationNumber = rp_Dokument.Kunde.Uid
                };//. Leistungsempfäger Id 

                //Ansprechpartner laut Worksheet 7 OrderReference
                OrderReferenceType LOrderReferenceType = new OrderReferenceType()
                {
                    OrderID = rp_Dokument.Kunde.Kundenreferenz.WhitespaceToNullString() ?? rp_Dokument.Dokument.Referenz,
                    ReferenceDate = rp_Dokument.Dokument.Leistungsdatum ?? rp_Dokument.Dokument.LeistungsdatumBis ?? rp_Dokument.Dokument.Datum ?? DateTime.Now,
                    ReferenceDateSpecified = true,
                    Description = rp_Dokument.Dokument.Referenz.WhitespaceToNullString() ?? rp_Dokument.Kunde.Kundenreferenz,
                };             
                // The order reference prefers the customer reference and falls back to the
                // document reference. Its description uses the opposite order, so both values
                // appear when both exist.
                lInvoiceRecipientType.OrderReference = LOrderReferenceType;

                //Leistungsempfäger UID
                lInvoiceRecipientType.VATIdentificationNumber = rp_Dokument.Kunde.Uid;
                                

                //Leistungsempfäger Address
                AddressType lAd = new AddressType()
                {
                    Salutation = rp_Dokument.Kunde.Anrede,
                    Contact = rp_Dokument.Kunde.TitelName,
                    Name = rp_Dokument.Kunde.Firma.WhitespaceToNullString() ?? rp_Dokument.Kunde.TitelName,
                    Street = rp_Dokument.Kunde.LiAd.Strasse,
                    POBox = rp_Dokument.Kunde.LiAd.Postfach,
                    Town = rp_Dokument.Kunde.LiAd.Ort,
                    ZIP = rp_Dokument.Kunde.LiAd.Plz,
                    Email = rp_Dokument.Kunde.Email,

                };
                // The recipient's country is written as text only, with no code.
                CountryType lCountryType2 = new CountryType() { Text = new string[] { rp_Dokument.Kunde.AdrLand }, CountryCodeSpecified = false };
                lAd.Country = lCountryType2;

                lInvoiceRecipientType.Address = lAd;
                invoice.InvoiceRecipient = lInvoiceRecipientType;
                //========= Rechnungsempfänger (Leistungsempfäger) =========
                //========= ERB Kundenadresse ========= 

                //========= ERB Leistungsdatum =========
                //Wann Leistung erbracht wurde
                DeliveryType deliveryType = new DeliveryType()
                {
                    Item = rp_Dokument.Dokument.Leistungsdatum ?? rp_Dokument.Dokument.LeistungsdatumBis ?? rp_Dokument.Dokument.Datum
                };
                // The delivery date is the first set value of service date, service end date and
                // document date. It stays null if none is set.
                invoice.Delivery = deliveryType;
                //========= ERB Leistungsdatum =========

                //========= ERB Bemerkung =========
                DetailsType detailsType = new DetailsType()
                {
                    HeaderDescription = rp_Dokument.Dokument.Betreff,
                    ///Kopftext hole aus Dokument Settings
                    ///Fußtext hole aus Dokument Settings
                    ///Zusatztext hole aus Dokument
                };
                // Replaces the header description set in the initializer. It joins the subject
                // with the plain text of the RTF header and main texts, one per line.
                detailsType.HeaderDescription = pDokument.Betreff
                   + Environment.NewLine + RtfHelpers.GetPlainTextFromRtf(rp_Dokument.Kopftext)
                   + Environment.NewLine + RtfHelpers.GetPlainTextFromRtf(rp_Dokument.Haupttext);

                // The footer joins the plain text of the extra text and of the document's closing
                // text.
                detailsType.FooterDescription = RtfHelpers.GetPlainTextFromRtf(rp_Dokument.Extratext)
                    + Environment.NewLine + RtfHelpers.GetPlainTextFromRtf(pDokument.Schlusstext);

                //bei Duplikat als Bermerkung einfügen:
                if (pDokument.Historie.Contains("ERB eingebracht"))
                {
                    // A history entry containing "ERB eingebracht" marks this output as a
                    // duplicate, so a duplicate note is appended to the footer.
                    detailsType.FooterDescription += Environment.NewLine + "Diese Rechnung ist als Duplikat ausgestellt.";
                }
                //========= ERB Bemerkung =========

                //========= ERB Positionen =========
                List<ListLineItemType> listLineItemTypeList_Artikel = new List<ListLineItemType>();

                //Artikelpositionen
                foreach (ReportPositionen rp_position in rp_Dokument.ArtikelPositionen)
                {
                    //Artikelpositionen print
                    ListLineItemType listLineItemType = new ListLineItemType();
                    // Positions are numbered from the report's Index, which is also used as the
                    // order position number below.
                    listLineItemType.PositionNumber = rp_position.Index.ToNullString();
                    // The first description entry is the name. The second is the long description,
                    // or the name again if that is blank, or the position index if both are blank.
                    listLineItemType.Description = new string[] {
                                                                    rp_position.Name,
                                                                    (rp_position.Beschreibung.WhitespaceToNullString()
                                                                    ?? rp_position.Name.WhitespaceToNullString()
                                                                    ?? rp_position.PositonIndex
                                                                    )
                                                                }; // Artikelbeschreibung oder Artikelbeschreibung lang
                    // Each line repeats the document reference, or the customer reference if that
                    // is blank, as its order ID.
                    OrderReferenceDetailType LOrderReferenceDetailType = new OrderReferenceDetailType()
                    {
                        OrderID = rp_Dokument.Dokument.Referenz.WhitespaceToNullString() ?? rp_Dokument.Kunde.Kundenreferenz,
                        OrderPositionNumber = rp_position.Index.ToNullString()
                    };
                    listLineItemType.InvoiceRecipientsOrderReference = LOrderReferenceDetailType;
                    // An article number is added only when the position's product exists in the
                    // product list.
                    var prod = AppDataSettings.AppData.ProduktList.Get(rp_position.ProduktId);
                    if (prod != null)
                    {
                        listLineItemType.ArticleNumber = new ArticleNumberType[] { new ArticleNumberType() { ArticleNumberType1 = ArticleNumberTypeType.InvoiceRecipientsArticleNumber, ArticleNumberType1Specified = true, Text = new string[] { prod.Artikelnummer } } };
                    }

                    // Blank units default to "Stk.", and a missing quantity defaults to 1.
                    UnitType unitType = new UnitType()
                    {
                        Unit = string.IsNullOrWhiteSpace(rp_position.Einheit) ? "Stk." : rp_position.Einheit,
                        Value = rp_position.Menge ?? 1
                    };
                    listLineItemType.Quantity = unitType;

                    // The unit price is rounded to 4 decimals, and a missing price becomes 0.
                    listLineItemType.UnitPrice = rp_position.NettoPreis.RoundTo4Decimal() ?? 0;
                    // Converts the fractional VAT rate to percent, e.g. 0.1 becomes 10. A missing
                    // rate gives 0.
                    TaxRateType lTaxRateType = new TaxRateType()
                    {
                        Value = rp_position.MwStProzent * din ?? 0
                    };
                    listLineItemType.TaxRate = lTaxRateType;

                    // The line amount is unit price × quantity rounded to 2 decimals, e.g. 12.3456
                    // × 3 = 37.0368 → 37.04. The VAT groups and the gross total are built from
                    // these rounded amounts.
                    listLineItemType.LineItemAmount = Helpers.RoundTo2Decimal(listLineItemType.UnitPrice * listLineItemType.Quantity.Value) ?? 0;
                    listLineItemTypeList_Artikel.Add(listLineItemType);
                }

                ItemListType itemListType = new ItemListType() { ListLineItem = listLineItemTypeList_Artikel.ToArray() };
                detailsType.ItemList = new ItemListType[] { itemListType };

                invoice.Details = detailsType;
                //========= ERB Positionen =========
                
                //========= ERB Summe und MwST =========
                TaxType taxType1 = new TaxType();
                VATType vatType2 = new VATType();
                List<ItemType> itemTypes = new List<ItemType>();

                // Groups the line items by VAT percentage in ascending order. For example, lines
                // of 37.04 and 10.00 at 20 form one group with a taxed amount of 47.04.
                foreach (var gg in invoice.Details.ItemList[0].ListLineItem.GroupBy(x => x.TaxRate.Value).OrderBy(x => x.Key).Select(g => new
                {
                    Prozent = g.Key,
                    SummeAmount = g.Sum(pX => pX.LineItemAmount),                    
                }).ToList())
                {

                    ItemType item = new ItemType()
                    {
                        TaxedAmount = Helpers.RoundTo2Decimal(gg.SummeAmount) ?? 0,
                        TaxRate = new TaxRateType() { Value = Helpers.RoundTo2Decimal(gg.Prozent) ?? 0 },
                    };
                    // The group's VAT is its taxed amount × rate / 100, rounded, e.g. 47.04 × 0.20
                    // = 9.408 → 9.41.
                    item.Amount = Helpers.RoundTo2Decimal(item.TaxedAmount * (item.TaxRate.Value / 100)) ?? 0;                    
                    itemTypes.Add(item); 
                }                
                vatType2.Items = itemTypes.ToArray();
                taxType1.VAT = vatType2;
                invoice.Tax = taxType1;

                //RabattSatz
                decimal Gesamt_SurchargeAmount = 0;//sum for Surcharge
                // Surcharges and reductions are added only when at least one of the two amounts is
                // set. The percentage-based one is applied first, and the amount-based one works
                // on the group totals it leaves behind.
                if(rp_Dokument.Summen.ZuAbschlagBetrag1 != null || rp_Dokument.Summen.ZuAbschlagBetrag2!= null)
                {                    
                    ReductionAndSurchargeDetailsType reductionAndSurchargeDetails = new ReductionAndSurchargeDetailsType();
                    List<ReductionAndSurchargeType> reductionAndSurchargeTypes = new List<ReductionAndSurchargeType>();                    
                    List<ItemsChoiceType4> reductionAndSurchargeItemsChoices = new List<ItemsChoiceType4>();
                    
                    if(rp_Dokument.Summen.ZuAbschlagBetrag1 != null)
                    {
                        // Creates one percentage entry per VAT group, with that group's taxed
                        // amount taken before adjustment as the base.
                        foreach (ItemType taxTypeVATItemType in invoice.Tax.VAT.Items)
                        {
                            var reductionAndSurcharge = new ReductionAndSurchargeType();
                            reductionAndSurcharge.BaseAmount = Helpers.RoundTo2Decimal(taxTypeVATItemType.TaxedAmount) ?? 0;
                            // The percentage is the absolute value of the fractional rate × 100,
                            // e.g. -0.05 → 5. Only the sign of ZuAbschlagBetrag1 decides between
                            // surcharge and reduction.
                            reductionAndSurcharge.Percentage = (Math.Abs(rp_Dokument.Summen.ZuAbschlagProzent1 ?? 0)* 100);
                            reductionAndSurcharge.AmountSpecified = false;
                            reductionAndSurcharge.PercentageSpecified = true;
                            

                            var TaxRatetaxCode = new TaxRateType()
                            {
                                TaxCode = "ATXXX",
                                Value = taxTypeVATItemType.TaxRate.Value,                                
                            };
                            reductionAndSurcharge.TaxRate = TaxRatetaxCode;

                            // Positive means surcharge. With a base of 100 and 5 percent, the
                            // running surcharge grows by 5, and the group's taxed amount and VAT
                            // are scaled by 1.05, unrounded.
                            if (rp_Dokument.Summen.ZuAbschlagBetrag1 > 0)//An
                            {
                                reductionAndSurchargeItemsChoices.Add(ItemsChoiceType4.Surcharge);                                
                                Gesamt_SurchargeAmount += (taxTypeVATItemType.TaxedAmount * (reductionAndSurcharge.Percentage / 100));

                                taxTypeVATItemType.TaxedAmount *= (1 + (reductionAndSurcharge.Percentage / 100));
                                taxTypeVATItemType.Amount *= (1 + (reductionAndSurcharge.Percentage / 100));

                            }
                            else//Ab
                            {
                                // Reduction case. With a base of 100 and 5 percent, 5 is
                                // subtracted from the running total, and the group values are
                                // scaled by 0.95.
                                reductionAndSurchargeItemsChoices.Add(ItemsChoiceType4.Reduction);
                                Gesamt_SurchargeAmount -= (taxTypeVATItemType.TaxedAmount * (reductionAndSurcharge.Percentage / 100));

                                taxTypeVATItemType.TaxedAmount *= (1 - (reductionAndSurcharge.Percentage / 100));
                                taxTypeVATItemType.Amount *= (1 - (reductionAndSurcharge.Percentage / 100));
                            }
                            reductionAndSurchargeTypes.Add(reductionAndSurcharge);

                        }


                    }

                    if(rp_Dokument.Summen.ZuAbschlagBetrag2 != null)
                    {
                        // Sums the taxed amounts as they stand after any percentage adjustment, so
                        // the order of the two blocks changes the result.
                        var SumVATtypeTypes = invoice.Tax.VAT.Items.Sum(pX => (pX as ItemType).TaxedAmount);

                        // The fixed amount becomes a ratio of the taxed total via Helpers.Divide,
                        // with 0 passed as the third argument. If the ratio is -0.05 on a group of
                        // 200, that group's reduction amount is 10.
                        decimal surchargevalue = Helpers.Divide(rp_Dokument.Summen.ZuAbschlagBetrag2, SumVATtypeTypes, 0) ?? 0;

                        foreach (ItemType taxTypeVATItemType in invoice.Tax.VAT.Items)
                        {
                            var reductionAndSurcharge = new ReductionAndSurchargeType();
                            reductionAndSurcharge.BaseAmount = Helpers.RoundTo2Decimal(taxTypeVATItemType.TaxedAmount) ?? 0;
                            // The amount is stored as a positive value. Whether it is a surcharge
                            // or a reduction is carried by the choice element added below.
                            reductionAndSurcharge.Amount = Helpers.RoundTo2Decimal(taxTypeVATItemType.TaxedAmount * surchargevalue) ?? 0;
                            reductionAndSurcharge.Amount = Math.Abs(reductionAndSurcharge.Amount);
                            reductionAndSurcharge.AmountSpecified = true;
                            reductionAndSurcharge.PercentageSpecified = false;
                            

                            var TaxRatetaxCode = new TaxRateType()
                            {
                                TaxCode = "ATXXX",
                                Value = taxTypeVATItemType.TaxRate.Value,                                
                            };
                            reductionAndSurcharge.TaxRate = TaxRatetaxCode;

                            // The sign of ZuAbschlagBetrag2 selects the element name and whether
                            // the amount is added to or subtracted from the running surcharge
                            // total.
                            if (rp_Dokument.Summen.ZuAbschlagBetrag2 > 0)//An
                            {
                                reductionAndSurchargeItemsChoices.Add(ItemsChoiceType4.Surcharge);                                
                                Gesamt_SurchargeAmount += reductionAndSurcharge.Amount;

                                taxTypeVATItemType.TaxedAmount = Helpers.RoundTo2Decimal(taxTypeVATItemType.TaxedAmount * (1 + surchargevalue)) ?? 0 ;
                                taxTypeVATItemType.Amount = Helpers.RoundTo2Decimal(taxTypeVATItemType.Amount * (1 + surchargevalue)) ?? 0;

                            }
                            else//Ab
                            {
                                reductionAndSurchargeItemsChoices.Add(ItemsChoiceType4.Reduction);
                                Gesamt_SurchargeAmount -= reductionAndSurcharge.Amount;

                                // Uses the same formula as the surcharge branch, because the
                                // negative ratio already lowers the values, e.g. 200 × (1 − 0.05)
                                // = 190.
                                taxTypeVATItemType.TaxedAmount = Helpers.RoundTo2Decimal(taxTypeVATItemType.TaxedAmount * (1 + surchargevalue)) ?? 0;
                                taxTypeVATItemType.Amount = Helpers.RoundTo2Decimal(taxTypeVATItemType.Amount * (1 + surchargevalue)) ?? 0;
                            }
                            reductionAndSurchargeTypes.Add(reductionAndSurcharge);

                        }

                    }
      
                    // Items and ItemsElementName are parallel arrays, filled in the same order.
                    // Each entry's choice of surcharge or reduction is matched to it by position
                    // when serialized.
                    reductionAndSurchargeDetails.Items = reductionAndSurchargeTypes.ToArray();

                    reductionAndSurchargeDetails.ItemsElementName = reductionAndSurchargeItemsChoices.ToArray();
                    invoice.ReductionAndSurchargeDetails = reductionAndSurchargeDetails;
                    
                }


                //TotalGrossAmount
                decimal total = (invoice.Details.ItemList[0].ListLineItem.Sum(pX => pX.LineItemAmount));
                // Sums the VAT amounts after all surcharge and reduction scaling. The line amounts
                // above stay unadjusted, and the net change comes in through
                // Gesamt_SurchargeAmount.
                decimal tax = (invoice.Tax.VAT.Items).Sum(x => (x as ItemType).Amount);
                
                invoice.TotalGrossAmount = Helpers.RoundTo2Decimal(total + tax + Gesamt_SurchargeAmount) ?? 0;
                //Rechnungssumme vergleich mit Anzahlungen
                if (invoice.TotalGrossAmount != rp_Dokument.Summen.GesamtBruttoBetrag)
                {
                    string msg = $"totalGrossAmount: {invoice.TotalGrossAmount:n2} <> GesamtBruttoBetrag: {rp_Dokument.Summen.GesamtBruttoBetrag:n2} bei {invoice.DocumentTitle}";
                    Common.WriteToLogfile(msg, String.Empty);
                    if (pShowException)
                    {
                        MessageBox.Show(msg);
                    }
                    
                }
                //invoice.PaymentConditions                
                if (rp_Dokument.Dokument.Faellig!= null)
                {
                    // Payment conditions are written only when a due date exists.
                    invoice.PaymentConditions = new PaymentConditionsType()
                    {
                        DueDate = rp_Dokument.Dokument.Faellig.Value,
                    };
                }

                //BBG Format
                if (AppDataSettings.AppSettings.MakeebInterfaceBbgFormat)
                {
                    invoice.Biller.ConsolidatorsBillerID = AppDataSettings.AppSettings.ConsolidatorsBillerID;
                    invoice.Biller.FurtherIdentification = new FurtherIdentificationType[] { new FurtherIdentificationType() { IdentificationType = "BBG-GZ", Value = rp_Dokument.Kunde.Feld4.ToNullString() } };
                    invoice.Biller.InvoiceRecipientsBillerID = AppDataSettings.AppSettings.InvoiceRecipientsBillerID_BBG;
                    invoice.InvoiceRecipient.BillersInvoiceRecipientID = rp_Dokument.Kunde.Feld5.ToNullString();
                }
              
            }
            return invoice;
        }


        /// <summary>
        /// Format 4.0
        /// Erzeugt aus ebInterface Xml InvoiceType
        /// </summary>
        /// <param name="pEbInterfaceXml">Xml string</param>
        /// <returns></returns>
        [System.Diagnostics.DebuggerHidden]
        internal static InvoiceType MakeEbInterface_Invoice(string pEbInterfaceXml)
        {
            // Reads ebInterface 4.0 XML back into the object model. DebuggerHidden keeps the
            // debugger from stopping inside this method.
            try
            {
                // Blank input returns null without attempting to deserialize.
                if (String.IsNullOrWhiteSpace(pEbInterfaceXml)) return null;
                XmlSerializer serializer = new XmlSerializer(typeof(InvoiceType));
                TextReader WriteFileStream = new StringReader(pEbInterfaceXml);
                InvoiceType rInvoice = (InvoiceType)serializer.Deserialize(WriteFileStream);
                WriteFileStream.Close();
                return rInvoice;
            }
            catch 
            {
                // Any deserialization error also yields null, so callers cannot tell invalid XML
                // from empty input.
                return null;
            }
        }

        /// <summary>
        /// Schreibt aus gegebener XML Ausgabe
        /// </summary>
        /// <param name="pXml"></param>
        /// <param name="pKonto"></param>
        /// <param name="pKategorie"></param>
        /// <param name="pTyp"></param>
        /// <param name="pPfad"></param>
        internal static void GenerateAndWriteAusgaben(string pXml, string pKonto, string pKategorie, BuchungTyp pTyp, string pPfad)
        {

            // A null result here, from invalid or empty XML, leads to the single-booking branch
            // below.
            var lInvoice = MakeEbInterface_Invoice(pXml);

            if (lInvoice?.Tax?.VAT?.Items != null)
            {                
                // Creates one booking per VAT group, holding its net amount, rate and VAT amount.
                // Non-ItemType entries are skipped.
                foreach (var item in lInvoice.Tax.VAT.Items)
                {
                    if (item is ItemType Rp_TaxeSammlung)
                    {
                        DAL.Buchung lBuchung = new DAL.Buchung();
                        lBuchung.Netto = Rp_TaxeSammlung.TaxedAmount;
                        // Converts the percentage back to a fraction, e.g. 20 → 0.2, which matches
                        // the form of the standard rate used below.
                        lBuchung.Ust = (Rp_TaxeSammlung.TaxRate.Value/100);
                        lBuchung.UstBetrag = Rp_TaxeSammlung.Amount;
                        // The booking date is the time of import, and the voucher date is the
                        // invoice date.
                        lBuchung.Datum = DateTime.Now;
                        lBuchung.BelegDatum = lInvoice.InvoiceDate;
                        lBuchung.Beleg = lInvoice.InvoiceNumber;
                        // The text combines the title with the biller address. For
                        // SonstigeEinnahme it uses the recipient address instead.
                        lBuchung.Text = string.Format("{0} - {1}", lInvoice.DocumentTitle, lInvoice.Biller.Address).CleanUp();
                        if (pTyp == BuchungTyp.SonstigeEinnahme)
                        {
                            lBuchung.Text = string.Format("{0} - {1}", lInvoice.DocumentTitle, lInvoice.InvoiceRecipient.Address).CleanUp();
                        }

                        lBuchung.Typ = (int)pTyp;
                        lBuchung.Konto = pKonto;
                        lBuchung.GKonto = pKategorie;
                        // Stores only the file name of the source path as the voucher file name.
                        lBuchung.BelegDateiname = Path.GetFileName(pPfad);
                        DAL.BuchungDal.Create(lBuchung,true);                       
                    }
                }                

            }
            ///Nicht Sammelbuchung auslesen
            else
            {
                // Without VAT groups, a single zero booking with the standard VAT rate is written.
                // This lets the amounts be entered later.
                DAL.Buchung lBuchung = new DAL.Buchung();
                lBuchung.Netto = 0;
                lBuchung.Ust = AppDataSettings.AppSettings.StandardUst;
                lBuchung.UstBetrag = 0;
                lBuchung.Datum = DateTime.Now;
                // Invoice fields are copied only when the XML could be parsed. Otherwise the
                // booking holds only the type, accounts and file name.
                if (lInvoice != null)
                {
                    lBuchung.BelegDatum = lInvoice.InvoiceDate;
                    lBuchung.Beleg = lInvoice.InvoiceNumber;
                    lBuchung.Text = (lInvoice.DocumentTitle + ", " + lInvoice.Biller.Address.Name + ", " + lInvoice.Biller.Address.ZIP + " " + lInvoice.Biller.Address.Town).CleanUp();
                }
                lBuchung.Typ = (int)pTyp;
                lBuchung.Konto = pKonto;
                lBuchung.GKonto = pKategorie;
                lBuchung.BelegDateiname = Path.GetFileName(pPfad);
                DAL.BuchungDal.Create(lBuchung,true);
            }
        }
    }
}
