namespace SelroLor.Zugferd
{
    // Unqualified data types of the ZUGFeRD (UN/CEFACT) invoice schema that Extensions reads:
    // an amount with its currency, a text with its language and a date in format 102
    // (yyyyMMdd). The aggregates that hold them are in ZugferdSchema.cs.

    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:UnqualifiedDataType:15")]
    public class AmountType {

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string currencyID { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public decimal Value { get; set; }
    }

    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:UnqualifiedDataType:15")]
    public class TextType {

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string languageID { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value { get; set; }
    }

    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute("DateTimeType", Namespace="urn:un:unece:uncefact:data:standard:UnqualifiedDataType:15")]
    public class MakeDateTime {

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DateTimeString")]
        public DateTimeTypeDateTimeString Item { get; set; }
    }

    /// <remarks/>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:un:unece:uncefact:data:standard:UnqualifiedDataType:15")]
    public class DateTimeTypeDateTimeString {

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string format { get; set; }

        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value { get; set; }
    }
}
