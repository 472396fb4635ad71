namespace SelroLor.UserControls.Localization {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class DokumentUserControlResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DokumentUserControlResource() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelroLor.UserControls.Localization.DokumentUserControlResource", typeof(DokumentUserControlResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string _1Kunde {
            get {
                return ResourceManager.GetString("_1Kunde", resourceCulture);
            }
        }
        
        public static string _2Produkt {
            get {
                return ResourceManager.GetString("_2Produkt", resourceCulture);
            }
        }
        
        public static string _3Texte {
            get {
                return ResourceManager.GetString("_3Texte", resourceCulture);
            }
        }
        
        public static string _4Kommentar {
            get {
                return ResourceManager.GetString("_4Kommentar", resourceCulture);
            }
        }
        
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        public static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        public static string Alternativ {
            get {
                return ResourceManager.GetString("Alternativ", resourceCulture);
            }
        }
        
        public static string Amount {
            get {
                return ResourceManager.GetString("Amount", resourceCulture);
            }
        }
        
        public static string AnhangAnzeigen {
            get {
                return ResourceManager.GetString("AnhangAnzeigen", resourceCulture);
            }
        }
        
        public static string AreYouSure {
            get {
                return ResourceManager.GetString("AreYouSure", resourceCulture);
            }
        }
        
        public static string AssignProdukt {
            get {
                return ResourceManager.GetString("AssignProdukt", resourceCulture);
            }
        }
        
        public static string AssignProduktTooltip {
            get {
                return ResourceManager.GetString("AssignProduktTooltip", resourceCulture);
            }
        }
        
        public static string Auftragsbest {
            get {
                return ResourceManager.GetString("Auftragsbest", resourceCulture);
            }
        }
        
        public static string BareingangRegistrierkasse {
            get {
                return ResourceManager.GetString("BareingangRegistrierkasse", resourceCulture);
            }
        }
        
        public static string BareinnahmenVerbuchen {
            get {
                return ResourceManager.GetString("BareinnahmenVerbuchen", resourceCulture);
            }
        }
        
        public static string BezahltAm {
            get {
                return ResourceManager.GetString("BezahltAm", resourceCulture);
            }
        }
        
        public static string BitteWählenSieEineDatei {
            get {
                return ResourceManager.GetString("BitteWählenSieEineDatei", resourceCulture);
            }
        }
        
        public static string BriefTooltip {
            get {
                return ResourceManager.GetString("BriefTooltip", resourceCulture);
            }
        }
        
        public static string BuchenSieZahlungenZuDiesemDokument {
            get {
                return ResourceManager.GetString("BuchenSieZahlungenZuDiesemDokument", resourceCulture);
            }
        }
        
        public static string Calculation {
            get {
                return ResourceManager.GetString("Calculation", resourceCulture);
            }
        }
        
        public static string ChangeStatus {
            get {
                return ResourceManager.GetString("ChangeStatus", resourceCulture);
            }
        }
        
        public static string Comment {
            get {
                return ResourceManager.GetString("Comment", resourceCulture);
            }
        }
        
        public static string Commission {
            get {
                return ResourceManager.GetString("Commission", resourceCulture);
            }
        }
        
        public static string CommissionTooltip {
            get {
                return ResourceManager.GetString("CommissionTooltip", resourceCulture);
            }
        }
        
        public static string CompletionTimeFrom {
            get {
                return ResourceManager.GetString("CompletionTimeFrom", resourceCulture);
            }
        }
        
        public static string CompletionTimeTo {
            get {
                return ResourceManager.GetString("CompletionTimeTo", resourceCulture);
            }
        }
        
        public static string ContributionMargin {
            get {
                return ResourceManager.GetString("ContributionMargin", resourceCulture);
            }
        }
        
        public static string CopyDokTooltip {
            get {
                return ResourceManager.GetString("CopyDokTooltip", resourceCulture);
            }
        }
        
        public static string Country {
            get {
                return ResourceManager.GetString("Country", resourceCulture);
            }
        }
        
        public static string CreateNewDokument {
            get {
                return ResourceManager.GetString("CreateNewDokument", resourceCulture);
            }
        }
        
        public static string CreateNewProdukt {
            get {
                return ResourceManager.GetString("CreateNewProdukt", resourceCulture);
            }
        }
        
        public static string CreateNewProduktTooltip {
            get {
                return ResourceManager.GetString("CreateNewProduktTooltip", resourceCulture);
            }
        }
        
        public static string CreateStornoDokuments {
            get {
                return ResourceManager.GetString("CreateStornoDokuments", resourceCulture);
            }
        }
        
        public static string CsvImport {
            get {
                return ResourceManager.GetString("CsvImport", resourceCulture);
            }
        }
        
        public static string Customer {
            get {
                return ResourceManager.GetString("Customer", resourceCulture);
            }
        }
        
        public static string CustomerSearch {
            get {
                return ResourceManager.GetString("CustomerSearch", resourceCulture);
            }
        }
        
        public static string DATEV {
            get {
                return ResourceManager.GetString("DATEV", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string DeleteDokuments {
            get {
                return ResourceManager.GetString("DeleteDokuments", resourceCulture);
            }
        }
        
        public static string DeleteTooltip {
            get {
                return ResourceManager.GetString("DeleteTooltip", resourceCulture);
            }
        }
        
        public static string DeliveryAddressTooltip {
            get {
                return ResourceManager.GetString("DeliveryAddressTooltip", resourceCulture);
            }
        }
        
        public static string Discount {
            get {
                return ResourceManager.GetString("Discount", resourceCulture);
            }
        }
        
        public static string DiscountAndReduction {
            get {
                return ResourceManager.GetString("DiscountAndReduction", resourceCulture);
            }
        }
        
        public static string DiscountTooltip {
            get {
                return ResourceManager.GetString("DiscountTooltip", resourceCulture);
            }
        }
        
        public static string DokumentDeleteTooltip {
            get {
                return ResourceManager.GetString("DokumentDeleteTooltip", resourceCulture);
            }
        }
        
        public static string DokumentEWiederherstellen {
            get {
                return ResourceManager.GetString("DokumentEWiederherstellen", resourceCulture);
            }
        }
        
        public static string Done {
            get {
                return ResourceManager.GetString("Done", resourceCulture);
            }
        }
        
        public static string DoneTooltip {
            get {
                return ResourceManager.GetString("DoneTooltip", resourceCulture);
            }
        }
        
        public static string Down {
            get {
                return ResourceManager.GetString("Down", resourceCulture);
            }
        }
        
        public static string DropDownProduktTooltip {
            get {
                return ResourceManager.GetString("DropDownProduktTooltip", resourceCulture);
            }
        }
        
        public static string Due {
            get {
                return ResourceManager.GetString("Due", resourceCulture);
            }
        }
        
        public static string DuplikatImSinneDesUStGUmsatzsteuerIstAuf0Ausgewiesen {
            get {
                return ResourceManager.GetString("DuplikatImSinneDesUStGUmsatzsteuerIstAuf0Ausgewiesen", resourceCulture);
            }
        }
        
        public static string EditKundeTooltip {
            get {
                return ResourceManager.GetString("EditKundeTooltip", resourceCulture);
            }
        }
        
        public static string EditProduktTooltip {
            get {
                return ResourceManager.GetString("EditProduktTooltip", resourceCulture);
            }
        }
        
        public static string EMail {
            get {
                return ResourceManager.GetString("EMail", resourceCulture);
            }
        }
        
        public static string EMailPdf {
            get {
                return ResourceManager.GetString("EMailPdf", resourceCulture);
            }
        }
        
        public static string EmailPdfTooltip {
            get {
                return ResourceManager.GetString("EmailPdfTooltip", resourceCulture);
            }
        }
        
        public static string ExportAssistent {
            get {
                return ResourceManager.GetString("ExportAssistent", resourceCulture);
            }
        }
        
        public static string Extratext {
            get {
                return ResourceManager.GetString("Extratext", resourceCulture);
            }
        }
        
        public static string Extratext2 {
            get {
                return ResourceManager.GetString("Extratext2", resourceCulture);
            }
        }
        
        public static string FinalBill {
            get {
                return ResourceManager.GetString("FinalBill", resourceCulture);
            }
        }
        
        public static string FinalBillTooltip {
            get {
                return ResourceManager.GetString("FinalBillTooltip", resourceCulture);
            }
        }
        
        public static string Firma {
            get {
                return ResourceManager.GetString("Firma", resourceCulture);
            }
        }
        
        public static string FirstName {
            get {
                return ResourceManager.GetString("FirstName", resourceCulture);
            }
        }
        
        public static string Footer {
            get {
                return ResourceManager.GetString("Footer", resourceCulture);
            }
        }
        
        public static string FreieFelder {
            get {
                return ResourceManager.GetString("FreieFelder", resourceCulture);
            }
        }
        
        public static string From {
            get {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }
        
        public static string Gross {
            get {
                return ResourceManager.GetString("Gross", resourceCulture);
            }
        }
        
        public static string Haupttext {
            get {
                return ResourceManager.GetString("Haupttext", resourceCulture);
            }
        }
        
        public static string Heading {
            get {
                return ResourceManager.GetString("Heading", resourceCulture);
            }
        }
        
        public static string InBonKopiert {
            get {
                return ResourceManager.GetString("InBonKopiert", resourceCulture);
            }
        }
        
        public static string Kalk {
            get {
                return ResourceManager.GetString("Kalk", resourceCulture);
            }
        }
        
        public static string KeineUSt {
            get {
                return ResourceManager.GetString("KeineUSt", resourceCulture);
            }
        }
        
        public static string Kopftext {
            get {
                return ResourceManager.GetString("Kopftext", resourceCulture);
            }
        }
        
        public static string KundeDropdownTooltip {
            get {
                return ResourceManager.GetString("KundeDropdownTooltip", resourceCulture);
            }
        }
        
        public static string KundeID {
            get {
                return ResourceManager.GetString("KundeID", resourceCulture);
            }
        }
        
        public static string KundeIDTooltip {
            get {
                return ResourceManager.GetString("KundeIDTooltip", resourceCulture);
            }
        }
        
        public static string Kundenreferenz {
            get {
                return ResourceManager.GetString("Kundenreferenz", resourceCulture);
            }
        }
        
        public static string Kundereferenz {
            get {
                return ResourceManager.GetString("Kundereferenz", resourceCulture);
            }
        }
        
        public static string LagerVerändern {
            get {
                return ResourceManager.GetString("LagerVerändern", resourceCulture);
            }
        }
        
        public static string LastName {
            get {
                return ResourceManager.GetString("LastName", resourceCulture);
            }
        }
        
        public static string LinkCustomer {
            get {
                return ResourceManager.GetString("LinkCustomer", resourceCulture);
            }
        }
        
        public static string LinkCustomerTooltip {
            get {
                return ResourceManager.GetString("LinkCustomerTooltip", resourceCulture);
            }
        }
        
        public static string Mahnung {
            get {
                return ResourceManager.GetString("Mahnung", resourceCulture);
            }
        }
        
        public static string MainGroup {
            get {
                return ResourceManager.GetString("MainGroup", resourceCulture);
            }
        }
        
        public static string MainText {
            get {
                return ResourceManager.GetString("MainText", resourceCulture);
            }
        }
        
        public static string Month {
            get {
                return ResourceManager.GetString("Month", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string Name2 {
            get {
                return ResourceManager.GetString("Name2", resourceCulture);
            }
        }
        
        public static string Netto {
            get {
                return ResourceManager.GetString("Netto", resourceCulture);
            }
        }
        
        public static string NewDokumentTooltip {
            get {
                return ResourceManager.GetString("NewDokumentTooltip", resourceCulture);
            }
        }
        
        public static string NewKunde {
            get {
                return ResourceManager.GetString("NewKunde", resourceCulture);
            }
        }
        
        public static string NewKundeTooltip {
            get {
                return ResourceManager.GetString("NewKundeTooltip", resourceCulture);
            }
        }
        
        public static string Nr {
            get {
                return ResourceManager.GetString("Nr", resourceCulture);
            }
        }
        
        public static string Nummer {
            get {
                return ResourceManager.GetString("Nummer", resourceCulture);
            }
        }
        
        public static string OAuftrag {
            get {
                return ResourceManager.GetString("OAuftrag", resourceCulture);
            }
        }
        
        public static string OffenenAuftrag {
            get {
                return ResourceManager.GetString("OffenenAuftrag", resourceCulture);
            }
        }
        
        public static string OffenerBetrag {
            get {
                return ResourceManager.GetString("OffenerBetrag", resourceCulture);
            }
        }
        
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        public static string OpenKunde {
            get {
                return ResourceManager.GetString("OpenKunde", resourceCulture);
            }
        }
        
        public static string OpenKundeTooltip {
            get {
                return ResourceManager.GetString("OpenKundeTooltip", resourceCulture);
            }
        }
        
        public static string OpenProdukt {
            get {
                return ResourceManager.GetString("OpenProdukt", resourceCulture);
            }
        }
        
        public static string OpenProduktTooltip {
            get {
                return ResourceManager.GetString("OpenProduktTooltip", resourceCulture);
            }
        }
        
        public static string OpenTooltip {
            get {
                return ResourceManager.GetString("OpenTooltip", resourceCulture);
            }
        }
        
        public static string OrderTooltip {
            get {
                return ResourceManager.GetString("OrderTooltip", resourceCulture);
            }
        }
        
        public static string Overall {
            get {
                return ResourceManager.GetString("Overall", resourceCulture);
            }
        }
        
        public static string Oversize {
            get {
                return ResourceManager.GetString("Oversize", resourceCulture);
            }
        }
        
        public static string OverwriteCustomer {
            get {
                return ResourceManager.GetString("OverwriteCustomer", resourceCulture);
            }
        }
        
        public static string OverwriteExistingCustomer {
            get {
                return ResourceManager.GetString("OverwriteExistingCustomer", resourceCulture);
            }
        }
        
        public static string Paid {
            get {
                return ResourceManager.GetString("Paid", resourceCulture);
            }
        }
        
        public static string Payment {
            get {
                return ResourceManager.GetString("Payment", resourceCulture);
            }
        }
        
        public static string PaymentTooltip {
            get {
                return ResourceManager.GetString("PaymentTooltip", resourceCulture);
            }
        }
        
        public static string Pdf {
            get {
                return ResourceManager.GetString("Pdf", resourceCulture);
            }
        }
        
        public static string Place {
            get {
                return ResourceManager.GetString("Place", resourceCulture);
            }
        }
        
        public static string Plz {
            get {
                return ResourceManager.GetString("Plz", resourceCulture);
            }
        }
        
        public static string PosDazuTooltip {
            get {
                return ResourceManager.GetString("PosDazuTooltip", resourceCulture);
            }
        }
        
        public static string PosDeleteTooltip {
            get {
                return ResourceManager.GetString("PosDeleteTooltip", resourceCulture);
            }
        }
        
        public static string Position {
            get {
                return ResourceManager.GetString("Position", resourceCulture);
            }
        }
        
        public static string PosNewTooltip {
            get {
                return ResourceManager.GetString("PosNewTooltip", resourceCulture);
            }
        }
        
        public static string PosSaveTooltip {
            get {
                return ResourceManager.GetString("PosSaveTooltip", resourceCulture);
            }
        }
        
        public static string PostDownTooltip {
            get {
                return ResourceManager.GetString("PostDownTooltip", resourceCulture);
            }
        }
        
        public static string PosUpTooltip {
            get {
                return ResourceManager.GetString("PosUpTooltip", resourceCulture);
            }
        }
        
        public static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        public static string ProduktSelectTooltip {
            get {
                return ResourceManager.GetString("ProduktSelectTooltip", resourceCulture);
            }
        }
        
        public static string PurchasePrice {
            get {
                return ResourceManager.GetString("PurchasePrice", resourceCulture);
            }
        }
        
        public static string Rabatte {
            get {
                return ResourceManager.GetString("Rabatte", resourceCulture);
            }
        }
        
        public static string Rechnungsausgangsbuch {
            get {
                return ResourceManager.GetString("Rechnungsausgangsbuch", resourceCulture);
            }
        }
        
        public static string Redo {
            get {
                return ResourceManager.GetString("Redo", resourceCulture);
            }
        }
        
        public static string Referenz {
            get {
                return ResourceManager.GetString("Referenz", resourceCulture);
            }
        }
        
        public static string RemoveAssignment {
            get {
                return ResourceManager.GetString("RemoveAssignment", resourceCulture);
            }
        }
        
        public static string RemoveAssignmentTooltip {
            get {
                return ResourceManager.GetString("RemoveAssignmentTooltip", resourceCulture);
            }
        }
        
        public static string RemoveProduktAssignment {
            get {
                return ResourceManager.GetString("RemoveProduktAssignment", resourceCulture);
            }
        }
        
        public static string RemoveProduktAssignmentTooltip {
            get {
                return ResourceManager.GetString("RemoveProduktAssignmentTooltip", resourceCulture);
            }
        }
        
        public static string Reports {
            get {
                return ResourceManager.GetString("Reports", resourceCulture);
            }
        }
        
        public static string Sachbearbeiter {
            get {
                return ResourceManager.GetString("Sachbearbeiter", resourceCulture);
            }
        }
        
        public static string Salutation {
            get {
                return ResourceManager.GetString("Salutation", resourceCulture);
            }
        }
        
        public static string SaveTooltip {
            get {
                return ResourceManager.GetString("SaveTooltip", resourceCulture);
            }
        }
        
        public static string Schlusstext {
            get {
                return ResourceManager.GetString("Schlusstext", resourceCulture);
            }
        }
        
        public static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        public static string Select2 {
            get {
                return ResourceManager.GetString("Select2", resourceCulture);
            }
        }
        
        public static string SelectTooltip {
            get {
                return ResourceManager.GetString("SelectTooltip", resourceCulture);
            }
        }
        
        public static string SortProduktDown {
            get {
                return ResourceManager.GetString("SortProduktDown", resourceCulture);
            }
        }
        
        public static string SortProduktTooltip {
            get {
                return ResourceManager.GetString("SortProduktTooltip", resourceCulture);
            }
        }
        
        public static string SpellChecking {
            get {
                return ResourceManager.GetString("SpellChecking", resourceCulture);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        public static string Storno {
            get {
                return ResourceManager.GetString("Storno", resourceCulture);
            }
        }
        
        public static string StornoDokument {
            get {
                return ResourceManager.GetString("StornoDokument", resourceCulture);
            }
        }
        
        public static string Street {
            get {
                return ResourceManager.GetString("Street", resourceCulture);
            }
        }
        
        public static string SupplierSearch {
            get {
                return ResourceManager.GetString("SupplierSearch", resourceCulture);
            }
        }
        
        public static string Surcharge {
            get {
                return ResourceManager.GetString("Surcharge", resourceCulture);
            }
        }
        
        public static string TableCount {
            get {
                return ResourceManager.GetString("TableCount", resourceCulture);
            }
        }
        
        public static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }
        
        public static string Texts {
            get {
                return ResourceManager.GetString("Texts", resourceCulture);
            }
        }
        
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        public static string ToChange {
            get {
                return ResourceManager.GetString("ToChange", resourceCulture);
            }
        }
        
        public static string Topic {
            get {
                return ResourceManager.GetString("Topic", resourceCulture);
            }
        }
        
        public static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        public static string UIDTooltip {
            get {
                return ResourceManager.GetString("UIDTooltip", resourceCulture);
            }
        }
        
        public static string Undo {
            get {
                return ResourceManager.GetString("Undo", resourceCulture);
            }
        }
        
        public static string Up {
            get {
                return ResourceManager.GetString("Up", resourceCulture);
            }
        }
        
        public static string Use {
            get {
                return ResourceManager.GetString("Use", resourceCulture);
            }
        }
        
        public static string VAT {
            get {
                return ResourceManager.GetString("VAT", resourceCulture);
            }
        }
        
        public static string VerbuchenSieDieseRechnungAlsBareingangÜberDieRegistrierkasse {
            get {
                return ResourceManager.GetString("VerbuchenSieDieseRechnungAlsBareingangÜberDieRegistrierkasse", resourceCulture);
            }
        }
        
        public static string WantToStornieren {
            get {
                return ResourceManager.GetString("WantToStornieren", resourceCulture);
            }
        }
        
        public static string Wareneing {
            get {
                return ResourceManager.GetString("Wareneing", resourceCulture);
            }
        }
        
        public static string WarningTooltip {
            get {
                return ResourceManager.GetString("WarningTooltip", resourceCulture);
            }
        }
        
        public static string WirklichWiederherstellen {
            get {
                return ResourceManager.GetString("WirklichWiederherstellen", resourceCulture);
            }
        }
        
        public static string Year {
            get {
                return ResourceManager.GetString("Year", resourceCulture);
            }
        }
        
        public static string ZahlartWählenUndBareingangInRegistrierkasseBuchen {
            get {
                return ResourceManager.GetString("ZahlartWählenUndBareingangInRegistrierkasseBuchen", resourceCulture);
            }
        }
        
        public static string Zahlungen {
            get {
                return ResourceManager.GetString("Zahlungen", resourceCulture);
            }
        }
        
        public static string ZahlungenBuchen {
            get {
                return ResourceManager.GetString("ZahlungenBuchen", resourceCulture);
            }
        }
        
        public static string ZUGFeRDRechnung {
            get {
                return ResourceManager.GetString("ZUGFeRDRechnung", resourceCulture);
            }
        }
    }
}
