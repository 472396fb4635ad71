using System;

namespace CyriVel.ElRechnung
{
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebinterface.at/schema/4p0/")]
    [System.Xml.Serialization.XmlRootAttribute("Invoice", Namespace="http://www.ebinterface.at/schema/4p0/", IsNullable=false)]
    public partial class InvoiceType {
        
        private SignatureType signatureField;
        
        private string invoiceNumberField;
        
        private System.DateTime invoiceDateField;
        
        private DeliveryType deliveryField;
        
        private BillerType billerField;
        
        private InvoiceRecipientType invoiceRecipientField;
        
        private OrderingPartyType orderingPartyField;
        
        private DetailsType detailsField;
        
        private ReductionAndSurchargeDetailsType reductionAndSurchargeDetailsField;
        
        private TaxType taxField;
        
        private decimal totalGrossAmountField;
        
        private PaymentMethodType paymentMethodField;
        
        private PaymentConditionsType paymentConditionsField;
        
        private PresentationDetailsType presentationDetailsField;
        
        private InvoiceRootExtensionType invoiceRootExtensionField;
        
        private string generatingSystemField;
        
        private string cancelledOriginalDocumentField;
        
        private DocumentTypeType documentTypeField;
        
        private CurrencyType invoiceCurrencyField;
        
        private bool manualProcessingField;
        
        private bool manualProcessingFieldSpecified;
        
        private string documentTitleField;
        
        private LanguageType languageField;
        
        private bool languageFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#")]
        public SignatureType Signature {
            get {
                return this.signatureField;
            }
            set {
                this.signatureField = value;
            }
        }
        
        public string InvoiceNumber {
            get {
                return this.invoiceNumberField;
            }
            set {
                this.invoiceNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime InvoiceDate {
            get {
                return this.invoiceDateField;
            }
            set {
                this.invoiceDateField = value;
            }
        }
        
        public DeliveryType Delivery {
            get {
                return this.deliveryField;
            }
            set {
                this.deliveryField = value;
            }
        }
        
        public BillerType Biller {
            get {
                return this.billerField;
            }
            set {
                this.billerField = value;
            }
        }
        
        public InvoiceRecipientType InvoiceRecipient {
            get {
                return this.invoiceRecipientField;
            }
            set {
                this.invoiceRecipientField = value;
            }
        }
        
        public OrderingPartyType OrderingParty {
            get {
                return this.orderingPartyField;
            }
            set {
                this.orderingPartyField = value;
            }
        }
        
        public DetailsType Details {
            get {
                return this.detailsField;
            }
            set {
                this.detailsField = value;
            }
        }
        
        public ReductionAndSurchargeDetailsType ReductionAndSurchargeDetails {
            get {
                return this.reductionAndSurchargeDetailsField;
            }
            set {
                this.reductionAndSurchargeDetailsField = value;
            }
        }
        
        public TaxType Tax {
            get {
                return this.taxField;
            }
            set {
                this.taxField = value;
            }
        }
        
        public decimal TotalGrossAmount {
            get {
                return this.totalGrossAmountField;
            }
            set {
                this.totalGrossAmountField = value;
            }
        }
        
        public PaymentMethodType PaymentMethod {
            get {
                return this.paymentMethodField;
            }
            set {
                this.paymentMethodField = value;
            }
        }
        
        public PaymentConditionsType PaymentConditions {
            get {
                return this.paymentConditionsField;
            }
            set {
                this.paymentConditionsField = value;
            }
        }
        
        public PresentationDetailsType PresentationDetails {
            get {
                return this.presentationDetailsField;
            }
            set {
                this.presentationDetailsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext")]
        public InvoiceRootExtensionType InvoiceRootExtension {
            get {
                return this.invoiceRootExtensionField;
            }
            set {
                this.invoiceRootExtensionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string GeneratingSystem {
            get {
                return this.generatingSystemField;
            }
            set {
                this.generatingSystemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string CancelledOriginalDocument {
            get {
                return this.cancelledOriginalDocumentField;
            }
            set {
                this.cancelledOriginalDocumentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public DocumentTypeType DocumentType {
            get {
                return this.documentTypeField;
            }
            set {
                this.documentTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public CurrencyType InvoiceCurrency {
            get {
                return this.invoiceCurrencyField;
            }
            set {
                this.invoiceCurrencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public bool ManualProcessing {
            get {
                return this.manualProcessingField;
            }
            set {
                this.manualProcessingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManualProcessingSpecified {
            get {
                return this.manualProcessingFieldSpecified;
            }
            set {
                this.manualProcessingFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string DocumentTitle {
            get {
                return this.documentTitleField;
            }
            set {
                this.documentTitleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public LanguageType Language {
            get {
                return this.languageField;
            }
            set {
                this.languageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LanguageSpecified {
            get {
                return this.languageFieldSpecified;
            }
            set {
                this.languageFieldSpecified = value;
            }
        }
    }
    
    
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="InvoiceRootExtensionType", Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv")]
    [System.Xml.Serialization.XmlRootAttribute("InvoiceRootExtension", Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv", IsNullable=false)]
    public partial class InvoiceRootExtensionType1 {
    }
    
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext")]
    [System.Xml.Serialization.XmlRootAttribute("InvoiceRootExtension", Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext", IsNullable=false)]
    public partial class InvoiceRootExtensionType {
        
        private InvoiceRootExtensionType1 invoiceRootExtensionField;
        
        private CustomType customField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv")]
        public InvoiceRootExtensionType1 InvoiceRootExtension {
            get {
                return this.invoiceRootExtensionField;
            }
            set {
                this.invoiceRootExtensionField = value;
            }
        }
        
        public CustomType Custom {
            get {
                return this.customField;
            }
            set {
                this.customField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext")]
    [System.Xml.Serialization.XmlRootAttribute("Custom", Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext", IsNullable=false)]
    public partial class CustomType {
        
        private System.Xml.XmlElement anyField;
        
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="PresentationDetailsExtensionType", Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv")]
    [System.Xml.Serialization.XmlRootAttribute("PresentationDetailsExtension", Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv", IsNullable=false)]
    public partial class PresentationDetailsExtensionType1 {
    }
    
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext")]
    [System.Xml.Serialization.XmlRootAttribute("PresentationDetailsExtension", Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext", IsNullable=false)]
    public partial class PresentationDetailsExtensionType {
        
        private PresentationDetailsExtensionType1 presentationDetailsExtensionField;
        
        private CustomType customField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv")]
        public PresentationDetailsExtensionType1 PresentationDetailsExtension {
            get {
                return this.presentationDetailsExtensionField;
            }
            set {
                this.presentationDetailsExtensionField = value;
            }
        }
        
        public CustomType Custom {
            get {
                return this.customField;
            }
            set {
                this.customField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="PaymentConditionsExtensionType", Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv")]
    [System.Xml.Serialization.XmlRootAttribute("PaymentConditionsExtension", Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv", IsNullable=false)]
    public partial class PaymentConditionsExtensionType1 {
    }
    
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext")]
    [System.Xml.Serialization.XmlRootAttribute("PaymentConditionsExtension", Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext", IsNullable=false)]
    public partial class PaymentConditionsExtensionType {
        
        private PaymentConditionsExtensionType1 paymentConditionsExtensionField;
        
        private CustomType customField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv")]
        public PaymentConditionsExtensionType1 PaymentConditionsExtension {
            get {
                return this.paymentConditionsExtensionField;
            }
            set {
                this.paymentConditionsExtensionField = value;
            }
        }
        
        public CustomType Custom {
            get {
                return this.customField;
            }
            set {
                this.customField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="PaymentMethodExtensionType", Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv")]
    [System.Xml.Serialization.XmlRootAttribute("PaymentMethodExtension", Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv", IsNullable=false)]
    public partial class PaymentMethodExtensionType1 {
    }
    
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext")]
    [System.Xml.Serialization.XmlRootAttribute("PaymentMethodExtension", Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext", IsNullable=false)]
    public partial class PaymentMethodExtensionType {
        
        private PaymentMethodExtensionType1 paymentMethodExtensionField;
        
        private CustomType customField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv")]
        public PaymentMethodExtensionType1 PaymentMethodExtension {
            get {
                return this.paymentMethodExtensionField;
            }
            set {
                this.paymentMethodExtensionField = value;
            }
        }
        
        public CustomType Custom {
            get {
                return this.customField;
            }
            set {
                this.customField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="TaxExtensionType", Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv")]
    [System.Xml.Serialization.XmlRootAttribute("TaxExtension", Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv", IsNullable=false)]
    public partial class TaxExtensionType1 {
    }
    
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext")]
    [System.Xml.Serialization.XmlRootAttribute("TaxExtension", Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext", IsNullable=false)]
    public partial class TaxExtensionType {
        
        private TaxExtensionType1 taxExtensionField;
        
        private CustomType customField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv")]
        public TaxExtensionType1 TaxExtension {
            get {
                return this.taxExtensionField;
            }
            set {
                this.taxExtensionField = value;
            }
        }
        
        public CustomType Custom {
            get {
                return this.customField;
            }
            set {
                this.customField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ReductionAndSurchargeDetailsExtensionType", Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv")]
    [System.Xml.Serialization.XmlRootAttribute("ReductionAndSurchargeDetailsExtension", Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv", IsNullable=false)]
    public partial class ReductionAndSurchargeDetailsExtensionType1 {
    }
    
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext")]
    [System.Xml.Serialization.XmlRootAttribute("ReductionAndSurchargeDetailsExtension", Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext", IsNullable=false)]
    public partial class ReductionAndSurchargeDetailsExtensionType {
        
        private ReductionAndSurchargeDetailsExtensionType1 reductionAndSurchargeDetailsExtensionField;
        
        private CustomType customField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv")]
        public ReductionAndSurchargeDetailsExtensionType1 ReductionAndSurchargeDetailsExtension {
            get {
                return this.reductionAndSurchargeDetailsExtensionField;
            }
            set {
                this.reductionAndSurchargeDetailsExtensionField = value;
            }
        }
        
        public CustomType Custom {
            get {
                return this.customField;
            }
            set {
                this.customField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ListLineItemExtensionType", Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv")]
    [System.Xml.Serialization.XmlRootAttribute("ListLineItemExtension", Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv", IsNullable=false)]
    public partial class ListLineItemExtensionType1 {
        
        private string beneficiarySocialInsuranceNumberField;
        
        public string BeneficiarySocialInsuranceNumber {
            get {
                return this.beneficiarySocialInsuranceNumberField;
            }
            set {
                this.beneficiarySocialInsuranceNumberField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext")]
    [System.Xml.Serialization.XmlRootAttribute("ListLineItemExtension", Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext", IsNullable=false)]
    public partial class ListLineItemExtensionType {
        
        private ListLineItemExtensionType1 listLineItemExtensionField;
        
        private CustomType customField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv")]
        public ListLineItemExtensionType1 ListLineItemExtension {
            get {
                return this.listLineItemExtensionField;
            }
            set {
                this.listLineItemExtensionField = value;
            }
        }
        
        public CustomType Custom {
            get {
                return this.customField;
            }
            set {
                this.customField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="OrderingPartyExtensionType", Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv")]
    [System.Xml.Serialization.XmlRootAttribute("OrderingPartyExtension", Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv", IsNullable=false)]
    public partial class OrderingPartyExtensionType1 {
    }
    
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext")]
    [System.Xml.Serialization.XmlRootAttribute("OrderingPartyExtension", Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext", IsNullable=false)]
    public partial class OrderingPartyExtensionType {
        
        private OrderingPartyExtensionType1 orderingPartyExtensionField;
        
        private CustomType customField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv")]
        public OrderingPartyExtensionType1 OrderingPartyExtension {
            get {
                return this.orderingPartyExtensionField;
            }
            set {
                this.orderingPartyExtensionField = value;
            }
        }
        
        public CustomType Custom {
            get {
                return this.customField;
            }
            set {
                this.customField = value;
            }
        }
    }
    
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="InvoiceRecipientExtensionType", Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv")]
    [System.Xml.Serialization.XmlRootAttribute("InvoiceRecipientExtension", Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv", IsNullable=false)]
    public partial class InvoiceRecipientExtensionType1 {
    }
    
    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext")]
    [System.Xml.Serialization.XmlRootAttribute("InvoiceRecipientExtension", Namespace="http://www.ebinterface.at/schema/4p0/extensions/ext", IsNullable=false)]
    public partial class InvoiceRecipientExtensionType {
        
        private InvoiceRecipientExtensionType1 invoiceRecipientExtensionField;
        
        private CustomType customField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ebinterface.at/schema/4p0/extensions/sv")]
        public InvoiceRecipientExtensionType1 InvoiceRecipientExtension {
            get {
                return this.invoiceRecipientExtensionField;
            }
            set {
                this.invoiceRecipientExtensionField = value;
            }
        }
        
        public CustomType Custom {
            get {
                return this.customField;
            }
            set {
                this.customField = value;
            }
        }
    }
}
