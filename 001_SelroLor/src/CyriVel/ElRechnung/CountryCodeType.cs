namespace CyriVel.ElRechnung
{
    /// <summary>
    /// ISO 3166 country code of the ebInterface 4.0 schema; the countries the program writes.
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebinterface.at/schema/4p0/")]
    public enum CountryCodeType {
        AT,
        CH,
        DE,
    }
}
