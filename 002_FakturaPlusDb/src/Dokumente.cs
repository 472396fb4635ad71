/*
 * Represents one document row. It holds header data, its own address fields, a separate Lief
 * delivery address, four text blocks, totals, Mahnstatus data, numbered Feld and Zahl slots, and
 * two ZuAbSchlag slots. It is the hub of the object graph: bookings, positions and repetition
 * entries hang off it through three collections. Kunden links it to a customer record whose
 * Dokumentes collection is the reverse side. The class computes nothing itself, so any rule tying
 * its values together is kept by the code that fills it.
 */
using System;
using System.Collections.Generic;

namespace FakturaPlusDb
{
    public class Dokumente
    {
        /// <summary>
        /// Starts the three child collections empty rather than null, so a newly created document
        /// can take child rows before it is ever saved.
        /// </summary>
        public Dokumente()
        {
            // A HashSet holds each object instance once, so adding the same Buchungen object twice
            // leaves one entry.
            this.Buchungens = new HashSet<Buchungen>();
            this.Positionens = new HashSet<Positionen>();
            this.Wiederholungens = new HashSet<Wiederholungen>();
        }
    
        public System.Guid ID { get; set; }
        public Nullable<int> Typ { get; set; }
        public string Name { get; set; }
        public Nullable<System.DateTime> Datum { get; set; }
        public Nullable<int> Status { get; set; }
        public string Betreff { get; set; }
        public string Anrede { get; set; }
        public string Titel { get; set; }
        public string Vorname { get; set; }
        public string Nachname { get; set; }
        public string Ansprechpartner { get; set; }
        public string Firma { get; set; }
        public string AdrStrasse { get; set; }
        public string AdrPlz { get; set; }
        public string AdrOrt { get; set; }
        public string AdrLand { get; set; }
        public string Haupttext { get; set; }
        public string Kopftext { get; set; }
        public string Extratext { get; set; }
        public string Schlusstext { get; set; }
        /// <summary>
        /// Brutto, Ust, Netto, Rabatt and Offen are separate nullable decimals. Nothing here
        /// derives one from another, so their consistency depends on whatever code writes the row.
        /// </summary>
        public Nullable<decimal> Brutto { get; set; }
        public Nullable<decimal> Ust { get; set; }
        public Nullable<decimal> Netto { get; set; }
        public Nullable<decimal> Rabatt { get; set; }
        public Nullable<decimal> Offen { get; set; }
        public string Waehrung { get; set; }
        public Nullable<int> Mahnstatus { get; set; }
        public Nullable<System.DateTime> Nextmahnung { get; set; }
        public string Reporttemplate { get; set; }
        /// <summary>
        /// KundeID sits beside the Kunden navigation property. It is nullable, so a document can
        /// exist without a customer key.
        /// </summary>
        public Nullable<System.Guid> KundeID { get; set; }
        public string LiefStrasse { get; set; }
        public string LiefPlz { get; set; }
        public string LiefOrt { get; set; }
        public string LiefLand { get; set; }
        public Nullable<int> Nummer { get; set; }
        public string Uid { get; set; }
        public string Sachbearbeiter { get; set; }
        public string Feld1 { get; set; }
        public string Feld2 { get; set; }
        public string Feld3 { get; set; }
        public string Feld4 { get; set; }
        public string Feld5 { get; set; }
        public string Steuernummer { get; set; }
        public string Referenz { get; set; }
        /// <summary>
        /// The flag is nullable, so null, false and true are three distinct stored states. Code
        /// testing it with == true treats null like false.
        /// </summary>
        public Nullable<bool> LiefIstAdr { get; set; }
        public string Abteilung { get; set; }
        public string Kundenreferenz { get; set; }
        public string AdrPostfach { get; set; }
        public string LiefPostfach { get; set; }
        /// <summary>
        /// There are two numbered slots, each made of a text, an amount and a USt value. Nothing in
        /// this class adds the amounts into Brutto or Netto.
        /// </summary>
        public string ZuAbSchlagText1 { get; set; }
        public Nullable<decimal> ZuAbSchlagBetrag1 { get; set; }
        public string ZuAbSchlagText2 { get; set; }
        public Nullable<decimal> ZuAbSchlagBetrag2 { get; set; }
        public Nullable<decimal> ZuAbSchlagUSt1 { get; set; }
        public Nullable<decimal> ZuAbSchlagUSt2 { get; set; }
        public string Kommentar { get; set; }
        public string Historie { get; set; }
        public Nullable<decimal> Zahl1 { get; set; }
        public Nullable<decimal> Zahl2 { get; set; }
        public Nullable<decimal> Zahl3 { get; set; }
        public Nullable<decimal> Zahl4 { get; set; }
        public Nullable<decimal> Zahl5 { get; set; }
        /// <summary>
        /// These KundeFeld and KundeZahl slots are columns of the document row itself. Reading them
        /// does not go through the Kunden navigation property, so they keep their values even when
        /// Kunden is not loaded.
        /// </summary>
        public string KundeFeld1 { get; set; }
        public string KundeFeld2 { get; set; }
        public string KundeFeld3 { get; set; }
        public string KundeFeld4 { get; set; }
        public string KundeFeld5 { get; set; }
        public Nullable<decimal> KundeZahl1 { get; set; }
        public Nullable<decimal> KundeZahl2 { get; set; }
        public Nullable<decimal> KundeZahl3 { get; set; }
        public Nullable<decimal> KundeZahl4 { get; set; }
        public Nullable<decimal> KundeZahl5 { get; set; }
        public Nullable<bool> KeineUSt { get; set; }
        public Nullable<System.DateTime> Leistungsdatum { get; set; }
        public Nullable<System.DateTime> Zahldatum { get; set; }
        public string Anhang { get; set; }
        public Nullable<System.DateTime> LastDateChanged { get; set; }
        public Nullable<System.DateTime> LeistungsdatumBis { get; set; }
    
        /// <summary>
        /// These are virtual so Entity Framework can lazy-load them. The constructor makes the
        /// three collections non-null, while Kunden stays null until it is set or loaded.
        /// </summary>
        public virtual ICollection<Buchungen> Buchungens { get; set; }
        public virtual ICollection<Positionen> Positionens { get; set; }
        public virtual Kunden Kunden { get; set; }
        public virtual ICollection<Wiederholungen> Wiederholungens { get; set; }
    }
}
