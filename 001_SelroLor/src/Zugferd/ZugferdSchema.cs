/*
 * Defines the classes that XmlSerializer maps to and from a cross-industry invoice XML document,
 * whose root element is CrossIndustryDocument in the ferd invoice namespace. The root holds the
 * document context, the header document and the trade transaction. The transaction holds
 * agreements with seller and buyer, delivery, settlement with taxes, payment means and totals, and
 * line items that reuse the agreement, delivery and settlement types. Members only store values,
 * with no checks and no derived values, so callers fill in every total themselves. A null member
 * writes no element.
 */
namespace SelroLor.Zugferd
{
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TradeSettlementMonetarySummationType {
        
        /// <summary>
        /// Totals of one settlement, reached through
        /// SupplyChainTradeSettlementType.SpecifiedTradeSettlementMonetarySummation. Every total is
        /// an array, so each one may appear zero, one or several times in the XML.
        /// </summary>
        private AmountType[] lineTotalAmountField;
        
        /// <summary>
        /// Backing field of ChargeTotalAmount. Like every field here, it is null until set and is
        /// written only when it holds entries.
        /// </summary>
        private AmountType[] chargeTotalAmountField;
        
        /// <summary>
        /// Nothing in this class relates the totals to each other. No total is computed from the
        /// line items or from the allowance and charge totals.
        /// </summary>
        private AmountType[] allowanceTotalAmountField;
        
        /// <summary>
        /// TaxBasisTotalAmount, TaxTotalAmount and GrandTotalAmount are stored independently, so a
        /// caller that changes one must update the others itself.
        /// </summary>
        private AmountType[] taxBasisTotalAmountField;
        
        private AmountType[] taxTotalAmountField;
        
        /// <summary>
        /// Backing field of GrandTotalAmount. No check ties it to the tax basis and tax totals.
        /// </summary>
        private AmountType[] grandTotalAmountField;
        
        private AmountType[] totalPrepaidAmountField;
        
        /// <summary>
        /// Backing field of TotalAllowanceChargeAmount, kept apart from the separate allowance and
        /// charge totals above.
        /// </summary>
        private AmountType[] totalAllowanceChargeAmountField;
        
        /// <summary>
        /// Backing field of DuePayableAmount. It is not derived from GrandTotalAmount minus
        /// TotalPrepaidAmount; the caller sets it.
        /// </summary>
        private AmountType[] duePayableAmountField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("LineTotalAmount")]
        public AmountType[] LineTotalAmount {
            // Returns the stored array itself, not a copy, so changing its entries changes what is
            // serialized.
            get {
                return this.lineTotalAmountField;
            }
            // Accepts null or an empty array. With XmlElementAttribute on an array, each entry
            // becomes one LineTotalAmount element with no wrapper element, and a null or empty
            // array writes none.
            set {
                this.lineTotalAmountField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ChargeTotalAmount")]
        public AmountType[] ChargeTotalAmount {
            // On reading, the serializer collects every ChargeTotalAmount element into this array.
            // If the element is absent the property may stay null, so readers should check before
            // indexing.
            get {
                return this.chargeTotalAmountField;
            }
            set {
                this.chargeTotalAmountField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AllowanceTotalAmount")]
        public AmountType[] AllowanceTotalAmount {
            // No rule keeps these arrays the same length or in matching order. Each array is
            // serialized on its own.
            get {
                return this.allowanceTotalAmountField;
            }
            set {
                this.allowanceTotalAmountField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TaxBasisTotalAmount")]
        public AmountType[] TaxBasisTotalAmount {
            // Entries are written in array order, and on reading they keep the order of the
            // elements in the XML.
            get {
                return this.taxBasisTotalAmountField;
            }
            set {
                this.taxBasisTotalAmountField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TaxTotalAmount")]
        public AmountType[] TaxTotalAmount {
            // Two entries produce two consecutive TaxTotalAmount elements.
            get {
                return this.taxTotalAmountField;
            }
            set {
                this.taxTotalAmountField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("GrandTotalAmount")]
        public AmountType[] GrandTotalAmount {
            // Returns whatever the caller stored, including null, which leaves GrandTotalAmount
            // out of the document.
            get {
                return this.grandTotalAmountField;
            }
            set {
                this.grandTotalAmountField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TotalPrepaidAmount")]
        public AmountType[] TotalPrepaidAmount {
            // Plain pass-through, like every accessor in this file. Assigning a new array replaces
            // the old one completely.
            get {
                return this.totalPrepaidAmountField;
            }
            set {
                this.totalPrepaidAmountField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TotalAllowanceChargeAmount")]
        public AmountType[] TotalAllowanceChargeAmount {
            // Stored separately from AllowanceTotalAmount and ChargeTotalAmount, with no check
            // that it matches them.
            get {
                return this.totalAllowanceChargeAmountField;
            }
            set {
                this.totalAllowanceChargeAmountField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DuePayableAmount")]
        public AmountType[] DuePayableAmount {
            // Read and written like the other totals. Callers should expect null when the element
            // was missing from the input.
            get {
                return this.duePayableAmountField;
            }
            set {
                this.duePayableAmountField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SupplyChainTradeTransactionType {
        
        /// <summary>
        /// Transaction part of the document. Agreements form an array written as repeated
        /// ApplicableSupplyChainTradeAgreement elements. Delivery and settlement are single
        /// objects, so each produces at most one element.
        /// </summary>
        private SupplyChainTradeAgreementType[] applicableSupplyChainTradeAgreementField;
        
        /// <summary>
        /// This property has no XmlElementAttribute, so its element name is the property name,
        /// ApplicableSupplyChainTradeDelivery.
        /// </summary>
        private SupplyChainTradeDeliveryType applicableSupplyChainTradeDeliveryField;
        
        /// <summary>
        /// Holds the document-level settlement. Each line item carries its own
        /// SpecifiedSupplyChainTradeSettlement of the same type.
        /// </summary>
        private SupplyChainTradeSettlementType applicableSupplyChainTradeSettlementField;
        
        /// <summary>
        /// Line items in array order. Nothing here numbers them, so the caller must set LineID in
        /// each AssociatedDocumentLineDocument.
        /// </summary>
        private SupplyChainTradeLineItemType[] includedSupplyChainTradeLineItemField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ApplicableSupplyChainTradeAgreement")]
        public SupplyChainTradeAgreementType[] ApplicableSupplyChainTradeAgreement {
            // Returns the agreement array as stored. Seller and buyer live inside its entries, not
            // on this class.
            get {
                return this.applicableSupplyChainTradeAgreementField;
            }
            set {
                this.applicableSupplyChainTradeAgreementField = value;
            }
        }
        
        /// <remarks/>
        public SupplyChainTradeDeliveryType ApplicableSupplyChainTradeDelivery {
            // Returns the single delivery object, or null when no delivery element is written or
            // was read.
            get {
                return this.applicableSupplyChainTradeDeliveryField;
            }
            set {
                this.applicableSupplyChainTradeDeliveryField = value;
            }
        }
        
        /// <remarks/>
        public SupplyChainTradeSettlementType ApplicableSupplyChainTradeSettlement {
            // Setting this to null removes settlement, taxes, payment means and totals from the
            // written document in one step, because they all hang below it.
            get {
                return this.applicableSupplyChainTradeSettlementField;
            }
            set {
                this.applicableSupplyChainTradeSettlementField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("IncludedSupplyChainTradeLineItem")]
        public SupplyChainTradeLineItemType[] IncludedSupplyChainTradeLineItem {
            // Each entry is written as one IncludedSupplyChainTradeLineItem element, directly
            // inside the transaction element.
            get {
                return this.includedSupplyChainTradeLineItemField;
            }
            // The array is stored as given. Adding an item later means assigning a new, longer
            // array, because arrays cannot grow.
            set {
                this.includedSupplyChainTradeLineItemField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ExchangedDocumentType {
        
        /// <summary>
        /// Header document with identifier, names, type code, issue date, copy flag, languages,
        /// notes and effective period. Only Name, LanguageID and IncludedNote are arrays and may
        /// repeat.
        /// </summary>
        private IDType idField;
        
        /// <summary>
        /// Name is an array mapped with XmlElementAttribute, so several Name elements may follow
        /// each other directly.
        /// </summary>
        private TextType[] nameField;
        
        /// <summary>
        /// A single type code, written as one TypeCode element when it is set.
        /// </summary>
        private DocumentCodeType typeCodeField;

        /// <summary>
        /// Backing field of IssueDateTime. The same MakeDateTime type is used for the period start
        /// and end and for delivery events.
        /// </summary>
        private MakeDateTime _issueDateTimeField;
        
        /// <summary>
        /// CopyIndicator uses IndicatorType, the same type as TestIndicator in
        /// ExchangedDocumentContextType.
        /// </summary>
        private IndicatorType copyIndicatorField;
        
        /// <summary>
        /// Languages, written as repeated LanguageID elements in array order.
        /// </summary>
        private IDType[] languageIDField;
        
        /// <summary>
        /// Notes. Each NoteType keeps its text in a Content array, so one note may hold several
        /// texts.
        /// </summary>
        private NoteType[] includedNoteField;
        
        /// <summary>
        /// A period with StartDateTime and EndDateTime. Neither is checked against the other, so an
        /// end before the start is stored as given.
        /// </summary>
        private SpecifiedPeriodType effectiveSpecifiedPeriodField;
        
        /// <remarks/>
        public IDType ID {
            // Returns the stored IDType. A null ID writes no ID element inside the header.
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Name")]
        public TextType[] Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public DocumentCodeType TypeCode {
            get {
                return this.typeCodeField;
            }
            set {
                this.typeCodeField = value;
            }
        }
        
        /// <remarks/>
        public MakeDateTime IssueDateTime {
            // Returns the issue date object as stored, with no conversion or default.
            get {
                return this._issueDateTimeField;
            }
            set {
                this._issueDateTimeField = value;
            }
        }
        
        /// <remarks/>
        public IndicatorType CopyIndicator {
            get {
                return this.copyIndicatorField;
            }
            set {
                this.copyIndicatorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("LanguageID")]
        public IDType[] LanguageID {
            // Entries come back in the order their LanguageID elements appear in the XML.
            get {
                return this.languageIDField;
            }
            set {
                this.languageIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("IncludedNote")]
        public NoteType[] IncludedNote {
            // Returns the note array. A null or empty array writes no IncludedNote elements.
            get {
                return this.includedNoteField;
            }
            set {
                this.includedNoteField = value;
            }
        }
        
        /// <remarks/>
        public SpecifiedPeriodType EffectiveSpecifiedPeriod {
            // Returns the period object, or null when no EffectiveSpecifiedPeriod element is
            // written or was read.
            get {
                return this.effectiveSpecifiedPeriodField;
            }
            set {
                this.effectiveSpecifiedPeriodField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DocumentContextParameterType {
        
        /// <summary>
        /// One guideline parameter that holds only an ID. ExchangedDocumentContextType keeps an
        /// array of these in GuidelineSpecifiedDocumentContextParameter.
        /// </summary>
        private IDType idField;
        
        /// <remarks/>
        public IDType ID {
            // Returns the stored ID. If it is null, the parameter element is still written, but
            // without an ID child.
            get {
                return this.idField;
            }
            // Stores the value as given, with no check of its content.
            set {
                this.idField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute("CrossIndustryDocumentType", Namespace="urn:ferd:CrossIndustryDocument:invoice:1p0")]
    [System.Xml.Serialization.XmlRootAttribute("CrossIndustryDocument", Namespace="urn:ferd:CrossIndustryDocument:invoice:1p0", IsNullable=false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CrossIndustryDocumentType {
        
        /// <remarks/>
        public ExchangedDocumentContextType SpecifiedExchangedDocumentContext { get; set; }
        
        /// <remarks/>
        public ExchangedDocumentType HeaderExchangedDocument { get; set; }
        
        /// <remarks/>
        public SupplyChainTradeTransactionType SpecifiedSupplyChainTradeTransaction { get; set; }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ExchangedDocumentContextType {
        
        /// <remarks/>
        public IndicatorType TestIndicator { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("GuidelineSpecifiedDocumentContextParameter")]
        public DocumentContextParameterType[] GuidelineSpecifiedDocumentContextParameter { get; set; }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class NoteType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Content")]
        public TextType[] Content { get; set; }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SpecifiedPeriodType {
        
        /// <remarks/>
        public MakeDateTime StartDateTime { get; set; }
        
        /// <remarks/>
        public MakeDateTime EndDateTime { get; set; }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SupplyChainTradeAgreementType {
        
        /// <remarks/>
        public TradePartyType SellerTradeParty { get; set; }
        
        /// <remarks/>
        public TradePartyType BuyerTradeParty { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("GrossPriceProductTradePrice")]
        public TradePriceType[] GrossPriceProductTradePrice { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("NetPriceProductTradePrice")]
        public TradePriceType[] NetPriceProductTradePrice { get; set; }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TradePartyType {
        
        /// <remarks/>
        public TextType Name { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DefinedTradeContact")]
        public TradeContactType[] DefinedTradeContact { get; set; }
        
        /// <remarks/>
        public TradeAddressType PostalTradeAddress { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SpecifiedTaxRegistration")]
        public TaxRegistrationType[] SpecifiedTaxRegistration { get; set; }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TradeContactType {
        
        /// <remarks/>
        public TextType DepartmentName { get; set; }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TradeAddressType {
        
        /// <remarks/>
        public TextType LineOne { get; set; }
        
        /// <remarks/>
        public TextType LineTwo { get; set; }
        
        /// <remarks/>
        public TextType CityName { get; set; }
        
        /// <remarks/>
        public CountryIDType CountryID { get; set; }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TaxRegistrationType {
        
        /// <remarks/>
        public IDType ID { get; set; }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SupplyChainTradeDeliveryType {
        
        /// <remarks/>
        public QuantityType BilledQuantity { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ActualDeliverySupplyChainEvent")]
        public MakeDateTime[] ActualDeliverySupplyChainEvent { get; set; }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SupplyChainTradeSettlementType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("PaymentReference")]
        public TextType[] PaymentReference { get; set; }
        
        /// <remarks/>
        public CodeType InvoiceCurrencyCode { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SpecifiedTradeSettlementPaymentMeans")]
        public TradeSettlementPaymentMeansType[] SpecifiedTradeSettlementPaymentMeans { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ApplicableTradeTax")]
        public TradeTaxType[] ApplicableTradeTax { get; set; }
        
        /// <remarks/>
        public TradeSettlementMonetarySummationType SpecifiedTradeSettlementMonetarySummation { get; set; }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TradeTaxType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CalculatedAmount")]
        public AmountType[] CalculatedAmount { get; set; }
        
        /// <remarks/>
        public TaxTypeCodeType TypeCode { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("BasisAmount")]
        public AmountType[] BasisAmount { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("LineTotalBasisAmount")]
        public AmountType[] LineTotalBasisAmount { get; set; }
        
        /// <remarks/>
        public TaxCategoryCodeType CategoryCode { get; set; }
        
        /// <remarks/>
        public PercentType ApplicablePercent { get; set; }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TradeSettlementPaymentMeansType {
        
        /// <remarks/>
        public PaymentMeansCodeType TypeCode { get; set; }
        
        /// <remarks/>
        public CreditorFinancialAccountType PayeePartyCreditorFinancialAccount { get; set; }
        
        /// <remarks/>
        public CreditorFinancialInstitutionType PayeeSpecifiedCreditorFinancialInstitution { get; set; }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CreditorFinancialAccountType {
        
        /// <remarks/>
        public IDType IBANID { get; set; }
        
        /// <remarks/>
        public TextType AccountName { get; set; }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CreditorFinancialInstitutionType {
        
        /// <remarks/>
        public IDType BICID { get; set; }
        
        /// <remarks/>
        public TextType Name { get; set; }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SupplyChainTradeLineItemType {
        
        /// <remarks/>
        public DocumentLineDocumentType AssociatedDocumentLineDocument { get; set; }
        
        /// <remarks/>
        public SupplyChainTradeAgreementType SpecifiedSupplyChainTradeAgreement { get; set; }
        
        /// <remarks/>
        public SupplyChainTradeDeliveryType SpecifiedSupplyChainTradeDelivery { get; set; }
        
        /// <remarks/>
        public SupplyChainTradeSettlementType SpecifiedSupplyChainTradeSettlement { get; set; }
        
        /// <remarks/>
        public TradeProductType SpecifiedTradeProduct { get; set; }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DocumentLineDocumentType {
        
        /// <remarks/>
        public IDType LineID { get; set; }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TradePriceType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ChargeAmount")]
        public AmountType4[] ChargeAmount { get; set; }
    }
    
    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:12")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TradeProductType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Name")]
        public TextType[] Name { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Description")]
        public TextType[] Description { get; set; }
    }
}
