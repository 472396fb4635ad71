/*
 * Converts invoices between the application's Dokument model and the ZUGFeRD
 * CrossIndustryDocumentType XML model in both directions, and embeds or extracts that XML in PDF
 * files. On the write side, MakeZugferdInvoice builds the XML object graph from a document, its
 * positions and the seller data in AppDataSettings. WriteZugferdXml and MakeZugferdInvoiceString
 * serialize that graph, and WriteZugferdPdf attaches the written file to a PDF/A-3b export of a
 * report. On the read side, the PDF, file and byte-array readers all deserialize into
 * CrossIndustryDocumentType and pass it to MakeDokumentFromZugferdInvoice, which fills a new
 * Dokument. CheckCustomerAndAdd then links such a document to an existing or newly created
 * customer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using DevExpress.Pdf;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using SelroLor.DAL;
using SelroLor.Reports;

namespace SelroLor.Zugferd
{
    internal class ZugferdHelper
    {
        /// <summary>
        /// Every amount written by GetAmount and GetAmount4 is tagged with this currency. The
        /// reader ignores the currencyID of incoming amounts and takes only their values.
        /// </summary>
        private const string CurrencyIdK = "EUR";
        private const string LicenseKeyK = "YOUR-LICENSE-KEY";
        /// <summary>
        /// Returns null when the PDF has no attachment with exactly the file name that
        /// WriteZugferdPdf embeds. The name match is case-sensitive.
        /// </summary>
        internal static Dokument ReadZugferdFromPdf(string pFileName)
        {
            Dokument vZugferdItem = null;
            try
            {
                using (var vPdfProcessor = new PdfDocumentProcessor())
                {
                    vPdfProcessor.LoadDocument(pFileName);
                    var vAttachment = vPdfProcessor.Document.FileAttachments.FirstOrDefault(pX => pX.FileName == "ZUGFeRD-invoice.xml");
                    if (vAttachment != null)
                    {
                        // The attachment's raw bytes go through the same deserialization path as a
                        // stand-alone XML file. Errors from that path get wrapped a second time by
                        // the catch below.
                        vZugferdItem = ReadZugferdFromStream(vAttachment.Data);
                    }
                }
            }
            catch (Exception vEx)
            {
                // Any failure, whether the PDF cannot be loaded or the XML is bad, is rethrown as
                // a plain Exception. The message carries the PDF path and the original error is
                // kept as the inner exception.
                throw new Exception("Fehlerhaftes Xml bei Pdf: " + pFileName + "\n\n", vEx);
            }

            return vZugferdItem;
        }

        /// <summary>
        /// Either returns true or throws. The caller's report supplies the visible pages, and the
        /// ZUGFeRD data comes only from pItem.
        /// </summary>
        internal static bool WriteZugferdPdf(Dokument pItem, string pFileName, XtraReport pReport, bool pOpenDokument = false)
        {
            try
            {
                // The XML goes to a file path from Extensions.GetZugferdPath under the fixed name
                // that ReadZugferdFromPdf later searches for. This means each export overwrites
                // the previous file at that path.
                var vZugferdFilename=Extensions.GetZugferdPath("ZUGFeRD-invoice.xml");
                var vHeader = SelroLor.Resources.Localization.Resources.ZugferdHeader;
                // PDF/A-3b compatibility is set together with the localized ZUGFeRD header as
                // additional XMP metadata. The attachment added below is embedded under these
                // export settings.
                var vPdfExportOptions = new PdfExportOptions {PdfACompatibility = PdfACompatibility.PdfA3b, AdditionalMetadata = vHeader };

                // This must run before the export because the attachment refers to the XML by file
                // path rather than by content. If the XML is not written first, the export embeds
                // a stale file or fails.
                WriteZugferdXml(pItem, vZugferdFilename);

                var vAttachment = new PdfAttachment
                {
                    FilePath = vZugferdFilename,
                    Type = "text/xml",
                    Description = "Rechnungsdaten im ZUGFeRD-XML-Format"
                };
                vPdfExportOptions.Attachments.Add(vAttachment);
                pReport.ExportToPdf(pFileName, vPdfExportOptions);

                if (pOpenDokument)
                {
                    // The PDF is opened with the shell's default handler, which UseShellExecute
                    // makes possible. This only happens after the export has finished writing the
                    // file.
                    Process.Start(new ProcessStartInfo(pFileName) { UseShellExecute = true });
                }

                return true;
            }
            catch (Exception vEx)
            {
                // The wrapped message names the document and the target path. The original
                // exception stays as the inner exception.
                throw new Exception(string.Format("Fehler beim Erstellen von: {0}\nPfad: {1}\n\n", pItem.Name, pFileName), vEx);
            }
        }

        /// <summary>
        /// Reads a stand-alone ZUGFeRD XML file from disk. It uses the same serializer type and
        /// mapping as the stream and PDF readers.
        /// </summary>
        internal static Dokument ReadZugferdFromXml(string pFileName)
        {
            Dokument vDok;

            try
            {
                using (var vReader = new StreamReader(pFileName))
                {
                    var vSerializer = new XmlSerializer(typeof(CrossIndustryDocumentType));

                    vDok = MakeDokumentFromZugferdInvoice((CrossIndustryDocumentType)vSerializer.Deserialize(vReader));
                }
            }
            catch (Exception vEx)
            {
                // Deserialization errors, such as a wrong root element or bad dates raised during
                // mapping, are wrapped with the file path.
                throw new Exception("Fehlerhaftes Xml: " + pFileName + "\n\n", vEx);
            }

            return vDok;
        }

        /// <summary>
        /// The parameter is the XML content as a byte array, for example the data of a PDF
        /// attachment, and not a stream object.
        /// </summary>
        internal static Dokument ReadZugferdFromStream(byte[] pStream)
        {
            Dokument vDok;

            try
            {
                using (Stream vStream = new MemoryStream(pStream))
                using (var vReader = new StreamReader(vStream))
                {
                    var vSerializer = new XmlSerializer(typeof(CrossIndustryDocumentType));

                    vDok = MakeDokumentFromZugferdInvoice((CrossIndustryDocumentType)vSerializer.Deserialize(vReader));
                }
            }
            catch (Exception vEx)
            {
                // The interpolated byte array contributes only its type name to the message, not
                // its content.
                throw new Exception($"Fehlerhaftes Xml: {pStream}\n\n", vEx);
            }

            return vDok;
        }

        /// <summary>
        /// Writes the invoice XML produced by MakeZugferdInvoice to pFileName. The three namespace
        /// prefixes are registered so that the serialized elements use them.
        /// </summary>
        internal static void WriteZugferdXml(Dokument pItem, string pFileName)
        {
            try
            {
                var vZugFerd = MakeZugferdInvoice(pItem);
                var vSerializer = new XmlSerializer(typeof(CrossIndustryDocumentType));
                var vXmlns = new XmlSerializerNamespaces();
                vXmlns.Add("rsm", "urn:ferd:CrossIndustryDocument:invoice:1p0");
                vXmlns.Add("udt", "urn:un:unece:uncefact:data:standard:UnqualifiedDataType:15");
                vXmlns.Add("ram", "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12");

                using (TextWriter vStreamWriter = new StreamWriter(pFileName))
                {
                    // The using block disposes the writer as well, so the explicit Close only
                    // flushes and releases the file earlier.
                    vSerializer.Serialize(vStreamWriter, vZugFerd, vXmlns);
                    vStreamWriter.Close();
                }
            }
            catch (Exception vEx)
            {
                throw new Exception(string.Format("Fehlerhaftes Dokument: {0}\nPfad: {1}\n\n", pItem.Name, pFileName), vEx);
            }
        }

        /// <summary>
        /// Builds the same object graph as WriteZugferdXml but serializes it into memory without
        /// the prefix namespaces. On failure it returns the exception text instead of throwing, so
        /// callers receive a string in both cases.
        /// </summary>
        internal static string MakeZugferdInvoiceString(Dokument pItem)
        {
            try
            {
                using (var vStream = new MemoryStream())
                {
                    var vZugFerd = MakeZugferdInvoice(pItem);
                    var vSerializer = new XmlSerializer(typeof(CrossIndustryDocumentType));
                    TextWriter vStreamWriter = new StreamWriter(vStream);
                    vSerializer.Serialize(vStreamWriter, vZugFerd);

                    // The stream is rewound so that the reader starts at the beginning of what was
                    // serialized.
                    vStream.Position = 0;
                    var vStreamReader = new StreamReader(vStream);
                    var vXml = vStreamReader.ReadToEnd();
                    vStreamWriter.Close();
                    return vXml;
                }
            }
            catch (Exception vEx)
            {
                return vEx.ToString();
            }
        }

        /// <summary>
        /// Builds a new Dokument with a fresh ID from a deserialized invoice. Every section is
        /// optional: a missing section leaves its fields at their defaults instead of throwing.
        /// </summary>
        internal static Dokument MakeDokumentFromZugferdInvoice(CrossIndustryDocumentType pZugferd)
        {
            // Incoming tax rates are percentages, while Dokument and Position store fractions.
            // Dividing by this constant maps 19 to 0.19.
            const int vPercentValueK = 100;
            // Used to turn the price ratio into a discount. The discount is computed as 1 minus
            // the net price divided by the gross price.
            const int vRabattValueK = 1;

            var vDok = new Dokument {ID = Guid.NewGuid(), Kopftext = "", Haupttext = "", Extratext = "",
                                    Schlusstext = "", Status = 1};
            if (pZugferd.HeaderExchangedDocument != null)
            {
                vDok.Name = pZugferd.HeaderExchangedDocument?.ID.Value;
                vDok.Betreff = pZugferd.HeaderExchangedDocument?.Name.GetString();
                // Typ and Status are fixed values for every imported document, whatever the XML
                // contains.
                vDok.Typ = 2;
                vDok.Datum = MakeDateTimeFromZugferd(pZugferd.HeaderExchangedDocument.IssueDateTime);
            }
            if (pZugferd.SpecifiedSupplyChainTradeTransaction?.ApplicableSupplyChainTradeAgreement != null)
            {
                // Only the first trade agreement is read. Any further agreements in the array are
                // ignored.
                var vTrade = pZugferd.SpecifiedSupplyChainTradeTransaction?.ApplicableSupplyChainTradeAgreement.FirstOrDefault();
                if (vTrade?.BuyerTradeParty != null)
                {
                    // This mirrors the writer, which adds a trade contact only when the document
                    // has a Firma. With a contact present, the company comes from its department
                    // name and Vorname and Nachname stay unset.
                    if (vTrade.BuyerTradeParty.DefinedTradeContact != null)
                    {
                        vDok.Firma = vTrade.BuyerTradeParty.DefinedTradeContact.FirstOrDefault()?.DepartmentName.Value;
                    }
                    else
                    {
                        // Without a contact, the buyer name is split on spaces and only the first
                        // two parts are kept. For "A B C", Vorname becomes "A", Nachname becomes
                        // "B", and "C" is dropped.
                        var vName = vTrade.BuyerTradeParty.Name?.Value?.Split(' ');
                        if (vName != null)
                        {
                            vDok.Vorname = vName[0];
                            if (vName.Length > 1)
                                vDok.Nachname = vName[1];
                        }
                    }
                    vDok.AdrOrt = vTrade.BuyerTradeParty.PostalTradeAddress?.CityName?.Value;
                    // Country codes AT, DE and CH map back to the German country names that
                    // GetCountry understands. Any other or missing code becomes "deutschland".
                    vDok.AdrLand = GetCountryFromZugferd(vTrade.BuyerTradeParty.PostalTradeAddress?.CountryID);
                    vDok.AdrStrasse = vTrade.BuyerTradeParty.PostalTradeAddress?.LineOne?.Value;
                    vDok.AdrPostfach = vTrade.BuyerTradeParty.PostalTradeAddress?.LineTwo?.Value;
                    // The two tax registrations are told apart by the same scheme IDs the writer
                    // uses. The VAT ID goes into Uid and the tax number into Steuernummer, and a
                    // missing one leaves its field null.
                    vDok.Uid = vTrade.BuyerTradeParty.SpecifiedTaxRegistration?.FirstOrDefault(pX => pX.ID.schemeID == "VA")?.ID.Value;
                    vDok.Steuernummer = vTrade.BuyerTradeParty.SpecifiedTaxRegistration?.FirstOrDefault(pX => pX.ID.schemeID == "FC")?.ID.Value;
                }
            }
            // ApplicableSupplyChainTradeDelivery and its event array may be absent; the delivery
            // date then stays null.
            vDok.Leistungsdatum = MakeDateTimeFromZugferd(pZugferd.SpecifiedSupplyChainTradeTransaction?.ApplicableSupplyChainTradeDelivery?.ActualDeliverySupplyChainEvent?.FirstOrDefault());
            if (pZugferd.SpecifiedSupplyChainTradeTransaction?.ApplicableSupplyChainTradeSettlement?.ApplicableTradeTax != null)
            {
                // Each trade tax entry becomes one UStItem, and the list is rebuilt from scratch.
                // A missing amount or rate falls back to 0 rather than failing.
                vDok.UStItemList = new List<UStItem>();
                foreach (var vTax in pZugferd.SpecifiedSupplyChainTradeTransaction?.ApplicableSupplyChainTradeSettlement?.ApplicableTradeTax)
                {
                    var vItem = new UStItem
                    {
                        Netto = vTax.BasisAmount?.FirstOrDefault()?.Value ?? 0.0M,
                        Prozent = (vTax.ApplicablePercent?.Value / vPercentValueK) ?? 0.0M,
                        Betrag = vTax.CalculatedAmount?.FirstOrDefault().Value ?? 0.0M
                    };
                    vDok.UStItemList.Add(vItem);
                }
            }
            if (pZugferd.SpecifiedSupplyChainTradeTransaction?.ApplicableSupplyChainTradeSettlement != null)
            {
                // The PaymentReference array may be absent; the reference then stays null.
                vDok.Referenz = pZugferd.SpecifiedSupplyChainTradeTransaction?.ApplicableSupplyChainTradeSettlement.PaymentReference?.FirstOrDefault()?.Value;
                var vSummation = pZugferd.SpecifiedSupplyChainTradeTransaction?.ApplicableSupplyChainTradeSettlement
                    .SpecifiedTradeSettlementPaymentMeans?.FirstOrDefault();
                // The monetary summation is only read when at least one payment means entry
                // exists. Without payment means, Netto, Brutto and Ust stay unset even if totals
                // are present.
                if (vSummation != null)
                {
                    var vSettlementMonetarySummation = pZugferd.SpecifiedSupplyChainTradeTransaction?.ApplicableSupplyChainTradeSettlement
                        .SpecifiedTradeSettlementMonetarySummation;
                    if (vSettlementMonetarySummation != null)
                    {
                        vDok.Netto = vSettlementMonetarySummation.LineTotalAmount?.FirstOrDefault()?.Value;
                        vDok.Brutto = vSettlementMonetarySummation.GrandTotalAmount?.FirstOrDefault()?.Value;
                        vDok.Ust = vSettlementMonetarySummation.TaxTotalAmount?.FirstOrDefault()?.Value;
                    }
                }
            }
            if (pZugferd.SpecifiedSupplyChainTradeTransaction?.IncludedSupplyChainTradeLineItem != null)
            {
                // Each line item becomes one Position tied to the new document. Ustprozent starts
                // at 0 and is only changed when a nonzero rate is found.
                foreach (var vItem in pZugferd.SpecifiedSupplyChainTradeTransaction.IncludedSupplyChainTradeLineItem)
                {
                    var vPos = new Position { ID = Guid.NewGuid(), DokumentID = vDok.ID, Dokument = vDok, Ustprozent = 0.0M };
                    if (vItem?.SpecifiedTradeProduct != null)
                    {
                        vPos.Name = vItem?.SpecifiedTradeProduct?.Name?.FirstOrDefault()?.Value;
                        vPos.Beschreibung = vItem?.SpecifiedTradeProduct?.Description?.FirstOrDefault()?.Value;
                    }
                    if (vItem?.AssociatedDocumentLineDocument != null)
                    {
                        // The line ID is written as Index.ToString(), so it normally parses back.
                        // When it does not parse, Index keeps its default.
                        if (int.TryParse(vItem?.AssociatedDocumentLineDocument.LineID?.Value, out var vIndex))
                        {
                            vPos.Index = vIndex;
                        }
                    }
                    if (vItem?.SpecifiedSupplyChainTradeSettlement?.SpecifiedTradeSettlementMonetarySummation != null)
                    {
                        // The line total is parsed from the amount's string form with an invariant
                        // culture helper, not taken from the decimal Value the header totals use.
                        vPos.NettoGesamt = vItem?.SpecifiedSupplyChainTradeSettlement?.SpecifiedTradeSettlementMonetarySummation
                            .LineTotalAmount?.FirstOrDefault()?.ValueStr.ToDecimalInvariantCulture();
                        var vApplicableTradeTax = vItem?.SpecifiedSupplyChainTradeSettlement?.ApplicableTradeTax.FirstOrDefault()?.ApplicablePercent;
                        if (vApplicableTradeTax?.Value != null)
                        {
                            // A rate of 0 skips the division, leaving the default 0.0M. A rate of
                            // 7 is divided to 0.07 and rounded to two decimals.
                            if (vItem?.SpecifiedSupplyChainTradeSettlement?.ApplicableTradeTax.FirstOrDefault()?.ApplicablePercent?.Value != 0.0M)
                            {
                                var vUstProzent = (vItem?.SpecifiedSupplyChainTradeSettlement?.ApplicableTradeTax.FirstOrDefault()?.ApplicablePercent?.Value) /
                                              vPercentValueK;
                                if (vUstProzent != null)
                                {
                                    vPos.Ustprozent = Math.Round(vUstProzent.Value, 2);
                                }
                            }
                        }
                    }
                    if (vItem?.SpecifiedSupplyChainTradeAgreement != null)
                    {
                        var vGrossPriceProduct = vItem?.SpecifiedSupplyChainTradeAgreement.GrossPriceProductTradePrice?.FirstOrDefault();
                        if (vGrossPriceProduct != null)
                        {
                            // The gross price per unit becomes Position.Netto, which is the base
                            // for the discount calculation below.
                            vPos.Netto = vItem?.SpecifiedSupplyChainTradeAgreement.GrossPriceProductTradePrice?.FirstOrDefault()
                                ?.ChargeAmount?.FirstOrDefault()?.Value;
                        }

                        var vNetPriceProduct = vItem?.SpecifiedSupplyChainTradeAgreement.GrossPriceProductTradePrice?.FirstOrDefault();
                        if (vNetPriceProduct != null)
                        {
                            var vNetPrice = vItem?.SpecifiedSupplyChainTradeAgreement.NetPriceProductTradePrice?.FirstOrDefault()
                                ?.ChargeAmount?.FirstOrDefault()?.Value;
                            if (vNetPrice != null)
                            {
                                if (vPos.NettoGesamt != null)
                                {
                                    if (vPos.Netto != 0.0M)
                                    {
                                        // Example: gross price 100 and net price 90 give 1 -
                                        // 90/100 = 0.1 as Rabattprozent. A gross price of 0 skips
                                        // the division and leaves Rabattprozent unset.
                                        vPos.Rabattprozent = vRabattValueK - vNetPrice / vPos.Netto;
                                    }
                                }
                            }
                        }
                        // The billed quantity is only read inside the trade agreement branch. A
                        // line item without an agreement keeps Menge unset even when a delivery
                        // quantity exists.
                        if (vItem?.SpecifiedSupplyChainTradeDelivery?.BilledQuantity != null)
                            vPos.Menge = vItem?.SpecifiedSupplyChainTradeDelivery.BilledQuantity.Value;
                    }

                    vDok.Position.Add(vPos);
                }

                // Recalculation runs only when the XML has line items. This is the Calc(true)
                // variant, whereas the writer calls Calc(false) before reading totals.
                vDok.Calc(true);
            }

            return vDok;
        }

        /// <summary>
        /// Builds the invoice from pDok in the basic profile. Buyer data comes from the document,
        /// and seller data and bank details come from AppDataSettings.AppSettings. The result is
        /// only an in-memory object graph; serialization happens in the callers.
        /// </summary>
        internal static CrossIndustryDocumentType MakeZugferdInvoice(Dokument pDok)
        {
            const int vPercentValueK = 100;

            // Recalculates the document from its cached positions (as the positions below are
            // read) before anything is read from it, so the totals reflect its current state.
            pDok.Calc(false);

            var vZugFerd = new CrossIndustryDocumentType
            {
                SpecifiedExchangedDocumentContext = new ExchangedDocumentContextType(),
                HeaderExchangedDocument = new ExchangedDocumentType(),
                SpecifiedSupplyChainTradeTransaction = new SupplyChainTradeTransactionType()
            };

            // The test indicator is always false, and the guideline ID is fixed, so every invoice
            // is declared with the same profile.
            vZugFerd.SpecifiedExchangedDocumentContext.TestIndicator = new IndicatorType {Item = false};
            vZugFerd.SpecifiedExchangedDocumentContext.GuidelineSpecifiedDocumentContextParameter =
                new[] {new DocumentContextParameterType {ID = new IDType { Value = "urn:ferd:CrossIndustryDocument:invoice:1p0:basic"}}};

            var vInvoiceId = new IDType {Value = pDok.Name};
            vZugFerd.HeaderExchangedDocument.ID = vInvoiceId;
            vZugFerd.HeaderExchangedDocument.Name = MakeTextArr(pDok.Betreff);
            // The type code and language are constant for every document.
            vZugFerd.HeaderExchangedDocument.TypeCode = new DocumentCodeType { Value = "380" };
            vZugFerd.HeaderExchangedDocument.LanguageID = new[] { new IDType { Value = "de" } };
            var vIssueDateTime = MakeZugferdDateTime(pDok.Datum);
            vZugFerd.HeaderExchangedDocument.IssueDateTime = vIssueDateTime;

            // Information on the trading partners
            var vSupplyChainTradeAgreement = new SupplyChainTradeAgreementType
            {
                BuyerTradeParty = new TradePartyType
                {
                    Name = MakeText(pDok.KundenBezeichnung),
                    PostalTradeAddress = new TradeAddressType
                    {
                        CityName = MakeText(pDok.AdrOrt),
                        CountryID = GetCountry(pDok.AdrLand),
                        LineOne = MakeText(pDok.AdrStrasse),
                        LineTwo = MakeText(pDok.AdrPostfach)
                    },
                    SpecifiedTaxRegistration = new[]
                        {
                            new TaxRegistrationType {ID = new IDType {Value = pDok.Uid, schemeID = "VA"}},
                            new TaxRegistrationType {ID = new IDType {Value = pDok.Steuernummer, schemeID = "FC"}}
                        }
                },
                SellerTradeParty = new TradePartyType
                {
                    Name = MakeText(AppDataSettings.AppSettings.MandantName),
                    PostalTradeAddress = new TradeAddressType
                    {
                        CityName = MakeText(AppDataSettings.AppSettings.MandantOrt),
                        CountryID = GetCountry(AppDataSettings.AppSettings.MandantLand),
                        LineOne = MakeText(AppDataSettings.AppSettings.MandantAnschrift),
                        LineTwo = MakeText(AppDataSettings.AppSettings.MandantPostfach)
                    },
                    SpecifiedTaxRegistration = new[]
                        {
                            new TaxRegistrationType {ID = new IDType {Value = AppDataSettings.AppSettings.MandantUid,
                                                      schemeID = "VA"}},
                            new TaxRegistrationType {ID = new IDType {Value = AppDataSettings.AppSettings.MandantSteuernummer,
                                                      schemeID = "FC"}}
                        }
                }
            };
            // The buyer contact is only added when a company is set. The reader relies on this to
            // decide between Firma and the split personal name.
            if (!string.IsNullOrWhiteSpace(pDok.Firma))
            {
                vSupplyChainTradeAgreement.BuyerTradeParty.DefinedTradeContact =
                    new[] {new TradeContactType {DepartmentName = MakeText(pDok.Firma)}};
            }

            vZugFerd.SpecifiedSupplyChainTradeTransaction.ApplicableSupplyChainTradeAgreement =
                new[] { vSupplyChainTradeAgreement };

            // Delivery details
            var vSupplyChainTradeDelivery = new SupplyChainTradeDeliveryType
            {
                ActualDeliverySupplyChainEvent = new[]
                {
                    MakeZugferdDateTime(pDok.Leistungsdatum ?? pDok.Datum) }
            };

            vZugFerd.SpecifiedSupplyChainTradeTransaction.ApplicableSupplyChainTradeDelivery = vSupplyChainTradeDelivery;

            // Payment information
            // VAT
            var vVatSum = new List<TradeTaxType>();
            // The VAT breakdown is recalculated right before it is read. This keeps the per-rate
            // entries in step with the current positions rather than a stale list.
            pDok.CalcUStItemList();
            foreach (var vItem in pDok.UStItemList)
            {
                // Each UStItem becomes one trade tax entry. The net amount serves as both basis
                // and line total basis, and the stored fraction is scaled back to a percentage, so
                // 0.19 becomes 19.
                vVatSum.Add(new TradeTaxType
                {
                    BasisAmount = GetAmount(vItem.Netto),
                    LineTotalBasisAmount = GetAmount(vItem.Netto),
                    ApplicablePercent = new PercentType{Value = vItem.Prozent * vPercentValueK},
                    TypeCode = new TaxTypeCodeType {Value = "VAT"},
                    CalculatedAmount = GetAmount(vItem.Betrag),
                    CategoryCode = new TaxCategoryCodeType{Value = "S"}
                });
            }

            // Payment means
            // Invoice's reference number
            // Totals for the document
            var vApplicableSupplyChainTradeSettlement = new SupplyChainTradeSettlementType
            {
                ApplicableTradeTax = vVatSum.ToArray(),
                InvoiceCurrencyCode = new CodeType {Value = CurrencyIdK},
                PaymentReference = MakeTextArr(pDok.Referenz),
                SpecifiedTradeSettlementPaymentMeans = new[]
                    {
                        new TradeSettlementPaymentMeansType
                        {
                            // The payment means code is constant, and the bank name, BIC, account
                            // holder and IBAN all come from the seller settings.
                            TypeCode = new PaymentMeansCodeType {Value = "42"},
                            PayeeSpecifiedCreditorFinancialInstitution = new CreditorFinancialInstitutionType
                            {
                                Name = MakeText(AppDataSettings.AppSettings.MandantBankName),
                                BICID = new IDType {Value = AppDataSettings.AppSettings.MandantBic}
                            },
                            PayeePartyCreditorFinancialAccount = new CreditorFinancialAccountType
                            {
                                AccountName = MakeText(AppDataSettings.AppSettings.MandantKontoInhaber),
                                IBANID = new IDType {Value = AppDataSettings.AppSettings.MandantIban}
                            }
                        }
                    },
                SpecifiedTradeSettlementMonetarySummation = new TradeSettlementMonetarySummationType
                {
                    LineTotalAmount = GetAmount(pDok.Netto),
                    ChargeTotalAmount = GetAmount(0.0M),
                    AllowanceTotalAmount = GetAmount(0.0M),
                    TaxBasisTotalAmount = GetAmount(pDok.Netto),
                    TaxTotalAmount = GetAmount(pDok.Ust),
                    GrandTotalAmount = GetAmount(pDok.Brutto)
                }
            };
            vZugFerd.SpecifiedSupplyChainTradeTransaction.ApplicableSupplyChainTradeSettlement =
                vApplicableSupplyChainTradeSettlement;

            // Document positions
            var vTradeTab = new List<SupplyChainTradeLineItemType>();
            // Each position becomes one line item. Its LineID is the position's Index as a string,
            // which the reader parses back to an int.
            foreach (var vPos in pDok.PositionList)
            {
                var vItem = new SupplyChainTradeLineItemType();

                vItem.SpecifiedTradeProduct = new TradeProductType {Name = MakeTextArr(vPos.Name), Description = MakeTextArr(vPos.Beschreibung)};
                vItem.AssociatedDocumentLineDocument = new DocumentLineDocumentType {LineID = new IDType {Value = vPos.Index.ToString()}};
                vItem.SpecifiedSupplyChainTradeSettlement = new SupplyChainTradeSettlementType
                {
                    SpecifiedTradeSettlementMonetarySummation = new TradeSettlementMonetarySummationType
                    {
                        LineTotalAmount = GetAmount(vPos.NettoGesamt)
                    },
                    ApplicableTradeTax = new[]
                    {
                        new TradeTaxType
                        {
                            TypeCode = new TaxTypeCodeType{Value = "VAT"}, 
                            CategoryCode = new TaxCategoryCodeType { Value = "S" },
                            ApplicablePercent = new PercentType { Value = (vPos.Ustprozent * vPercentValueK).GetRounded2()}
                        }
                    }
                };

                vItem.SpecifiedSupplyChainTradeAgreement = new SupplyChainTradeAgreementType
                {
                    GrossPriceProductTradePrice = new[] { new TradePriceType { ChargeAmount = GetAmount4(vPos.Netto.GetRounded2()) } },
                    NetPriceProductTradePrice = new[] { new TradePriceType { ChargeAmount = GetAmount4(vPos.NettoRabattiert.GetRounded2()) } }
                };

                vItem.SpecifiedSupplyChainTradeDelivery = new SupplyChainTradeDeliveryType
                {
                    BilledQuantity = new QuantityType { Value = vPos.Menge ?? 1.0M, unitCode = "C62" }
                };

                vTradeTab.Add(vItem);
            }

            vZugFerd.SpecifiedSupplyChainTradeTransaction.IncludedSupplyChainTradeLineItem = vTradeTab.ToArray();
            return vZugFerd;
        }

        /// <summary>
        /// Get the request amount
        /// </summary>
        /// <param name="pValue"></param>
        /// <returns></returns>
        private static AmountType[] GetAmount(decimal? pValue)
        {
            // The nullable value first goes through GetRounded2, and the result is then passed to
            // Math.Round with 18 decimals. The amount is wrapped in a one-element array in the
            // fixed currency.
            return new [] {new AmountType { currencyID = CurrencyIdK, 
                                            Value = Math.Round(pValue.GetRounded2(), 18)}};
        }

        /// <summary>
        /// Same as GetAmount, but produces the AmountType4 type that the trade price ChargeAmount
        /// requires.
        /// </summary>
        private static AmountType4[] GetAmount4(decimal? pValue)
        {
            return new[] {new AmountType4 { currencyID = CurrencyIdK, 
                                            Value = Math.Round(pValue.GetRounded2(), 18)}};
        }

        /// <summary>
        /// Maps German country names to codes case-insensitively. Blank or unknown names, including
        /// spellings such as "oesterreich", fall back to "DE".
        /// </summary>
        private static CountryIDType GetCountry(string pAdrLand)
        {
            if (!string.IsNullOrWhiteSpace(pAdrLand))
            {
                if (pAdrLand.ToLower() == "deutschland")
                    return new CountryIDType { Value = "DE" };
                if (pAdrLand.ToLower() == "österreich")
                    return new CountryIDType { Value = "AT" };
                if (pAdrLand.ToLower() == "schweiz")
                    return new CountryIDType { Value = "CH" };
            }
            return new CountryIDType{Value = "DE"};
        }

        /// <summary>
        /// Expects exactly eight digits as year, month and day. A value in any other format makes
        /// ParseExact throw, and a missing date element returns null.
        /// </summary>
        private static DateTime? MakeDateTimeFromZugferd(MakeDateTime pDateTime)
        {
            DateTime? vDate = null;
            if (pDateTime?.Item != null)
            {
                var vValue = pDateTime.Item.Value;
                vDate = DateTime.ParseExact(vValue, "yyyyMMdd", CultureInfo.InvariantCulture);
            }
            return vDate;
        }

        private static string GetCountryFromZugferd(CountryIDType pCountryIdType)
        {
            // The default matches GetCountry's fallback, so an unknown or missing code round-trips
            // to "deutschland" and then back to "DE".
            var vValueStr = "deutschland";
            if (pCountryIdType?.Value?.ToLower() == "at")
                vValueStr = "österreich";
            else if (pCountryIdType?.Value?.ToLower() == "de")
                vValueStr = "deutschland";
            else if(pCountryIdType?.Value?.ToLower() == "ch")
                vValueStr = "schweiz";

            return vValueStr;
        }

        /// <summary>
        /// Builds the eight-digit date string by hand, with the month and day zero-padded to two
        /// digits. A four-digit year gives the fixed length that MakeDateTimeFromZugferd parses. A
        /// null date yields null, so the element is left out.
        /// </summary>
        private static MakeDateTime MakeZugferdDateTime(DateTime? pDateTime)
        {
            if (pDateTime != null)
                return new MakeDateTime()
                {
                    Item = new DateTimeTypeDateTimeString
                    {
                        Value = pDateTime.Value.Year + pDateTime.Value.Month.ToString("D2") + pDateTime.Value.Day.ToString("D2"),
                        format = "102"
                    }
                };
            return null;
        }

        /// <summary>
        /// Always returns a one-element array, even for null, so the element is present with an
        /// empty value rather than absent.
        /// </summary>
        private static TextType[] MakeTextArr(string pString)
        {
            return new[] { new TextType { Value = pString } };
        }

        private static TextType MakeText(string pString)
        {
            return new TextType { Value = pString };
        }

        /// <summary>
        /// Checks, if customer exists - and appends to document
        /// </summary>
        /// <param name="pDok"></param>
        /// <returns></returns>
        public static async Task CheckCustomerAndAdd(Dokument pDok)
        {
            // Matches customers only by Uid. A document without Uid matches no existing customer.
            var vKunde = AppDataSettings.AppData.KundeList.FirstOrDefault(pX => !string.IsNullOrEmpty(pDok.Uid) && pX.Uid == pDok.Uid);
            // An existing customer is only linked by ID, and its stored address and tax data are
            // not updated from the document.
            if (vKunde != null)
            {
                pDok.KundeID = vKunde.ID;
            }
            else
            {
                // The new customer gets its ID from CreateAsync. The document is linked to that ID
                // before the copied fields are saved with UpdateAsync.
                var vNewKunde = await KundeDal.CreateAsync();
                vNewKunde.Uid = pDok.Uid;
                vNewKunde.Vorname = pDok.Vorname;
                vNewKunde.Nachname = pDok.Nachname;
                // Only the fields that MakeDokumentFromZugferdInvoice can fill are copied. Uid is
                // copied as well, so a later document with the same non-empty Uid will match this
                // customer.
                vNewKunde.Firma = pDok.Firma;
                vNewKunde.AdrOrt = pDok.AdrOrt;
                vNewKunde.AdrLand = pDok.AdrLand;
                vNewKunde.AdrStrasse = pDok.AdrStrasse;
                vNewKunde.AdrPostfach = pDok.AdrPostfach;
                vNewKunde.Steuernummer = pDok.Steuernummer;

                pDok.KundeID = vNewKunde.ID;

                await KundeDal.UpdateAsync(vNewKunde);
            }
        }
    }
}
