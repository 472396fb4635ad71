/*
 * Reads an XML order export, shows one grid row per child element of the root Orders element, and
 * turns the selected rows into invoice documents. WindowLoaded loads the file and builds the rows,
 * keeping each row's XmlNode so the import can read every field later. BtnImportClick groups the
 * selected rows by OrderID, finds or creates a customer and an invoice per group, appends one
 * position per row, recalculates and saves the document, and finally reloads AppData. CreateKunde
 * builds a new customer from the first row of a group when none with the generated name exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;

namespace SelroLor.Forms
{
    public partial class ImportXmlRechnungWindow
    {
        private readonly string _importPath;
        /// <summary>
        /// Filled in WindowLoaded and bound to the grid; the import reads the grid's selection
        /// rather than this list.
        /// </summary>
        private readonly List<ImportVorlagenViewItem> _mainDataList = new List<ImportVorlagenViewItem>();

        /// <summary>
        /// One order line: Name shows the company, Position the product and Betrag the extended
        /// amount, while XmlNode keeps the whole record for the import.
        /// </summary>
        internal class ImportVorlagenViewItem
        {
            public string OrderDetailsId { get; set; }
            public string Name { get; set; }
            public string Position { get; set; }
            public decimal? Betrag { get; set; }
            public XmlNode XmlNode { get; set; }
        }

        public ImportXmlRechnungWindow(string pImportPath)
        {
            _importPath = pImportPath;
            InitializeComponent();
        }

        private void WindowLoaded(object pSender, RoutedEventArgs pE)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;


                tbVorlagenPfad.Text = _importPath;

                var doc = new XmlDocument();
                // With no resolver, the document loads no external resources such as DTDs or
                // entities referenced by the file.
                doc.XmlResolver = null;
                doc.Load(_importPath);
                // Each child element of the root Orders element is one order line; lines are later
                // combined into one invoice when they share an OrderID.
                var vRechnungen = doc.SelectNodes("/Orders/*");
                if (vRechnungen != null)
                {
                    foreach (var xmlRecord in from XmlNode xmlRecord in vRechnungen select xmlRecord)
                    {
                        // Missing elements give null fields instead of an error; company and
                        // product names are HTML-decoded, the ID and amount are not.
                        _mainDataList.Add(new ImportVorlagenViewItem
                        {
                            OrderDetailsId = xmlRecord["OrderDetailsID"]?.InnerText,
                            Name = WebUtility.HtmlDecode(xmlRecord["Company"]?.InnerText),
                            Position = WebUtility.HtmlDecode(xmlRecord["ProductName"]?.InnerText),
                            Betrag = xmlRecord["ExtendedAmount"]?.InnerText.ToDecimal(),
                            XmlNode = xmlRecord
                        });
                    }
                }

                mainDataGrid.ItemsSource = _mainDataList;
                mainDataGrid.SelectAll();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Builds a company-type customer from one XML record and saves it with KundeDal.Update.
        /// Optional elements are HTML-decoded and copied only when present, but BillTo_Country,
        /// BillTo_Telephone and CustomerID are read without a null check, so a record lacking one
        /// of them throws and the import stops in its catch block.
        /// </summary>
        private static Kunde CreateKunde(string pName, XmlNode pXmlrecord)
        {
            var vKd = KundeDal.Create();
            vKd.LastDateChanged = DateTime.Now;
            vKd.LiefIstAdr = false;
            vKd.Typ = Enum.GetName(typeof(KundeTyp), KundeTyp.Firma);
            vKd.Registerdatum = DateTime.Now;
            vKd.Name = pName;
            var vCompany = pXmlrecord["Company"];
            if (vCompany != null)
            {
                vKd.Firma = WebUtility.HtmlDecode(vCompany.InnerText);
            }
            var vAnrede = pXmlrecord["BillTo_Prefix"];
            if (vAnrede != null)
            {
                vKd.Anrede = WebUtility.HtmlDecode(vAnrede.InnerText);
            }
            var vTitel = pXmlrecord["BillTo_Titel"];
            if (vTitel != null)
            {
                vKd.Titel = WebUtility.HtmlDecode(vTitel.InnerText);
            }
            var vVorname = pXmlrecord["BillTo_FirstName"];
            if (vVorname != null)
            {
                vKd.Vorname = WebUtility.HtmlDecode(vVorname.InnerText);
            }
            var vNachname = pXmlrecord["BillTo_LastName"];
            if (vNachname != null)
            {
                vKd.Nachname = WebUtility.HtmlDecode(vNachname.InnerText);
            }
            var vEmail = pXmlrecord["BillTo_Email"];
            if (vEmail != null)
            {
                vKd.Email = WebUtility.HtmlDecode(vEmail.InnerText);
            }
            var vHomepage = pXmlrecord["BillTo_Website"];
            if (vHomepage != null)
            {
                vKd.Homepage = WebUtility.HtmlDecode(vHomepage.InnerText);
            }
            var vStrasse = pXmlrecord["BillTo_Street"];
            if (vStrasse != null)
            {
                vKd.AdrStrasse = WebUtility.HtmlDecode(vStrasse.InnerText);
            }
            var vOrt = pXmlrecord["BillTo_City"];
            if (vOrt != null)
            {
                vKd.AdrOrt = WebUtility.HtmlDecode(vOrt.InnerText);
            }
            var vPlz = pXmlrecord["BillTo_PostalCode"];
            if (vPlz != null)
            {
                vKd.AdrPlz = WebUtility.HtmlDecode(vPlz.InnerText);
            }

            var vUid = pXmlrecord["TaxIdentNumber"];
            if (vUid != null)
            {
                // The tax number is copied as stored, without HTML decoding.
                vKd.Uid = vUid.InnerText;
            }

            // KeineUSt becomes true only when CustomerTax is exactly 0; any other text, such as
            // 20, makes it false, and a missing element leaves it as KundeDal.Create set it.
            if (pXmlrecord["CustomerTax"] != null)
            {
                vKd.KeineUSt = pXmlrecord["CustomerTax"].InnerText == "0";
            }

            var vAdrLand = pXmlrecord["BillTo_Country"].InnerText;
            // Three numeric country codes are replaced by localized country names; any other value
            // is stored unchanged as the country.
            switch (vAdrLand)
            {
                case "13":
                    vKd.AdrLand = SelroLor.Resources.Localization.Resources.Österreich;
                    break;
                case "53":
                    vKd.AdrLand = SelroLor.Resources.Localization.Resources.Deutschland;
                    break;
                case "40":
                    vKd.AdrLand = SelroLor.Resources.Localization.Resources.Schweiz;
                    break;
                default:
                    vKd.AdrLand = vAdrLand;
                    break;
            }
            vKd.Telefon = pXmlrecord["BillTo_Telephone"].InnerText;
            // Feld3 keeps the CustomerID from the XML and is copied into each new invoice's
            // KundeFeld3.
            vKd.Feld3 = pXmlrecord["CustomerID"].InnerText;
            vKd.Gruppe = "Shop";
            KundeDal.Update(vKd, null);
            return vKd;
        }

        private void BtnImportClick(object pSender, RoutedEventArgs pE)
        {
            // Tax rates arrive as whole percentages and are divided by this, so ShipTax 20 becomes
            // 0.20.
            const int vMwStMulitplikator = 100;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;

                // Rows are grouped by the OrderID text; groups run in string order of OrderID, and
                // rows within a group in string order of RecordID, so RecordID 10 sorts before 9.
                foreach (var vGroup in from x in mainDataGrid.SelectedItems.Cast<ImportVorlagenViewItem>()
                                       group x by x.XmlNode["OrderID"]?.InnerText
                                       into vG
                                       select new { Order = vG.Key, Nodes = (from pX in vG orderby pX.XmlNode["RecordID"]?.InnerText select pX).ToList() }
                                           into pX
                                           orderby pX.Order
                                           select pX)
                {
                    // The first row of each group serves as the order header for customer data and
                    // payment type.
                    var vOrderHeader = vGroup.Nodes.FirstOrDefault()?.XmlNode;

                    //Kunde importieren
                    var vKundeNummer = $"XML-Import {SelroLor.Resources.Localization.Resources.Customer} {vOrderHeader?["CustomerID"]?.InnerText}";
                    // A customer whose Name equals the generated text, which includes the
                    // CustomerID, is reused; CreateKunde runs only when AppData.KundeList has no
                    // such entry.
                    var vKunde = AppData.KundeList.FirstOrDefault(pX => pX.Name == vKundeNummer) ?? CreateKunde(vKundeNummer, vOrderHeader);

                    var vDokname = $"XML-Import {SelroLor.Resources.Localization.Resources.Order} {vOrderHeader?["OrderID"]?.InnerText}";
                    // An earlier import of the order is found by Feld3, which a new document
                    // gets below.
                    var vDokument = AppData.DokumentList.FirstOrDefault(pX => pX.Feld3 == vDokname);
                    // A new invoice copies the customer's name, address, tax fields and Feld3 at
                    // creation; an existing one keeps its header and only receives the positions
                    // added below.
                    if (vDokument == null)
                    {
                        vDokument = DokumentDal.Create(DokumentTyp.Rechnung);
                        vDokument.KundeID = vKunde.ID;
                        vDokument.Feld3 = vDokname;
                        vDokument.Datum = DateTime.Now.Date;
                        vDokument.Anrede = vKunde.Anrede;
                        vDokument.Firma = vKunde.Firma;
                        vDokument.Vorname = vKunde.Vorname;
                        vDokument.Nachname = vKunde.Nachname;
                        vDokument.AdrStrasse = vKunde.AdrStrasse;
                        vDokument.AdrOrt = vKunde.AdrOrt;
                        vDokument.AdrPlz = vKunde.AdrPlz;
                        vDokument.AdrLand = vKunde.AdrLand;
                        vDokument.Uid = vKunde.Uid;
                        vDokument.KeineUSt = vKunde.KeineUSt;
                        vDokument.KundeFeld3 = vKunde.Feld3;
                        // Vorkasse and CreditCard are mapped to localized payment labels; any
                        // other payment type text, or null, goes into Feld1 unchanged.
                        switch (vOrderHeader?["PaymentType"]?.InnerText)
                        {
                            case "Vorkasse":
                                vDokument.Feld1 = SelroLor.Resources.Localization.Resources.Invoice;
                                break;
                            case "CreditCard":
                                vDokument.Feld1 = SelroLor.Resources.Localization.Resources.Kreditkarte;
                                break;
                            default:
                                vDokument.Feld1 = vOrderHeader?["PaymentType"]?.InnerText;
                                break;
                        }
                    }
                    foreach (var vItem in vGroup.Nodes)
                    {
                        var vNode = vItem.XmlNode;
                        // Positions are numbered after those already on the document, so an
                        // invoice with 3 positions gives the next row number 4.
                        var vPosition = PositionDal.Create(vDokument, vDokument.Position.Count + 1);
                        vPosition.Name = WebUtility.HtmlDecode(vNode["ProductName"]?.InnerText);
                        vPosition.IstPreisBrutto = false;
                        // Prices are net; RenewPreise is called only after net price, tax rate and
                        // quantity are set.
                        vPosition.Netto = vNode["UnitCost"]?.InnerText.ToDecimal();
                        vPosition.Ustprozent = vNode["ShipTax"]?.InnerText.ToDecimal() / vMwStMulitplikator;
                        vPosition.Menge = vNode["Quantity"]?.InnerText.ToDecimal();
                        vPosition.Feld3 = vNode["RecordID"]?.InnerText;
                        vPosition.RenewPreise();
                        var vArtikelNummer = vNode["ProductNumber"]?.InnerText;
                        // A row with a product number links to the product with that Artikelnummer
                        // and takes its description; a row without one links to the product
                        // numbered Coupon, using the Options text with each <br /> replaced by a
                        // space. No match leaves the position unlinked.
                        if (!string.IsNullOrWhiteSpace(vArtikelNummer))
                        {
                            var vProdukt = AppData.ProduktList.FirstOrDefault(pX => pX.Artikelnummer == vArtikelNummer);
                            if (vProdukt != null)
                            {
                                vPosition.ProduktID = vProdukt.ID;
                                vPosition.Beschreibung = vProdukt.Beschreibung;
                            }
                        }
                        else
                        {
                            var vProdukt = AppData.ProduktList.FirstOrDefault(pX => pX.Artikelnummer == "Coupon");
                            if (vProdukt != null)
                            {
                                vPosition.ProduktID = vProdukt.ID;
                                vPosition.Beschreibung = vNode["Options"]?.InnerText.Replace("<br />", " ");
                            }
                        }
                        PositionDal.Update(vPosition, vDokument.DokumentTyp);
                        vDokument.Position.Add(vPosition);
                    }

                    // Totals are computed once per group, after all its positions are added, and
                    // then the document is saved.
                    vDokument.Calc();
                    DokumentDal.Update(vDokument);

                }

                MessageBox.Show(string.Format(SelroLor.Resources.Localization.Resources.DieGewähltenRechnungenWurdeErfolgreichImportiert),
                                SelroLor.Resources.Localization.Resources.RechnungenImportiert, MessageBoxButton.OK,
                                MessageBoxImage.Information);

                AppSettings.Save();
                // AppData is reloaded once, after every group has been saved.
                AppData.Load();
                DialogResult = true;
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Cancel still saves application settings before closing with a false result.
        /// </summary>
        private void BtnAbbruchClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                AppSettings.Save();

                DialogResult = false;
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }
    }
}
