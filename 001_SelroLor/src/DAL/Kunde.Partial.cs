/*
 * Customer record holding contact, address, tax, bank and free-form fields, plus computed
 * properties for display and reports. Equality and hashing rest on the ID alone. Several
 * properties read the app-wide caches in AppData or call KundeDal, and they compute their result
 * again on each access. The salutation is built from format strings in AppSettings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SelroLor.AppDataSettings;
using SelroLor.DAL.ViewItems;
using SelroLor.Konfig;
using SelroLor.Reports;

namespace SelroLor.DAL
{
  [DebuggerDisplay("{Nummer} {Name} {ID}")]
  public class Kunde: IEquatable<Kunde>
  {
    // Reportadresse
    public ReportAdresse ReAd { get; set; } = new ReportAdresse();
    public ReportAdresse LiAd { get; set; } = new ReportAdresse();
    public ReportAdresse LiefAd { get; set; } = new ReportAdresse();


    /// <summary>
    /// Both navigation collections start as empty sets, so callers can add documents or products
    /// without a null check.
    /// </summary>
    public Kunde()
    {
      Dokument = new HashSet<Dokument>();
      Produkte = new HashSet<Produkt>();
    }

    public Guid ID { get; set; }
    public DateTime? LastDateChanged { get; set; }
    public string Typ { get; set; }
    public int? Nummer { get; set; }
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
    public decimal? MwstProzent { get; set; }
    public decimal? RabattProzent { get; set; }
    public string Ansprechpartner { get; set; }
    public string AdrStrasse { get; set; }
    public string AdrPlz { get; set; }
    public string AdrOrt { get; set; }
    public string AdrLand { get; set; }
    public string AdrPostfach { get; set; }
    public string LiefStrasse { get; set; }
    public string LiefPlz { get; set; }
    public string LiefOrt { get; set; }
    public string LiefLand { get; set; }
    public string LiefPostfach { get; set; }
    public string Kommentar { get; set; }
    public string Zahlungsbedingungen { get; set; }
    public string Lieferbedingungen { get; set; }
    public string Firma { get; set; }
    public DateTime Registerdatum { get; set; }
    public bool? LiefIstAdr { get; set; }
    public string Name { get; set; }
    public string Gruppe { get; set; }
    public string Steuernummer { get; set; }
    public string Abteilung { get; set; }
    public string Kundenreferenz { get; set; }
    public string Zahlungsziel { get; set; }
    public string Iban { get; set; }
    public string Bic { get; set; }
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
    public DateTime? Wiedervorlagedatum { get; set; }
    public string Wiedervorlagetext { get; set; }
    public int? Status { get; set; }
    public string Feld6 { get; set; }
    public string Feld7 { get; set; }
    public string Feld8 { get; set; }
    public bool? KeineUSt { get; set; }
    public string Anhang { get; set; }

    public virtual ICollection<Dokument> Dokument { get; set; }
    public virtual ICollection<Produkt> Produkte { get; set; }

    #region IEquatable<Kunde> Members

    /// <summary>
    /// Identity is the ID alone: two instances with the same ID are equal even if every other field
    /// differs.
    /// </summary>
    public bool Equals(Kunde other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return ID.Equals(other.ID);
    }

    public override bool Equals(Object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj))
        return true;
      if (obj.GetType() != GetType())
        return false;
      return Equals((Kunde) obj);
    }

    /// <summary>
    /// Hash and Equals both use only ID, so ID must not change while the instance sits in a hashed
    /// collection.
    /// </summary>
    public override int GetHashCode()
    {
      return ID.GetHashCode();
    }

    #endregion

    #region displaying Properties

    public string KundenBezeichnung
    {
      get
      {
        // Without a company, the label uses the person's name. For example, Vorname "Anna",
        // Nachname "Berg", AdrPlz "1010" and AdrOrt "Wien" give "Anna Berg, 1010 Wien" before
        // CleanUp.
        if (String.IsNullOrWhiteSpace(Firma))
        {
          return (Vorname + " " + Nachname + ", " + AdrPlz + " " + AdrOrt).CleanUp();
        }
        return (Firma + ", " + AdrPlz + " " + AdrOrt).CleanUp();
      }
    }

    public int? Kundennummer => Nummer;

    public string BezeichnungNummer
    {
        get { return $"{KundenBezeichnung}, ({Nummer}) ".CleanUp(); }
    }

    public string AnredeTitleName => Helpers.FormatAnredeTitelName(Anrede, Vorname, Nachname, Titel);

    /// <summary>
    /// Falls back to Name when the extension yields null for Firma.
    /// </summary>
    public string FirmaName => Firma.WhitespaceToNullString() ?? Name;

    public string AdresseGesamt => Helpers.FormatAdresse(AdrStrasse, AdrPlz, AdrOrt, AdrPostfach, AdrLand).CleanUp();
    public string LiefAdresseGesamt => Helpers.FormatAdresse(LiefStrasse, LiefPlz, LiefOrt, LiefPostfach, LiefLand).CleanUp();

    public string Bezeichnung => $"{Name}, ({Nummer})".CleanUp();

    /// <summary>
    /// Typ holds the enum member's name as text, so these checks are exact, case-sensitive string
    /// comparisons.
    /// </summary>
    public bool IstPrivat => Typ == KundeTyp.Privat.GetName();
    public bool IstFirma => Typ == KundeTyp.Firma.GetName();
    public bool IstLieferant => Typ == KundeTyp.Lieferant.GetName();

    /// <summary>
    /// A null Status counts as open, the same as 1. Status 101 and 100 set the other two flags, and
    /// any other value sets none of the three.
    /// </summary>
    public bool IsOffen => Status == 1 || Status == null;
    public bool IsYellow => Status == 101;
    public bool IsRed => Status == 100;

    /// <summary>
    /// Takes this customer's documents from the cached list, leaves out status 200 and sorts by
    /// Datum, newest first; a new list is built on each read.
    /// </summary>
    public List<Dokument> DokumentListe => AppData.DokumentList.FindAll(pX => pX.KundeID == ID && pX.Status != 200).OrderByDescending(x => x.Datum).ToList();

    public List<ProduktPositionHistorieViewItem> KundeHistorieList => KundeHistorie.ToList();

    /// <summary>
    /// An inner join pairs each document with its positions by DokumentID, so documents without
    /// positions add nothing. Each position becomes one view item, ordered by document date
    /// descending, then Typ, then Index. The query is lazy and reflects the caches' contents when
    /// enumerated.
    /// </summary>
    public IEnumerable<ProduktPositionHistorieViewItem> KundeHistorie => AppData.DokumentList.Where(x => x.KundeID == ID && x.Status != 200)
      .Join(AppData.PositionList.GetAll(),
        vDok => vDok.ID,
        vPosition => vPosition.DokumentID,
        (vDok, vPosition) => new { vDok, vPosition }).Select(x => new ProduktPositionHistorieViewItem(x.vPosition, x.vPosition.Index))
      .OrderByDescending(x => x.DokumentDatum)
      .ThenBy(x => x.Typ)
      .ThenBy(x => x.Index);

    /// <summary>
    /// These two lists are plain settable properties and are not filled anywhere in this class.
    /// </summary>
    public List<ProduktPositionHistorieViewItem> Positionen { get; set; }
    public List<Dokument> Dokumente { get; set; }

    /// <summary>
    /// Calls KundeDal on every read and orders the products by Nummer.
    /// </summary>
    public IEnumerable<Produkt> ProduktLieferantenList => KundeDal.LoadKundeProdukt(this).OrderBy(x => x.Nummer);

    #endregion

  #region rechnung properties
    /// <summary>
    /// Builds up in layers: NameText, then Titel in front of it, then Anrede in front of that, with
    /// CleanUp applied at each step.
    /// </summary>
    public string AnredeNameTitel => (Anrede + " " + TitelName).CleanUp();

    public string TitelName => (Titel + " " + NameText).CleanUp();

    public string NameText => (Vorname + " " + Nachname).CleanUp();

    public string PersönlicheAnrede
    {
      get
      {
        try
        {
          // Only the exact value "Frau" selects the female template. The six arguments fill
          // placeholders {0} to {5} in the order Anrede, Titel, Vorname, Nachname, Firma,
          // Abteilung.
          if (Anrede == "Frau")
          {
              return string.Format(AppSettings.AnredeFrau, Anrede, Titel, Vorname, Nachname, Firma, Abteilung).CleanUp();
          }

          // Contains also matches longer forms such as "Herrn".
          if (Anrede.ToNullString().Contains("Herr"))
            {
                return string.Format(AppSettings.AnredeMann, Anrede, Titel, Vorname, Nachname, Firma, Abteilung).CleanUp();
            }

          return string.Format(AppSettings.AnredeDefault, Anrede, Titel, Vorname, Nachname, Firma, Abteilung).CleanUp();
        }
        catch (Exception ex)
        {
          // Any error, such as a template that refers to an index above 5, is passed to the
          // handler, and a fixed generic salutation is returned instead.
          Common.HandleException(ex);
          return "Sehr geehrte Damen und Herren";
        }
      }
    }
    #endregion

    /// <summary>
    /// Unlike DokumentListe, this includes status 200 documents, is unsorted and is evaluated
    /// lazily.
    /// </summary>
    public IEnumerable<Dokument> DokumentList
      =>AppData.DokumentList.Where(x => x.KundeID == ID);
  }
}
