namespace CyriVel.ElRechnung
{
    /// <summary>
    /// ISO 3166 country code of the ebInterface 4.0 schema: the countries the program writes, and
    /// those of the EU and EEA that a biller's invoice may name.
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ebinterface.at/schema/4p0/")]
    public enum CountryCodeType {
        AT,
        CH,
        DE,
        BE, BG, CY, CZ, DK, EE, ES, FI, FR, GB, GR, HR, HU, IE, IS, IT, LI, LT, LU, LV, MT, NL, NO, PL, PT, RO, SE, SI, SK,
    }
}
