/*
 * Holds one booking entry with nullable fields. It can be built empty, copied from another
 * Buchung, or derived from a Dokument, where the document type chooses the accounts and booking
 * type from AppSettings. Computed properties give the gross amount, the parts of the date and
 * localized type labels. Equality and hashing use only ID, so the copy constructor gives an equal
 * twin while CopyValuesInNewBuchung gives a distinct entry.
 */
using SelroLor.AppDataSettings;
using SelroLor.Konfig;
using SelroLor.UserControls.Localization;
using System;
using System.Diagnostics;
using System.Linq;

namespace SelroLor.DAL
{
    [DebuggerDisplay("{Nummer} {TypText} {Datum} {Konto} {GKonto}  {Text} {Brutto}")]
    public class Buchung : IEquatable<Buchung>
    {
        /// <summary>
        /// Static initializers read these localized resources once, when the type is initialized.
        /// The fields are not readonly, so TypText and TypTextEA return whatever they hold at the
        /// time of the call.
        /// </summary>
        public static string SonstEinnahmeK = AusgabenUserControlResource.SonstEinnahme;
        public static string EinnahmeK = AusgabenUserControlResource.Einnahme;
        public static string GutschriftK = AusgabenUserControlResource.Gutschrift;
        public static string ForderungK = AusgabenUserControlResource.Forderung;
        public static string AusgabeK = AusgabenUserControlResource.Ausgabe;
        public static string EntnahmeRegistrierkasseK = AusgabenUserControlResource.EntnahmeRegistrierkasse;
        public static string EinlageRegistrierkasseK = AusgabenUserControlResource.EinlageRegistrierkasse;

        /// <summary>
        /// This is the only value that Equals and GetHashCode compare.
        /// </summary>
        public Guid ID { get; set; }
        public DateTime? LastDateChanged { get; set; }

        /// <summary>
        /// Foreign Key zu Dokument
        /// </summary>
        public Guid? Dokument_ID { get; set; }
        public int? Typ { get; set; }
        public int? Nummer { get; set; }
        public decimal? Ust { get; set; }
        public decimal? Netto { get; set; }
        public string Text { get; set; }
        public string Konto { get; set; }
        public string GKonto { get; set; }
        public DateTime? Datum { get; set; }
        public string Feld1 { get; set; }
        public string Feld2 { get; set; }
        public string Feld3 { get; set; }
        public string Feld4 { get; set; }
        public string Feld5 { get; set; }
        public decimal? Zahl1 { get; set; }
        public decimal? Zahl2 { get; set; }
        public decimal? Zahl3 { get; set; }
        public decimal? Zahl4 { get; set; }
        public decimal? Zahl5 { get; set; }
        public DateTime? Datum1 { get; set; }
        public DateTime? Datum2 { get; set; }
        public DateTime? Datum3 { get; set; }
        public string Beleg { get; set; }
        public string Kommentar { get; set; }
        public DateTime? BelegDatum { get; set; }
        public int? Status { get; set; }
        public string Feld6 { get; set; }
        public string Feld7 { get; set; }
        public string Feld8 { get; set; }

        public virtual Dokument Dokument { get; set; }

        /// <summary>
        /// Keeps ID, so the copy equals pSource. Nummer, Status, Dokument, Gewinn and Saldo are not
        /// copied. Uid and BelegDateiname come across through Feld4 and Feld5.
        /// </summary>
        public Buchung(Buchung pSource)
        {
            ID = pSource.ID;
            Dokument_ID = pSource.Dokument_ID;
            Typ = pSource.Typ;
            Beleg = pSource.Beleg;
            BelegDatum = pSource.BelegDatum;
            Datum = pSource.Datum;
            Konto = pSource.Konto;
            GKonto = pSource.GKonto;
            Netto = pSource.Netto;
            Ust = pSource.Ust;
            Text = pSource.Text;
            Kommentar = pSource.Kommentar;
            UstCode = pSource.UstCode;
            UstBetrag = pSource.UstBetrag;
            Feld1 = pSource.Feld1;
            Feld2 = pSource.Feld2;
            Feld3 = pSource.Feld3;
            Feld4 = pSource.Feld4;
            Feld5 = pSource.Feld5;
            Feld6 = pSource.Feld6;
            Feld7 = pSource.Feld7;
            Feld8 = pSource.Feld8;
            Zahl1 = pSource.Zahl1;
            Zahl2 = pSource.Zahl2;
            Zahl3 = pSource.Zahl3;
            Zahl4 = pSource.Zahl4;
            Zahl5 = pSource.Zahl5;
            Datum1 = pSource.Datum1;
            Datum2 = pSource.Datum2;
            Datum3 = pSource.Datum3;
            // Marks the copy as changed now instead of taking the source's timestamp.
            LastDateChanged = DateTime.Now;

        }
        public Buchung() { }

        /// <summary>
        /// The booking takes the document's ID as both its own ID and Dokument_ID, so it shares
        /// identity with that document.
        /// </summary>
        public Buchung(Dokument pSource)
        {
            ID = pSource.ID;
            Nummer = pSource.Nummer;
            Datum = pSource.Datum;
            // Assigning Uid writes Feld4.
            Uid = pSource.Uid;

            // Only credit notes take the credit-note accounts. Every other document type is booked
            // as an open receivable against the first configured revenue account, or a null GKonto
            // if that list is empty.
            if (pSource.Typ == (int)DokumentTyp.Gutschrift)
            {
                Konto = AppSettings.KontenplanGutschrift;
                GKonto = AppSettings.KontenplanVerbindlichkeitGutschrift;
                Typ = (int)BuchungTyp.ZahlungGutschrift;
            }
            else
            {
                Konto = AppSettings.KontenplanOffeneForderung;
                GKonto = AppSettings.KontenplanErtragskontoList.FirstOrDefault();
                Typ = (int)BuchungTyp.OffeneForderung;
            }

            // The format puts Name first. For example, Name "N", KundenBezeichnung "K" and Betreff
            // "B" give "N K - B" before CleanUp.
            Text = string.Format("{2} {0} - {1}", pSource.KundenBezeichnung, pSource.Betreff, pSource.Name).CleanUp();
            Netto = pSource.GesamtPreisNetto;
            // Ust stores the tax as a value derived from GesamtUst and GesamtPreisNetto. UstBetrag
            // keeps the absolute tax amount, which Brutto adds to Netto.
            Ust = Konfig.Helpers.Divide(pSource.GesamtUst, pSource.GesamtPreisNetto, pSource.GesamtUst);
            UstBetrag = pSource.GesamtUst;
            Beleg = pSource.Name;
            BelegDatum = pSource.Leistungsdatum;

            Dokument_ID = pSource.ID;

        }

        /// <summary>
        /// Monat, Jahr and Woche pass the nullable Datum to extension helpers.
        /// </summary>
        public int Monat
        {
            get { return Datum.ToNullMonth(); }
        }
        public int Jahr
        {
            get { return Datum.ToNullYear(); }
        }
        public int Woche
        {
            get { return Datum.ToNullWeek(); }
        }
        /// <summary>
        /// Reads Datum.Value directly, so this requires Datum to be set.
        /// </summary>
        public int Tag
        {
            get { return (Datum.Value).Day; }
        }



        /// <summary>
        /// Gives the copy a fresh Guid, so it never equals this entry. Dokument_ID, Nummer, Status
        /// and Dokument are not carried over, so the copy has no link to a document.
        /// </summary>
        public Buchung CopyValuesInNewBuchung()
        {
            return new Buchung()
            {
                ID = Guid.NewGuid(),
                Typ = Typ,
                Beleg = Beleg,
                BelegDatum = BelegDatum,
                Datum = Datum,
                Konto = Konto,
                GKonto = GKonto,
                Netto = Netto,
                Ust = Ust,
                Text = Text,
                Kommentar = Kommentar,
                Feld1 = Feld1,
                Feld2 = Feld2,
                Feld3 = Feld3,
                Feld4 = Feld4,
                Feld5 = Feld5,
                Feld6 = Feld6,
                Feld7 = Feld7,
                Feld8 = Feld8,
                Zahl1 = Zahl1,
                Zahl2 = Zahl2,
                Zahl3 = Zahl3,
                Zahl4 = Zahl4,
                Zahl5 = Zahl5,
                Datum1 = Datum1,
                Datum2 = Datum2,
                Datum3 = Datum3,
                UstCode = UstCode,
                UstBetrag = UstBetrag,
                LastDateChanged = DateTime.Now
            };
        }



        /// <summary>
        /// Lifted decimal arithmetic: a null Netto gives a null Brutto, and a null UstBetrag counts
        /// as 0. Netto 100 with UstBetrag 20 gives 120, and Netto 100 with UstBetrag null gives
        /// 100.
        /// </summary>
        public decimal? Brutto
        {
            get { return Netto + (UstBetrag ?? 0M); }
        }
        public decimal? Betrag
        {
            get { return Brutto; }
        }



        /// <summary>
        /// Plain storage. No constructor or copy method here sets or copies these values.
        /// </summary>
        public decimal? Gewinn { get; set; }
        public decimal? Saldo { get; set; }

        /// <summary>
        /// Sorts types into two groups. Ausgabe, Entnahme and ZahlungGutschrift become the expense
        /// label, and the three income types become the income label. Null gets the generic booking
        /// text. Any other value returns the enum member name, or null if BuchungTyp does not
        /// define that number.
        /// </summary>
        public string TypTextEA
        {
            get
            {
                if (Typ == (int)BuchungTyp.Ausgabe) return AusgabeK;
                if (Typ == (int)BuchungTyp.Entnahme) return AusgabeK;
                if (Typ == (int)BuchungTyp.ZahlungGutschrift) return AusgabeK;

                if (Typ == (int)BuchungTyp.SonstigeEinnahme) return EinnahmeK;
                if (Typ == (int)BuchungTyp.Einnahme) return EinnahmeK;
                if (Typ == (int)BuchungTyp.OffeneForderung) return EinnahmeK;

                if (Typ == null) return AusgabenUserControlResource.Buchung;

                return Enum.GetName(typeof(BuchungTyp), Typ);
            }
        }

        /// <summary>
        /// Gives a finer label per type. Einnahme and Entnahme are not listed, so they fall through
        /// to their enum names.
        /// </summary>
        public string TypText
        {
            get
            {
                if (Typ == (int)BuchungTyp.Ausgabe) return AusgabeK;
                if (Typ == (int)BuchungTyp.SonstigeEinnahme) return SonstEinnahmeK;
                if (Typ == (int)BuchungTyp.ZahlungGutschrift) return GutschriftK;
                if (Typ == (int)BuchungTyp.EntnahmeRegKasse) return EntnahmeRegistrierkasseK;
                if (Typ == (int)BuchungTyp.EinlageRegKasse) return EinlageRegistrierkasseK;
                if (Typ == (int)BuchungTyp.OffeneForderung) return ForderungK;

                if (Typ == null) return AusgabenUserControlResource.Buchung;

                return Enum.GetName(typeof(BuchungTyp), Typ);
            }
        }

        /// <summary>
        /// Uid and BelegDateiname are aliases for Feld4 and Feld5. Writing through either name
        /// changes the same field.
        /// </summary>
        public string Uid
        {
            get { return Feld4; }
            set { Feld4 = value; }
        }

        public string BelegDateiname
        {
            get { return Feld5; }
            set { Feld5 = value; }
        }

        public string UstCode { get; set; }
        public decimal? UstBetrag { get; set; }

        /// <summary>
        /// Two entries are equal when their IDs match, whatever their other fields hold. This
        /// overload does not compare runtime types.
        /// </summary>
        public bool Equals(Buchung other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return ID.Equals(other.ID);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact same runtime type, so through this overload a derived instance
            // never equals a base instance, even with the same ID.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((Buchung) obj);
        }

        /// <summary>
        /// Matches Equals by hashing only ID. Changing ID while the entry sits in a hash-based
        /// collection would make lookups miss it.
        /// </summary>
        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }
    }
}
