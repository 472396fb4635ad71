using System;
using System.Xml.Serialization;

// The types of the ebInterface 4.0 schema (http://www.ebinterface.at/schema/4p0/) that InvoiceType
// and EbInterfaceV40Helper use, with the members they write and read. Elements are written in the
// schema's order; the serializer reads them in any order and skips elements it does not know.
namespace CyriVel.ElRechnung
{
    [Serializable]
    [XmlType(Namespace = "http://www.w3.org/2000/09/xmldsig#")]
    public partial class SignatureType
    {
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class DeliveryType
    {
        /// <summary>The delivery date (the schema's choice of Date or Period; only Date is written).</summary>
        [XmlElement("Date", typeof(DateTime), DataType = "date")]
        public object Item { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class FurtherIdentificationType
    {
        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string IdentificationType { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class BillerType
    {
        public string VATIdentificationNumber { get; set; }

        [XmlElement("FurtherIdentification")]
        public FurtherIdentificationType[] FurtherIdentification { get; set; }

        public AddressType Address { get; set; }
        public string InvoiceRecipientsBillerID { get; set; }
        public string ConsolidatorsBillerID { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class InvoiceRecipientType
    {
        public string VATIdentificationNumber { get; set; }
        public OrderReferenceType OrderReference { get; set; }
        public AddressType Address { get; set; }
        public string BillersInvoiceRecipientID { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class OrderingPartyType
    {
        public string VATIdentificationNumber { get; set; }
        public AddressType Address { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class OrderReferenceType
    {
        public string OrderID { get; set; }

        [XmlElement(DataType = "date")]
        public DateTime ReferenceDate { get; set; }

        [XmlIgnore]
        public bool ReferenceDateSpecified { get; set; }

        public string Description { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class OrderReferenceDetailType
    {
        public string OrderID { get; set; }
        public string OrderPositionNumber { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class AddressType
    {
        public string Salutation { get; set; }
        public string Name { get; set; }
        public string Contact { get; set; }
        public string Street { get; set; }
        public string POBox { get; set; }
        public string Town { get; set; }
        public string ZIP { get; set; }
        public CountryType Country { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }

        /// <summary>Name, ZIP and town, as the booking texts show the biller: "Muster GmbH, 1010 Wien".</summary>
        public override string ToString() => $"{Name}, {ZIP} {Town}";
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class CountryType
    {
        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public CountryCodeType CountryCode { get; set; }

        [XmlIgnore]
        public bool CountryCodeSpecified { get; set; }

        [XmlText]
        public string[] Text { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class DetailsType
    {
        public string HeaderDescription { get; set; }

        [XmlElement("ItemList")]
        public ItemListType[] ItemList { get; set; }

        public string FooterDescription { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class ItemListType
    {
        [XmlElement("ListLineItem")]
        public ListLineItemType[] ListLineItem { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class ListLineItemType
    {
        [XmlElement(DataType = "positiveInteger")]
        public string PositionNumber { get; set; }

        [XmlElement("Description")]
        public string[] Description { get; set; }

        [XmlElement("ArticleNumber")]
        public ArticleNumberType[] ArticleNumber { get; set; }

        public UnitType Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public TaxRateType TaxRate { get; set; }
        public OrderReferenceDetailType InvoiceRecipientsOrderReference { get; set; }
        public decimal LineItemAmount { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class ArticleNumberType
    {
        [XmlAttribute("ArticleNumberType", Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public ArticleNumberTypeType ArticleNumberType1 { get; set; }

        [XmlIgnore]
        public bool ArticleNumberType1Specified { get; set; }

        [XmlText]
        public string[] Text { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public enum ArticleNumberTypeType
    {
        PZN,
        GTIN,
        InvoiceRecipientsArticleNumber,
        BillersArticleNumber,
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class UnitType
    {
        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string Unit { get; set; }

        [XmlText]
        public decimal Value { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class TaxRateType
    {
        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string TaxCode { get; set; }

        [XmlText]
        public decimal Value { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class TaxType
    {
        public VATType VAT { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class VATType
    {
        /// <summary>The VAT groups (ItemType), or the reason of a tax exemption (string).</summary>
        [XmlElement("Item", typeof(ItemType))]
        [XmlElement("TaxExemption", typeof(string))]
        public object[] Items { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class ItemType
    {
        public decimal TaxedAmount { get; set; }
        public TaxRateType TaxRate { get; set; }
        public decimal Amount { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class ReductionAndSurchargeDetailsType
    {
        [XmlElement("Reduction", typeof(ReductionAndSurchargeType))]
        [XmlElement("Surcharge", typeof(ReductionAndSurchargeType))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public ReductionAndSurchargeType[] Items { get; set; }

        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType4[] ItemsElementName { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/", IncludeInSchema = false)]
    public enum ItemsChoiceType4
    {
        Reduction,
        Surcharge,
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class ReductionAndSurchargeType
    {
        public decimal BaseAmount { get; set; }
        public decimal Percentage { get; set; }

        [XmlIgnore]
        public bool PercentageSpecified { get; set; }

        public decimal Amount { get; set; }

        [XmlIgnore]
        public bool AmountSpecified { get; set; }

        public TaxRateType TaxRate { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    [XmlInclude(typeof(UniversalBankTransactionType))]
    public partial class PaymentMethodType
    {
        public string Comment { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class UniversalBankTransactionType : PaymentMethodType
    {
        [XmlElement("BeneficiaryAccount")]
        public AccountType[] BeneficiaryAccount { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class AccountType
    {
        public string BankName { get; set; }
        public string BIC { get; set; }
        public string IBAN { get; set; }
        public string BankAccountOwner { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class PaymentConditionsType
    {
        [XmlElement(DataType = "date")]
        public DateTime DueDate { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public partial class PresentationDetailsType
    {
        public string URL { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public enum DocumentTypeType
    {
        CreditMemo,
        FinalSettlement,
        Invoice,
        InvoiceForAdvancePayment,
        InvoiceForPartialDelivery,
        SelfBilling,
        SubsequentCredit,
        SubsequentDebit,
    }

    [Serializable]
    [XmlType(Namespace = "http://www.ebinterface.at/schema/4p0/")]
    public enum CurrencyType
    {
        EUR,
        CHF,
        GBP,
        USD,
    }
}
