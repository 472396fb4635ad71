/*
 * Represents one customer record. It holds person and company names, contact data, billing and
 * delivery addresses, Mwst and Rabatt settings, bank data, numbered Feld and Zahl slots, and a
 * Wiedervorlage date with its text. It links to its documents through Dokumentes and to products
 * through Produktes. The constructor gives both collections empty HashSets, so they can be filled
 * before the record is saved.
 */
using System;
using System.Collections.Generic;

namespace FakturaPlusDb
{
    public class Kunden
    {
        public Kunden()
        {
            this.Dokumentes = new HashSet<Dokumente>();
            this.Produktes = new HashSet<Produkte>();
        }
    
        public System.Guid ID { get; set; }
        public string Typ { get; set; }
        public Nullable<int> Nummer { get; set; }
        public string Anrede { get; set; }
        public string Titel { get; set; }
        public string Vorname { get; set; }
        public string Nachname { get; set; }
        public string Email { get; set; }
        public string Email2 { get; set; }
        public string Homepage { get; set; }
        public string Telefon { get; set; }
        public string Mobil { get; set; }
        public string Fax { get; set; }
        public string Uid { get; set; }
        /// <summary>
        /// These are nullable decimals with no range check in this class. Whether they hold a
        /// fraction or a whole percent is up to the code that reads them.
        /// </summary>
        public Nullable<decimal> MwstProzent { get; set; }
        public Nullable<decimal> RabattProzent { get; set; }
        public Nullable<bool> VerrechneMwst { get; set; }
        public string Feld1 { get; set; }
        public string Feld2 { get; set; }
        public string Feld3 { get; set; }
        public string Feld4 { get; set; }
        public string Feld5 { get; set; }
        public string Ansprechpartner { get; set; }
        public string AdrStrasse { get; set; }
        public string AdrPlz { get; set; }
        public string AdrOrt { get; set; }
        public string AdrLand { get; set; }
        public string LiefStrasse { get; set; }
        public string LiefPlz { get; set; }
        public string LiefOrt { get; set; }
        public string LiefLand { get; set; }
        public string Kommentar { get; set; }
        public string Zahlungsbedingungen { get; set; }
        public string Lieferbedingungen { get; set; }
        public string Firma { get; set; }
        /// <summary>
        /// This is the only non-nullable date in the class, so a new Kunden object starts at
        /// DateTime.MinValue unless code sets it.
        /// </summary>
        public System.DateTime Registerdatum { get; set; }
        public Nullable<bool> LiefIstAdr { get; set; }
        /// <summary>
        /// Name is stored on its own, apart from Vorname, Nachname and Firma; this class does not
        /// derive it from them.
        /// </summary>
        public string Name { get; set; }
        public string Gruppe { get; set; }
        public string Steuernummer { get; set; }
        public string Abteilung { get; set; }
        public string Kundenreferenz { get; set; }
        public string AdrPostfach { get; set; }
        public string LiefPostfach { get; set; }
        public Nullable<decimal> Zahl1 { get; set; }
        public Nullable<decimal> Zahl2 { get; set; }
        public Nullable<decimal> Zahl3 { get; set; }
        public Nullable<decimal> Zahl4 { get; set; }
        public Nullable<decimal> Zahl5 { get; set; }
        public string Zahlungsziel { get; set; }
        /// <summary>
        /// Iban and Bic are plain strings with no format check here.
        /// </summary>
        public string Iban { get; set; }
        public string Bic { get; set; }
        public Nullable<System.DateTime> LastDateChanged { get; set; }
        public Nullable<System.DateTime> Wiedervorlagedatum { get; set; }
        public string Wiedervorlagetext { get; set; }
    
        /// <summary>
        /// These are virtual so Entity Framework can lazy-load them. Both are collections, so a
        /// customer can hold many documents and many products.
        /// </summary>
        public virtual ICollection<Dokumente> Dokumentes { get; set; }
        public virtual ICollection<Produkte> Produktes { get; set; }
    }
}
