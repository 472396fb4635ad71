/*
 * Static helpers shared across the client for searching, formatting, rounding, date ranges,
 * account lists, images and CSV export. The search helpers share one pattern. An entity first
 * passes a status gate, where status 200 forms the set chosen by a deleted switch. Then a blank
 * search text lets it through; otherwise Common.SearchFields must match one of its fields. List
 * variants filter lazily or in parallel tasks and then sort by date or Nummer. Several results
 * depend on AppSettings, such as price decimal places, the company country, field labels and the
 * template folder. The account helpers form a chain: FillWithValuesFromFile builds entries like
 * "Name (1234)", FindKontoByUst picks one by rate, and GetKontoNummer and GetKontoWithoutNummer
 * split it again through the one static Regex field.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.DAL.ViewItems;
using SelroLor.Import;
using SelroLor.Import.Restext;
using SelroLor.Resources.Localization;
using SelroLor.UserControls;
using SelroLor.Windows;
using MessageBox = SelroLor.Windows.MessageBox;

namespace SelroLor.Konfig
{
    /// <summary>
    /// Some helper mehtods.
    /// </summary>
    public static class Helpers
    {
        #region Methods

        #region internal

        #region string

        /// <summary>
        /// Fills [Key] placeholders in pText with property values of the given objects. Each
        /// object's public properties become name/value pairs formatted by ToFormatString. When
        /// several objects have a property of the same name, the first object in pObjectList wins.
        /// Example: the text "Sehr geehrte [Anrede] [Nachname]" with one object whose Anrede is
        /// "Frau" and Nachname is "Muster" gives "Sehr geehrte Frau Muster". A placeholder with no
        /// matching property stays in the text unchanged.
        /// </summary>
        internal static string ReplaceText(string pText, params object[] pObjectList)
        {
            List<Dictionary<string, RtfHelpers.NameValue>> vDictionaries = new List<Dictionary<string, RtfHelpers.NameValue>>();

            foreach (object vObj in pObjectList)
            {
                // Reads every public property value of the object through reflection, keyed by
                // property name.
                Dictionary<string, RtfHelpers.NameValue> vDictionary = vObj.GetType().GetProperties()
                    .Select(pPropertyInfo => new RtfHelpers.NameValue { Name = pPropertyInfo.Name, Value = pPropertyInfo.GetValue(vObj, null).ToFormatString() })
                    .ToDictionary(pX => pX.Name);

                vDictionaries.Add(vDictionary);
            }

            Dictionary<string, string> vDictionaryAll = new Dictionary<string, string>();
            // Flattens the per-object dictionaries in argument order. The ContainsKey check keeps
            // only the first value seen for a name, so earlier objects take priority over later
            // ones.
            foreach (KeyValuePair<string, RtfHelpers.NameValue> vPair in vDictionaries.SelectMany(pX => pX).ToList().Distinct())
            {
                if (!vDictionaryAll.ContainsKey(vPair.Key))
                {
                    vDictionaryAll.Add(vPair.Key, vPair.Value.Value);
                }
            }

            // Matches a bracketed run of word characters such as [Firma]. The key is escaped back
            // to \[Firma\] as a pattern, so Regex.Replace swaps every occurrence of that
            // placeholder at once. A repeated placeholder is therefore replaced on its first match
            // and finds nothing left on later matches.
            Regex vRegExMach = new Regex(@"\[\w*\]");
            foreach (Match vMatch in vRegExMach.Matches(pText.ToNullString()))
            {
                string vKey = vMatch.Value.ToNullString().Replace("[", "").Replace("]", "");
                string vKeyReplace = "\\[" + vKey + "\\]";
                if (vDictionaryAll.ContainsKey(vKey))
                {
                    pText = Regex.Replace(pText, vKeyReplace, vDictionaryAll[vKey]);
                }
            }

            return pText;
        }

        /// <summary>
        /// Returns path for standard vorlagen.
        /// </summary>
        internal static string GetStandardVorlagenVereichnisPfad()
        {
            // Folder of the running assembly plus a Vorlagen subfolder, ending in a backslash so a
            // file name can be appended directly. GetVorlagenPath falls back to the same folder
            // when no template path is configured.
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Vorlagen\\";
        }

        /// <summary>
        /// Returns path for Belege.
        /// </summary>			
        internal static string GetBelgePfad()
        {
            // Same construction with a Belege subfolder and a trailing backslash.
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Belege\\";
        }

        /// <summary>
        /// Returns path for Attachments.
        /// </summary>			
        internal static string GetAttachmentsPfad()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Attachments\\";
        }

        /// <summary>
        /// Returns UserControl name for a given DokumentTyp.
        /// </summary>
        internal static ControlType GetUserControlName(int? pDokumentTyp)
        {
            // A null document type maps to the invoice control, the same fallback the enum
            // overload uses for values it does not list.
            if (pDokumentTyp != null)
            {
                return GetUserControlName((DokumentTyp)pDokumentTyp);
            }
            else
            {
                //Eine Möglichkeit, wenn Id = NULL ist
                return ControlType.RechnungenControl;
            }
        }

        /// <summary>
        /// Returns UserControl name for a given DokumentTyp.
        /// </summary>
        internal static ControlType GetUserControlName(DokumentTyp pDokumentTyp)
        {
            // Maps each document type to the control that lists it. Several types can share one
            // control, as the three reminder levels do below.
            switch (pDokumentTyp)
            {
                case DokumentTyp.Angebot:
                    return ControlType.AngeboteControl;

                case DokumentTyp.Rechnung:
                    return ControlType.RechnungenControl;

                case DokumentTyp.Auftragsbestätigung:
                    return ControlType.AufträgeControl;

                case DokumentTyp.Lieferschein:
                    return ControlType.LieferscheineControl;

                case DokumentTyp.Gutschrift:
                    return ControlType.GutschriftenControl;

                case DokumentTyp.Vertrag:
                    return ControlType.VertragControl;

                case DokumentTyp.OffenerAuftrag:
                    return ControlType.OffenerAuftragControl;

                case DokumentTyp.Brief:
                    return ControlType.BriefControl;

                case DokumentTyp.Bestellung:
                    return ControlType.BestellungControl;

                case DokumentTyp.Wareneingang:
                    return ControlType.WareneingangControl;

                // Payment reminder and both dunning levels all open in the one reminders control.
                case DokumentTyp.Zahlungserinnerung:
                case DokumentTyp.ErsteMahnung:
                case DokumentTyp.LetzteMahnung:
                    return ControlType.MahnungenControl;

                case DokumentTyp.Rechnung2:
                    return ControlType.Rechnungen2Control;

                case DokumentTyp.Rechnung3:
                    return ControlType.Rechnungen3Control;

                case DokumentTyp.Rechnung4:
                    return ControlType.Rechnungen4Control;
            }

            //Eine Möglichkeit, wenn pDokumentTyp  nicht bekannt ist
            return ControlType.RechnungenControl;
        }

        /// <summary>
        /// Decides whether one document passes the list filter. First gate: by default only
        /// documents whose status is not 200 pass; with pIsShowJustDeleted only those with status
        /// 200 pass. Second gate: a blank search passes every document in that set. Otherwise at
        /// least one of the listed header fields must match, and Common.SearchFields decides what
        /// counts as a match.
        /// </summary>
        internal static bool SearchInDokument(string pSearch, Dokument pDokument, bool pIsShowJustDeleted = false)
        {
            if ((!pIsShowJustDeleted && pDokument.Status != 200) || (pIsShowJustDeleted && pDokument.Status == 200))
            {
                // The leading false only lets every field line start with ||. The whole chain is
                // negated, so the method returns false for a non-blank search only when none of
                // the fields matches.
                if (!string.IsNullOrWhiteSpace(pSearch) && !(false
                     || Common.SearchFields(pSearch, pDokument.Name)
                     || Common.SearchFields(pSearch, pDokument.Nummer)
                     || Common.SearchFields(pSearch, pDokument.Firma)
                     || Common.SearchFields(pSearch, pDokument.Abteilung)
                     || Common.SearchFields(pSearch, pDokument.AdrStrasse)
                     || Common.SearchFields(pSearch, pDokument.AdrPostfach)
                     || Common.SearchFields(pSearch, pDokument.AdrPlz)
                     || Common.SearchFields(pSearch, pDokument.AdrOrt)
                     || Common.SearchFields(pSearch, pDokument.AdrLand)
                     || Common.SearchFields(pSearch, pDokument.LiefAdresseGesamt)
                     || Common.SearchFields(pSearch, pDokument.LiefPostfach)
                     || Common.SearchFields(pSearch, pDokument.Betreff)
                     || Common.SearchFields(pSearch, pDokument.AnredeTitleName)
                     || Common.SearchFields(pSearch, pDokument.Vorname)
                     || Common.SearchFields(pSearch, pDokument.Referenz)
                     || Common.SearchFields(pSearch, pDokument.Zahl1)
                     || Common.SearchFields(pSearch, pDokument.Zahl2)
                     || Common.SearchFields(pSearch, pDokument.Zahl3)
                     || Common.SearchFields(pSearch, pDokument.Zahl4)
                     || Common.SearchFields(pSearch, pDokument.Zahl5)
                     || Common.SearchFields(pSearch, pDokument.Feld1)
                     || Common.SearchFields(pSearch, pDokument.Feld2)
                     || Common.SearchFields(pSearch, pDokument.Feld3)
                     || Common.SearchFields(pSearch, pDokument.Feld4)
                     || Common.SearchFields(pSearch, pDokument.Feld5)
                     || Common.SearchFields(pSearch, pDokument.Feld6)
                     || Common.SearchFields(pSearch, pDokument.Feld7)
                     || Common.SearchFields(pSearch, pDokument.Feld8)
                     || Common.SearchFields(pSearch, pDokument.Datum1)
                     || Common.SearchFields(pSearch, pDokument.Datum2)
                     || Common.SearchFields(pSearch, pDokument.Datum3)
                     || Common.SearchFields(pSearch, pDokument.KundeFeld1)
                     || Common.SearchFields(pSearch, pDokument.KundeFeld2)
                     || Common.SearchFields(pSearch, pDokument.KundeFeld3)
                     || Common.SearchFields(pSearch, pDokument.KundeFeld4)
                     || Common.SearchFields(pSearch, pDokument.KundeFeld5)
                     || Common.SearchFields(pSearch, pDokument.KundeFeld6)
                     || Common.SearchFields(pSearch, pDokument.KundeFeld7)
                     || Common.SearchFields(pSearch, pDokument.KundeFeld8)
                     || Common.SearchFields(pSearch, pDokument.KundeZahl1)
                     || Common.SearchFields(pSearch, pDokument.KundeZahl2)
                     || Common.SearchFields(pSearch, pDokument.KundeZahl3)
                     || Common.SearchFields(pSearch, pDokument.KundeZahl4)
                     || Common.SearchFields(pSearch, pDokument.KundeZahl5)
                     || Common.SearchFields(pSearch, pDokument.KundeDatum1)
                     || Common.SearchFields(pSearch, pDokument.KundeDatum2)
                     || Common.SearchFields(pSearch, pDokument.KundeDatum3)
                     || Common.SearchFields(pSearch, pDokument.Nachname)))
                {
                    return false;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a filtered list
        /// </summary>
        public static IEnumerable<Dokument> SearchInDokument(string pSearch,
                                                             IEnumerable<Dokument> pDokumentListe,
                                                             DateTime? pVon = null,
                                                             DateTime? pBis = null,
                                                             IEnumerable<Position> pPositions = null,
                                                             bool pJustShowDeletedItems = false)
        {
            // A null input gives an empty list instead of an exception.
            if (pDokumentListe == null)
            {
                return new List<Dokument>();
            }

            List<Dokument> vDoksPositionsSearched = new List<Dokument>();
            List<Dokument> vDoksSearched = new List<Dokument>();

            // Steps: cut the list to the date range, run the header search and the position search
            // in parallel over that same range, merge the results, and sort. Both tasks only read
            // the filtered list, and each writes its own local, so neither overwrites the other's
            // result.
            List<Dokument> vListFilteredByDate = DoksFilterDate(pDokumentListe, pVon, pBis);
            // The header search applies the deleted switch inside SearchInDokument. With a blank
            // search it returns every document of the chosen set, so the position search adds
            // nothing in that case.
            Task vTask1 = Task.Run(() => { vDoksSearched = DoksSearched(pSearch, vListFilteredByDate, pJustShowDeletedItems); });
            Task vTask2 = Task.Run(() =>
            {
                // The position search runs only when there is a search text and a list of
                // positions. Position hits are limited to the deleted or undeleted set the same
                // way header hits are.
                if (!string.IsNullOrEmpty(pSearch) && pPositions != null) { vDoksPositionsSearched = DoksPositionsSearched(pSearch, vListFilteredByDate.Where(vX => (!pJustShowDeletedItems && vX.Status != 200) || (pJustShowDeletedItems && vX.Status == 200)), pPositions); }
            });
            // Both results must be complete before the merge. An exception in either task surfaces
            // here, wrapped in an AggregateException.
            Task.WaitAll(vTask1, vTask2);

            // A document can be found by its header and also by one or more positions, and the
            // Join in DoksPositionsSearched yields it once per matching position. Union removes
            // these repeats; both lists hold entries from the same filtered list, so each document
            // appears once.
            List<Dokument> vDokuments = vDoksSearched.Union(vDoksPositionsSearched).ToList();
            // The special sort groups by year, then by month as formatted text, newest first, then
            // by Nummer descending within a month. Four-digit years and two-digit months order
            // correctly as strings. The other branch sorts by the full date, so there Nummer only
            // breaks ties between equal dates.
            if (AppSettings.UseSpecialSort)
            {
                vDokuments = vDokuments.OrderByDescending(pX => pX.Datum.ToNullString("yyyy"))
                                       .ThenByDescending(pX => pX.Datum.ToNullString("MM"))
                                       .ThenByDescending(pX => pX.Nummer).ToList();
            }
            else
            {
                vDokuments = vDokuments.OrderByDescending(pX => pX.Datum.ToNullDate())
                                       .ThenByDescending(pX => pX.Nummer).ToList();
            }

            return vDokuments;
        }

        private static List<Dokument> DoksFilterDate(IEnumerable<Dokument> pDokumentListe, DateTime? pVon, DateTime? pBis)
        {
            // Both bounds are optional. Von is compared directly. Bis is moved to the start of the
            // next day, so the whole Bis day is included. Example: a Bis of day D at midnight
            // keeps a document from day D at 15:00 and drops one from midnight of day D+1.
            return pDokumentListe.Where(vX =>
                                    (pVon == null || (pVon <= vX.Datum)) &&
                                    (pBis == null || (pBis.Value.AddDays(1) > vX.Datum))).ToList();
        }

        private static List<Dokument> DoksSearched(string pSearch, IEnumerable<Dokument> pDokumentListe, bool pJustShowDeletedItems)
        {
            // Applies the single-document filter to each entry and passes the deleted switch
            // through.
            return pDokumentListe.Where(vX => SearchInDokument(pSearch, vX, pJustShowDeletedItems)).ToList();
        }

        private static List<Dokument> DoksPositionsSearched(string pSearch, IEnumerable<Dokument> pDokumentListe, IEnumerable<Position> pPositions)
        {
            // Collects the positions that match on any of their fields, then keeps the documents
            // whose ID is the DokumentID of such a position. A matching position whose document
            // lies outside the date or status set finds no partner in the join and is dropped.
            List<Position> vPositions = pPositions.Where(vX => Common.SearchFields(pSearch, vX.Name) ||
                                                               Common.SearchFields(pSearch, vX.Beschreibung) ||
                                                               Common.SearchFields(pSearch, vX.Einheit) ||
                                                               Common.SearchFields(pSearch, vX.Kategorie) ||
                                                               Common.SearchFields(pSearch, vX.Subkategorie) ||
                                                               Common.SearchFields(pSearch, vX.Datum1) ||
                                                               Common.SearchFields(pSearch, vX.Datum2) ||
                                                               Common.SearchFields(pSearch, vX.Datum3) ||
                                                               Common.SearchFields(pSearch, vX.Zahl1) ||
                                                               Common.SearchFields(pSearch, vX.Zahl2) ||
                                                               Common.SearchFields(pSearch, vX.Zahl3) ||
                                                               Common.SearchFields(pSearch, vX.Zahl4) ||
                                                               Common.SearchFields(pSearch, vX.Zahl5) ||
                                                               Common.SearchFields(pSearch, vX.Feld1) ||
                                                               Common.SearchFields(pSearch, vX.Feld2) ||
                                                               Common.SearchFields(pSearch, vX.Feld3) ||
                                                               Common.SearchFields(pSearch, vX.Feld4) ||
                                                               Common.SearchFields(pSearch, vX.Feld5) ||
                                                               Common.SearchFields(pSearch, vX.Feld6) ||
                                                               Common.SearchFields(pSearch, vX.Feld7) ||
                                                               Common.SearchFields(pSearch, vX.Feld8)).ToList();


            // Inner join: one output entry per matching position. A document with three matching
            // positions appears three times here until the caller's Union removes the repeats.
            return pDokumentListe.Join(vPositions, pVok => pVok.ID, pVpos => pVpos.DokumentID, (pVdok, pVpos) => pVdok).ToList();
        }

        /// <summary>
        /// Returns a filtered list
        /// </summary>
        public static IEnumerable<VertragViewItem> SearchInVerträge(string pSearch, List<VertragViewItem> pMainDataList)
        {
            // A null list gives an empty list.
            if (pMainDataList == null)
            {
                return new List<VertragViewItem>();
            }

            // Unlike the document search, there is no status gate and no blank-search shortcut.
            // Every item goes through Common.SearchFields, and the result is ordered by Nummer
            // descending.
            return pMainDataList
                    .Where(vX =>
                               Common.SearchFields(pSearch, vX.Name) ||
                               Common.SearchFields(pSearch, vX.Nummer) ||
                               Common.SearchFields(pSearch, vX.Kunde) ||
                               Common.SearchFields(pSearch, vX.Datum) ||
                               Common.SearchFields(pSearch, vX.StatusText) ||
                               Common.SearchFields(pSearch, vX.IntervalTyp) ||
                               Common.SearchFields(pSearch, vX.Interval)
                          )
                    .OrderByDescending(vX => vX.Nummer).ToList();
        }
        #endregion

        #region Show visibility

        /// <summary>
        /// A blank caption hides the layout item. A non-blank caption shows it, and the caption is
        /// written only when it actually changed.
        /// </summary>
        public static void CheckVisibility(LayoutControlItem pLayoutControlItem, string pName)
        {
            if (string.IsNullOrWhiteSpace(pName))
            {
                pLayoutControlItem.Visibility = Visibility.Collapsed;
            }
            else
            {
                pLayoutControlItem.Visibility = Visibility.Visible;
                // Caption is an object, so it is compared through its text. An unchanged caption
                // is not reassigned.
                if (pLayoutControlItem.Caption.ToString() != pName)
                {
                    pLayoutControlItem.Caption = pName;
                }
            }
            // UpdateLayout runs the layout pass now, so the effect of hiding or showing the item
            // is applied before the caller continues.
            pLayoutControlItem.UpdateLayout();
        }

        public static void CheckVisibility(GridColumn pGridColumn, Visibility pVisibility)
        {
            // Maps WPF visibility to the column's bool, so Hidden and Collapsed both hide the
            // column.
            pGridColumn.Visible = pVisibility == Visibility.Visible;
        }

        public static void CheckVisibility(GridColumn pLayoutControlItem, string pKundeFeld1)
        {
        }

        #endregion

        #region convert

        /// <summary>
        /// Parses with decimal.TryParse in the current culture. Null, blank or malformed text gives
        /// null instead of throwing.
        /// </summary>
        public static decimal? Convert(string pBestandDefault)
        {
            if (decimal.TryParse(pBestandDefault, out decimal vDecimal))
            {
                return vDecimal;
            }
            return null;
        }

        /// <summary>
        /// Joins the address parts into one comma-separated line. It returns null only when all
        /// five parts are blank.
        /// </summary>
        public static string FormatAdresse(string pStrasse, string pPlz, string pOrt, string pPostfach, string pLand)
        {
            if (string.IsNullOrWhiteSpace(pPlz) &&
                string.IsNullOrWhiteSpace(pOrt) &&
                string.IsNullOrWhiteSpace(pStrasse) &&
                string.IsNullOrWhiteSpace(pPostfach) &&
                string.IsNullOrWhiteSpace(pLand))
            {
                return null;
            }
            // Empty middle parts leave ", , ", and each such occurrence is collapsed once. A
            // trailing comma left after trimming is removed below. Example: Strasse "Hauptstr. 1",
            // Plz "1010", Ort "Wien", blank Postfach and Land gives "Hauptstr. 1, 1010 Wien, , ".
            // The replace turns that into "Hauptstr. 1, 1010 Wien, ", trimming gives "Hauptstr. 1,
            // 1010 Wien,", and removing the comma gives "Hauptstr. 1, 1010 Wien".
            string vAdr = (pStrasse + ", " + pPlz + " " + pOrt + ", " + pPostfach + ", " + pLand).Replace(", , ", ", ").Trim();
            if (vAdr.EndsWith(","))
            {
                vAdr = vAdr.Remove(vAdr.Length - 1);
            }
            return vAdr;
        }

        /// <summary>
        /// Joins the parts with single spaces and puts the title after the salutation only when the
        /// title is non-empty. Trim only removes spaces at the ends, so an empty part in the middle
        /// leaves a double space. Example: "Herr", an empty Vorname and the Nachname "Muster" give
        /// "Herr  Muster".
        /// </summary>
        public static string FormatAnredeTitelName(string pAnrede, string pVorname, string pNachname, string pTitel)
        {
            if (string.IsNullOrEmpty(pTitel))
            {
                return (pAnrede + " " + pVorname + " " + pNachname).Trim();
            }

            return (pAnrede + " " + pTitel + " " + pVorname + " " + pNachname).Trim();
        }

        /// <summary>
        /// Same pattern without the salutation; the title goes first when it is set.
        /// </summary>
        public static string FormatTitelName(string pVorname, string pNachname, string pTitel)
        {
            if (string.IsNullOrEmpty(pTitel))
            {
                return (pVorname + " " + pNachname).Trim();
            }

            return (pTitel + " " + pVorname + " " + pNachname).Trim();
        }

        #endregion

        #region helpers

        public static string MakeVersionString(this Version pVer)
        {
            // Drops the last two characters of the version text. For a four-part version with a
            // one-digit revision this removes the dot and the revision, leaving three parts.
            return pVer.ToString().Substring(0, pVer.ToString().Length - 2);
        }

        public static Version GetVersion()
        {
            // Version of the assembly that contains this class, as recorded in its assembly name.
            return Assembly.GetExecutingAssembly().GetName().Version;
        }

        /// <summary>
        /// Gibt Dokumentenamen zum Übergabe DokumentTyp wieder.
        /// </summary>
        public static string GetDokumentName(DokumentTyp pDokumentTyp)
        {
            // Casts to int so that the int? overload holds the one mapping.
            return GetDokumentName((int)pDokumentTyp);
        }

        /// <summary>
        /// Gibt Dokumentenamen zum Übergabe DokumentTyp wieder.
        /// </summary>
        public static string GetDokumentName(this int? pTyp)
        {
            // Null gives the fixed text "kein Typ passend". Four types get spelled-out names with
            // spaces, and the four invoice variants all read "Rechnung". Every other type uses its
            // enum member name. A number that is not a defined member gets null from Enum.GetName.
            if (pTyp != null)
            {
                DokumentTyp vType = (DokumentTyp)pTyp;
                switch (vType)
                {
                    case DokumentTyp.Zahlungserinnerung:
                        return "Zahlungserinnerung";
                    case DokumentTyp.ErsteMahnung:
                        return "Erste Mahnung";
                    case DokumentTyp.LetzteMahnung:
                        return "Letzte Mahnung";
                    case DokumentTyp.OffenerAuftrag:
                        return "Offener Auftrag";
                }

                if (vType == DokumentTyp.Rechnung ||
                    vType == DokumentTyp.Rechnung2 ||
                    vType == DokumentTyp.Rechnung3 ||
                    vType == DokumentTyp.Rechnung4)
                {
                    return "Rechnung";
                }

                return Enum.GetName(typeof(DokumentTyp), vType);
            }
            else
            {
                return "kein Typ passend";
            }
        }

        public static string GetIntervalTypName(int? pTyp)
        {
            // Returns the enum member name for the interval type, or null for an undefined number.
            // A null input gives "kein Typ passend".
            if (pTyp != null)
            {
                WiederholungIntervalTyp vType = (WiederholungIntervalTyp)pTyp;
                return Enum.GetName(typeof(WiederholungIntervalTyp), vType);
            }
            else
            {
                return "kein Typ passend";
            }
        }

        public static decimal? RoundToPreisDecimal(decimal? pValue)
        {
            if (pValue != null)
            {
                // Rounds half away from zero to the number of decimal places in
                // AppSettings.NachkommastellenPreis. The sign split makes negatives mirror
                // positives. Example with 2 places: 2.345 becomes 234.5 + 0.5 = 235, which floors
                // to 235, giving 2.35. For -2.345 the absolute value is rounded the same way and
                // negated, giving -2.35. Null stays null.
                decimal vF = (decimal)Math.Pow(10, AppSettings.NachkommastellenPreis);
                //Je nach vzeichen, weil sonst wird es immer aufgerundet
                if (pValue.Value >= 0)
                {
                    return Math.Floor((pValue.Value * vF) + (decimal.One / 2)) / vF;
                }
                else
                {
                    return -(Math.Floor((Math.Abs(pValue.Value) * vF) + (decimal.One / 2)) / vF);
                }
            }

            return null;
        }

        public static decimal? RoundTo2Decimal(this decimal? pValue)
        {
            // Fixed two-place version of RoundToPreisDecimal, half away from zero. Example: 0.125
            // becomes 12.5 + 0.5 = 13, giving 0.13, and -0.125 gives -0.13.
            if (pValue != null)
            {
                //Je nach vzeichen, weil sonst wird es immer aufgerundet
                if (pValue.Value >= 0)
                {
                    return Math.Floor((pValue.Value * 100) + (decimal.One / 2)) / 100;
                }
                else
                {
                    return -(Math.Floor((Math.Abs(pValue.Value) * 100) + (decimal.One / 2)) / 100);
                }
            }

            return null;
        }

        public static decimal? RoundTo4Decimal(this decimal? pValue)
        {
            // Four places with no sign split, so halves move toward positive infinity. Example:
            // 1.23455 gives 12345.5 + 0.5 = 12346, so 1.2346. For -1.23455, -12345.5 + 0.5 =
            // -12345, so -1.2345.
            if (pValue != null)
            {
                return Math.Floor((pValue.Value * 10000) + (decimal.One / 2)) / 10000;
            }

            return null;
        }

        public static string Clean(string pString)
        {
            // Maps null, empty and whitespace-only text to string.Empty. Any other text is
            // returned unchanged, including its outer spaces.
            return !string.IsNullOrWhiteSpace(pString) ? pString : string.Empty;
        }

        /// <summary>
        /// Berechnet das Von und Bis Datum, nach dem in der ComboBox die Datumsfilterung gewählt wurde.
        /// </summary>	
        internal static void ComputeDateValues(ComboBoxEdit pCbDatumFilter, DateEdit pTbDatumVon, DateEdit pTbDatumBis, EditValueChangedEventHandler pTbDatumVonOnEditValueChanged)
        {
            // The handler is detached while both editors are set, so it does not run for the
            // in-between state where only Von has its new value. It is attached again at the end,
            // so after the call it is attached to each editor whether or not it was attached
            // before.
            if (pTbDatumVonOnEditValueChanged != null)
            {
                pTbDatumVon.EditValueChanged -= pTbDatumVonOnEditValueChanged;
                pTbDatumBis.EditValueChanged -= pTbDatumVonOnEditValueChanged;
            }

            // The combo index decides the range. Index 0 clears both ends, 1 to 10 are fixed
            // ranges relative to today, and higher indexes are single years read from the item
            // text. Both ends are whole days; DoksFilterDate later treats Bis as covering its full
            // day.
            if (pCbDatumFilter.SelectedIndex == 0) // alle
            {
                pTbDatumVon.EditValue = null;
                pTbDatumBis.EditValue = null;
            }
            else
            {
                if (pCbDatumFilter.SelectedIndex == 1) // heute
                {
                    pTbDatumVon.EditValue = DateTime.Now.Date;
                    pTbDatumBis.EditValue = DateTime.Now.Date;
                }
                else if (pCbDatumFilter.SelectedIndex == 2) // Gestern
                {
                    pTbDatumVon.EditValue = DateTime.Now.Date.AddDays(-1);
                    pTbDatumBis.EditValue = DateTime.Now.Date.AddDays(-1);
                }
                else if (pCbDatumFilter.SelectedIndex == 3) // diese Woche
                {
                    // DayOfWeek counts Sunday as 0, so (DayOfWeek + 6) % 7 is the number of days
                    // since Monday. The range runs Monday to Sunday. Example: on a Wednesday (3),
                    // the range runs from two days ago to four days ahead. On a Sunday the range
                    // ends today.
                    pTbDatumVon.EditValue = DateTime.Today.AddDays(-1 * (((int)DateTime.Today.DayOfWeek + 6) % 7));
                    pTbDatumBis.EditValue = DateTime.Today.AddDays(-1 * (((int)DateTime.Today.DayOfWeek + 6) % 7)).AddDays(6);
                }
                else if (pCbDatumFilter.SelectedIndex == 4) // letzte Woche
                {
                    // The same Monday-to-Sunday range, moved back seven days.
                    pTbDatumVon.EditValue = DateTime.Today.AddDays(-1 * (((int)DateTime.Today.DayOfWeek + 6) % 7)).AddDays(-7);
                    pTbDatumBis.EditValue = DateTime.Today.AddDays(-1 * (((int)DateTime.Today.DayOfWeek + 6) % 7)).AddDays(6).AddDays(-7);
                }
                else if (pCbDatumFilter.SelectedIndex == 5) // Dieser Monat
                {
                    pTbDatumVon.EditValue = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    // The first day of next month minus one day gives the last day of this month,
                    // whatever its length.
                    pTbDatumBis.EditValue = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1).AddDays(-1);
                }
                else if (pCbDatumFilter.SelectedIndex == 6) // Letzter Monat
                {
                    // Bis adds and then subtracts one month, landing on the first of this month,
                    // so one day less is the last day of the previous month. In January,
                    // AddMonths(-1) on Von crosses into December of the previous year.
                    pTbDatumVon.EditValue = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
                    pTbDatumBis.EditValue = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1).AddMonths(-1).AddDays(-1);
                }
                else if (pCbDatumFilter.SelectedIndex == 7) // dieses Quartal
                {
                    // Integer division maps the month to the first month of its quarter. Example:
                    // month 8 gives (7 / 3) * 3 + 1 = 7, so the range runs from the first of month
                    // 7 to the last day of month 9.
                    int vCurrQuartMonth = (((DateTime.Now.Month - 1) / 3) * 3) + 1;
                    DateTime vDateFrom = (new DateTime(DateTime.Now.Year, vCurrQuartMonth, 1)).Date;
                    pTbDatumVon.EditValue = vDateFrom;
                    pTbDatumBis.EditValue = vDateFrom.AddMonths(3).AddDays(-1);
                }
                else if (pCbDatumFilter.SelectedIndex == 8) // letztes Quartal
                {
                    // Starts from the first day of the current quarter and steps back three
                    // months. Example: in month 2 the current quarter starts in month 1, so the
                    // range covers months 10 to 12 of the previous year.
                    int vCurrQuartMonth = (((DateTime.Now.Month - 1) / 3) * 3) + 1;
                    DateTime vDate = (new DateTime(DateTime.Now.Year, vCurrQuartMonth, 1)).Date;

                    pTbDatumVon.EditValue = vDate.AddMonths(-3);
                    pTbDatumBis.EditValue = vDate.AddDays(-1);
                }
                else if (pCbDatumFilter.SelectedIndex == 9) // Dieses Jahr
                {
                    pTbDatumVon.EditValue = new DateTime(DateTime.Now.Year, 1, 1);
                    pTbDatumBis.EditValue = new DateTime(DateTime.Now.Year, 12, 31);
                }
                else if (pCbDatumFilter.SelectedIndex == 10) // Letztes Jahr
                {
                    pTbDatumVon.EditValue = new DateTime(DateTime.Now.Year - 1, 1, 1);
                    pTbDatumBis.EditValue = new DateTime(DateTime.Now.Year - 1, 12, 31);
                }
                else if (pCbDatumFilter.SelectedIndex > 10)
                {
                    // == Jahr
                    var vItem = pCbDatumFilter.SelectedItem as ComboBoxEditItem;
                    if (vItem != null)
                    {
                        // Items past index 10 carry the text "Jahr " followed by a year, and
                        // removing the prefix leaves the number. Text that is not a number makes
                        // Convert.ToInt32 throw a FormatException. A selection that is not a
                        // ComboBoxEditItem leaves both editors unchanged.
                        int vYear = System.Convert.ToInt32(vItem.Content.ToNullString().Replace("Jahr ", ""));
                        pTbDatumVon.EditValue = new DateTime(vYear, 1, 1);
                        pTbDatumBis.EditValue = new DateTime(vYear, 12, 31);
                    }
                }
            }

            if (pTbDatumVonOnEditValueChanged != null)
            {
                pTbDatumVon.EditValueChanged += pTbDatumVonOnEditValueChanged;
                pTbDatumBis.EditValueChanged += pTbDatumVonOnEditValueChanged;
            }
        }

        /// <summary>
        /// Berechnet die Zinsen, die NICHT gerundet sind.
        /// </summary>		
        internal static decimal? CalculateZinsen(decimal? pBetrag, decimal? pZinsen, int? pFrist)
        {
            // Simple interest on a 360-day year: amount times rate times days divided by 360.
            // Example: 1000 with a rate of 0.05 for 90 days gives 50 * 0.25 = 12.5. A null in any
            // argument gives null through lifted arithmetic.
            decimal? vBegTemp = pBetrag * pZinsen;
            decimal? vFristTemp = pFrist / (decimal)360;
            if (vBegTemp != null && vFristTemp != null)
            {
                return vBegTemp * vFristTemp;
            }

            return null;
        }

        /// <summary>
        /// Rundet eine decimal Zahl auf 0.05
        /// </summary>
        internal static decimal? RappenRundung(this decimal? pBetrag)
        {
            if (pBetrag != null)
            {
                // Scales to twentieths, rounds half away from zero, and scales back, giving steps
                // of 0.05. Example: 12.33 * 20 = 246.6 rounds to 247, and 247 * 5 / 100 = 12.35.
                // For 12.32, 246.4 rounds to 246, giving 12.30. The midpoint 12.325 gives 246.5,
                // which is rounded away from zero to 247, giving 12.35.
                return Math.Round(pBetrag.Value * (decimal)20d, MidpointRounding.AwayFromZero) * (decimal)5d / 100;
            }

            return null;
        }

        /// <summary>
        /// Reads a semicolon list file into display entries. If the path does not exist,
        /// GetImportBeispielPath supplies another path; if that one does not exist either, the list
        /// stays empty. Rows are split on CRLF only.
        /// </summary>
        internal static List<string> FillWithValuesFromFile(string pKontenplanPfad)
        {
            List<string> vKonten = new List<string>();
            vKonten.Clear();

            string vPath = pKontenplanPfad;

            if (!File.Exists(vPath))
            {
                vPath = vPath.GetImportBeispielPath();
            }

            if (File.Exists(vPath))
            {
                string[] rows = File.ReadAllText(vPath).Split(new[] { "\r\n" }, StringSplitOptions.None);
                foreach (string row in rows)
                {
                    // A row with two or more fields becomes "second (first)"; for example
                    // "4000;Erlöse 20%" becomes "Erlöse 20% (4000)". That bracketed four-digit
                    // number is what GetKontoNummer and GetKontoWithoutNummer look for. Fields
                    // after the second are ignored, and a row without semicolons is taken whole.
                    var vSpallten = row.Split(';');
                    if (vSpallten.Length > 1)
                    {
                        vKonten.Add((vSpallten[1] + " (" + vSpallten[0] + ")").CleanUp());
                    }

                    if (vSpallten.Length == 1)
                    {
                        vKonten.Add(row.CleanUp());
                    }
                }
            }

            return vKonten;
        }

        internal static string ExportZipToFile(string pKontenplanPfad)
        {
            // Returns the entries read from the file, joined one per line.
            return FillWithValuesFromList(FillWithValuesFromFile(pKontenplanPfad));
        }

        internal static string ReadFromFile(string pKontenplanPfad)
        {
            // Gives the same result as ExportZipToFile: the file's entries joined by line breaks.
            return FillWithValuesFromList(FillWithValuesFromFile(pKontenplanPfad));
        }

        internal static List<string> FillWithValuesFromText(string pText)
        {
            List<string> vKonten = new List<string>();
            // Splits on every semicolon and keeps empty fields, so "a;;b" yields three entries,
            // each passed through CleanUp.
            string[] columns = pText.Split(new[] { ";" }, StringSplitOptions.None);
            foreach (string column in columns)
            {
                vKonten.Add(column.CleanUp());
            }

            return vKonten;
        }

        internal static string FillWithValuesFromTextStr(string pText)
        {
            string vText = string.Empty;
            string[] columns = pText.Split(new[] { ";" }, StringSplitOptions.None);
            foreach (string column in columns)
            {
                // Same split, but the fields are joined with Environment.NewLine. RemoveFromEnd
                // then strips the line break added after the last field.
                vText = vText + column.CleanUp() + Environment.NewLine;
            }

            return vText.RemoveFromEnd(Environment.NewLine);
        }

        internal static string FillWithValuesFromList(List<string> pList)
        {
            string vText = string.Empty;
            foreach (string column in pList)
            {
                // Joins the list entries one per line after CleanUp and strips the final line
                // break.
                vText = vText + column.CleanUp() + Environment.NewLine;
            }

            return vText.RemoveFromEnd(Environment.NewLine);
        }

        internal static List<string> GetListValuesFromString(string pList)
        {
            // A raw split without CleanUp, unlike FillWithValuesFromText. A null input throws on
            // the Split call.
            return pList.Split(';').ToList();
        }

        public static decimal? Divide(decimal? pDividend, decimal? pDivisior, decimal? pDefaultNullValue)
        {
            // The zero check comes first, so a zero divisor returns pDefaultNullValue even when
            // the dividend is null; Divide(null, 0, 1) gives 1. Otherwise a null on either side
            // gives null. A null divisor compares unequal to 0 and so reaches that branch.
            if (pDivisior == 0)
            {
                return pDefaultNullValue;
            }

            if (pDividend == null || pDivisior == null)
            {
                return null;
            }

            return pDividend.Value / pDivisior.Value;
        }

        public static decimal? Abs(decimal? pBrutto)
        {
            if (pBrutto == null)
            {
                return null;
            }

            return Math.Abs(pBrutto.Value);
        }

        /// <summary>
        /// Matches a four-digit number in round brackets, the account-number part of the entries
        /// built by FillWithValuesFromFile. Inside this class the simple name Regex refers to this
        /// field. Regex.Escape and the two-string Regex.IsMatch in FindKontoByUst still reach the
        /// static members of the Regex class, because the field's type has the same name.
        /// </summary>
        private static readonly Regex Regex = new Regex(@"\(\d{4}\)");

        /// <summary>
        /// The revenue account for a VAT rate: a 0 % line for a customer in another country goes to
        /// the EU or the export account; otherwise the first account of the list whose text names
        /// the rate ("Erlöse 20%" for 0.2), or null.
        /// </summary>
        internal static string FindKontoByUst(decimal pUst, List<string> pKonten, string pLand)
        {
            // A zero rate for a customer whose country differs from the company country picks an
            // account by region: one account for countries in the EU list, another for all others.
            // A blank country is treated like the home country and falls through to the text
            // match.
            if (pUst == 0 && !string.IsNullOrWhiteSpace(pLand) && pLand != AppSettings.MandantLand)
            {
                return AppSettingsListBoxes.EuLand.Contains(pLand)
                    ? AppSettings.KontenplanErtragskontoEu0Prozent
                    : AppSettings.KontenplanErtragskontoAusland0Prozent;
            }
            // Turns the rate into a percent number with at most two decimals, in the current
            // culture: 0.2 gives "20", and 0.055 gives "5.5" or "5,5". The pattern requires that
            // the number is not preceded by a digit, comma or dot, and is followed by an optional
            // space and %. So rate 0.07 matches neither "17%" nor "2,7%". Null entries are
            // skipped, and no match gives null.
            var vProzent = Regex.Escape((pUst * 100).ToString("0.##"));
            return pKonten.FirstOrDefault(pX => pX != null && Regex.IsMatch(pX, @"(^|[^\d,.])" + vProzent + @"\s?%"));
        }

        /// <summary>
        /// Gibt die Nummer von einem String wieder.
        /// </summary>
        public static string GetKontoNummer(string pKonto)
        {
            if (!string.IsNullOrWhiteSpace(pKonto))
            {
                // Returns the digits of the first bracketed four-digit number: "Erlöse 20% (4000)"
                // gives "4000". The loop returns on its first pass, so only the first match
                // counts. Blank text or no match gives "0000".
                foreach (var vMatch in Regex.Matches(pKonto))
                {
                    return vMatch.ToString().Replace("(", "").Replace(")", "");
                }
            }

            return "0000";
        }

        /// <summary>
        /// Gibt den String ohne Nummer wieder.
        /// </summary>
        public static string GetKontoWithoutNummer(string pKonto)
        {
            // Removes the text of the first match, and any identical repeats of it, and leaves
            // everything else as it is. Example: "Erlöse 20% (4000)" gives "Erlöse 20% " with its
            // trailing space. Without a match the input comes back unchanged. Unlike
            // GetKontoNummer there is no blank check, and Regex.Matches throws on null.
            foreach (var vMatch in Regex.Matches(pKonto))
            {
                //Gefunden und ersetzen.
                return pKonto.Replace(vMatch.ToString(), "");
            }

            return pKonto;
        }

        /// <summary>
        /// Converts an image with a dpi=96
        /// </summary>	
        public static BitmapSource ConvertBitmapTo96Dpi(BitmapImage pBitmapImage)
        {
            // Copies the pixels unchanged into a new bitmap at 96 dpi, so WPF draws it at its
            // pixel size in device-independent units.
            const double vDpi = 96d;

            int vWidthInPixels = pBitmapImage.PixelWidth;
            int vHeightInPixels = pBitmapImage.PixelHeight;
            int vStride = vWidthInPixels * pBitmapImage.Format.BitsPerPixel;

            // The buffer holds stride times height bytes. CopyPixels fills it row by row with that
            // stride, and BitmapSource.Create reads it back with the same stride.
            byte[] vPixelData = new byte[vStride * vHeightInPixels];
            pBitmapImage.CopyPixels(vPixelData, vStride, 0);

            return BitmapSource.Create(vWidthInPixels, vHeightInPixels, vDpi, vDpi, pBitmapImage.Format, null, vPixelData, vStride);
        }

        /// <summary>
        /// Converts BitmapSource to BitmapImage
        /// </summary>
        public static BitmapImage ConvertToImage(BitmapSource pBitmapSource)
        {
            // Encodes the bitmap as JPEG into memory and loads a BitmapImage from that stream.
            // JPEG has no alpha channel, so transparency is not kept.
            JpegBitmapEncoder vEncoder = new JpegBitmapEncoder();
            MemoryStream vMemStream = new MemoryStream();
            BitmapImage vBitImg = new BitmapImage();

            vEncoder.Frames.Add(BitmapFrame.Create(pBitmapSource));
            vEncoder.Save(vMemStream);
            // Rewinds the stream so that decoding during EndInit starts at the first encoded byte.
            vMemStream.Position = 0;

            vBitImg.BeginInit();
            vBitImg.StreamSource = vMemStream;
            vBitImg.EndInit();
            return vBitImg;
        }

        /// <summary>
        /// MAkes an image from a uri
        /// </summary>
        internal static BitmapImage MakeImageFromUri(string pPath)
        {
            // Loads the file as an image, sets it to 96 dpi and re-encodes it as JPEG through the
            // two converters above. Out-of-memory is rethrown as an exception carrying the
            // localised smaller-image text, and the caller must handle it. Any other failure,
            // including a path that is not an absolute URI, shows a warning and returns null.
            try
            {
                BitmapImage vBitmapImage = new BitmapImage();
                vBitmapImage.BeginInit();
                vBitmapImage.UriSource = new Uri(pPath);
                vBitmapImage.EndInit();
                return ConvertToImage(ConvertBitmapTo96Dpi(vBitmapImage.Clone()));
            }
            catch (OutOfMemoryException vEx)
            {
                throw new Exception(Resources.Localization.Resources.BitteLadenSieEinKleineresBildHoch, vEx);
            }
            catch (Exception vEx)
            {
                // The format arguments are the path and the exception message; the message fills
                // the {1} slot added here between the localised texts.
                MessageBox.ShowWarning(String.Format(Resources.Localization.Resources.DieDatei0KonnteNichtAlsBildVerarbeitetWerden + Environment.NewLine +
                                                 Environment.NewLine +
                                                 Resources.Localization.Resources.Fehlermeldung + Environment.NewLine + "{1}" + Environment.NewLine +
                                                 Environment.NewLine +
                                                 Resources.Localization.Resources.BitteWählenSieEinAnderesBild,
                                                 pPath,
                                                 vEx.Message));
                return null;
            }
        }

        /// <summary>
        /// Returns path form Vorlagen Folder
        /// </summary>
        public static string GetVorlagenPath()
        {
            // A configured template folder wins. Otherwise the Vorlagen folder next to the program
            // is used, as in GetStandardVorlagenVereichnisPfad.
            if (!string.IsNullOrWhiteSpace(AppSettings.VorlagenVerzeichnisPfad))
            {
                return AppSettings.VorlagenVerzeichnisPfad;
            }

            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Vorlagen\\";
        }

        /// <summary>
        /// Returns path form execuing assembly
        /// </summary>
        public static string GetExecutingAssemblyPath(string pFileName = null)
        {
            // Without a file name the folder comes back without a trailing separator. With a file
            // name, a backslash and the name are appended.
            if (string.IsNullOrWhiteSpace(pFileName))
            {
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }

            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + pFileName;
        }

        /// <summary>
        /// Checks an uid number
        /// </summary>
        public static void CheckUid(string pUid)
        {
            try
            {
                // Opens the EU VAT number check page (VIES) in the default browser, passing the
                // country code and the number. The first two characters are taken as the country
                // code. Every occurrence of that code and every capital U are then removed, and
                // for AT a single U is put back in front. Example: ATU12345678 gives AT and
                // U12345678, and DE123456789 gives DE and 123456789. Null or input of two
                // characters or fewer does nothing.
                string vUid = pUid;
                if (vUid != null && vUid.Length > 2)
                {
                    string vCountryCode = vUid.Substring(0, 2);
                    vUid = vUid.Replace(vCountryCode, "").Replace("U", "");
                    if (vCountryCode == "AT")
                    {
                        vUid = "U" + vUid;
                    }

                    Process.Start(new ProcessStartInfo("http://ec.europa.eu/taxation_customs/vies/viesquer.do?ms=" + Uri.EscapeDataString(vCountryCode) + "&iso=" +
                                  Uri.EscapeDataString(vCountryCode) + "&vat=" + Uri.EscapeDataString(vUid)) { UseShellExecute = true });
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown to the user instead of being thrown to the caller.
                Common.HandleException(ex, true, null);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Frage nach ob gespeichert werden soll
        /// </summary>	
        internal static MessageBoxResult GetQuestionSaveResult(bool pShowCancel = false)
        {
            // Asks the localised save-changes question and returns the button the user chose.
            // pShowCancel is handed through to the dialog.
            return MessageBox.ShowQuestion(Resources.Localization.Resources.WollenSieDieÄnderungenSpeichern, "", "", pShowCancel, MessageBoxOptions.None);
        }

        public static IEnumerable<Kunde> SearchInKunde(string pSearch, IEnumerable<Kunde> pItemList, bool pSortKundenAbsteigend)
        {
            // Filters lazily through SearchInKundeOr, then sorts by Nummer, descending when
            // pSortKundenAbsteigend is set. ToList runs the filter once per call and fixes the
            // result.
            var vKundeEnumerable = SearchInKundeOr(pSearch, pItemList, pSortKundenAbsteigend);
            if (pSortKundenAbsteigend)
            {
                return vKundeEnumerable.OrderByDescending(pX => pX.Nummer).ToList();
            }

            return vKundeEnumerable.OrderBy(pX => pX.Nummer).ToList();
        }

        public static IEnumerable<Kunde> SearchInKundeOr(string pSearch, IEnumerable<Kunde> pItemList, bool pSortKundenAbsteigend)
        {
            // Iterator, so nothing is filtered until the caller enumerates. It uses the default
            // status gate, so only customers whose status is not 200 are returned.
            foreach (var vKunde in pItemList)
            {
                if (SearchInKunde(pSearch, vKunde))
                    yield return vKunde;
            }
        }

        internal static bool SearchInKunde(this string pSearch, Kunde pX, bool pIsShowJustDeleted = false)
        {
            // Same two gates as the document search: first the status against the deleted switch,
            // then a blank search passes all, and otherwise one of the listed fields must match.
            // Because it is an extension on string, it can also be called on the search text.
            if ((!pIsShowJustDeleted && pX.Status != 200) || (pIsShowJustDeleted && pX.Status == 200))
            {
                if (!string.IsNullOrWhiteSpace(pSearch) && !(false
                                                            || Common.SearchFields(pSearch, pX.Nummer.ToString())
                                                       || Common.SearchFields(pSearch, pX.Name)
                                                       || Common.SearchFields(pSearch, pX.Anrede)
                                                       || Common.SearchFields(pSearch, pX.Titel)
                                                       || Common.SearchFields(pSearch, pX.Vorname)
                                                       || Common.SearchFields(pSearch, pX.Nachname)
                                                       || Common.SearchFields(pSearch, pX.Firma)
                                                       || Common.SearchFields(pSearch, pX.Email)
                                                       || Common.SearchFields(pSearch, pX.Email2)
                                                       || Common.SearchFields(pSearch, pX.Homepage)
                                                       || Common.SearchFields(pSearch, pX.Telefon)
                                                       || Common.SearchFields(pSearch, pX.Mobil)
                                                       || Common.SearchFields(pSearch, pX.Fax)
                                                       || Common.SearchFields(pSearch, pX.Uid)
                                                       || Common.SearchFields(pSearch, pX.AdrStrasse)
                                                       || Common.SearchFields(pSearch, pX.AdrPlz)
                                                       || Common.SearchFields(pSearch, pX.AdrOrt)
                                                       || Common.SearchFields(pSearch, pX.AdrLand)
                                                       || Common.SearchFields(pSearch, pX.LiefStrasse)
                                                       || Common.SearchFields(pSearch, pX.LiefPlz)
                                                       || Common.SearchFields(pSearch, pX.LiefOrt)
                                                       || Common.SearchFields(pSearch, pX.LiefLand)
                                                       || Common.SearchFields(pSearch, pX.Zahl1)
                                                       || Common.SearchFields(pSearch, pX.Zahl2)
                                                       || Common.SearchFields(pSearch, pX.Zahl3)
                                                       || Common.SearchFields(pSearch, pX.Zahl4)
                                                       || Common.SearchFields(pSearch, pX.Zahl5)
                                                       || Common.SearchFields(pSearch, pX.Datum1)
                                                       || Common.SearchFields(pSearch, pX.Datum2)
                                                       || Common.SearchFields(pSearch, pX.Datum3)
                                                       || Common.SearchFields(pSearch, pX.Zahl5)
                                                       || Common.SearchFields(pSearch, pX.Feld1)
                                                       || Common.SearchFields(pSearch, pX.Feld2)
                                                       || Common.SearchFields(pSearch, pX.Feld3)
                                                       || Common.SearchFields(pSearch, pX.Feld4)
                                                       || Common.SearchFields(pSearch, pX.Feld5)
                                                       || Common.SearchFields(pSearch, pX.Feld6)
                                                       || Common.SearchFields(pSearch, pX.Feld7)
                                                       || Common.SearchFields(pSearch, pX.Feld8)
                                                       || Common.SearchFields(pSearch, pX.Kommentar)))
                {
                    return false;
                }

                return true;
            }
            return false;
        }

        public static bool SearchInProdukt(string pSearch, Produkt pX, bool pShowGesperrt, bool pIsMeldeschwelleClicked = false, bool pIsShowJustDeleted = false)
        {
            // Four gates in order. First, the status against the deleted switch. Second, blocked
            // products pass only when pShowGesperrt is true. Third, with pIsMeldeschwelleClicked
            // set, only stocked products at or below their minimum pass. Fourth, a blank search
            // passes, and otherwise one field must match.
            if ((!pIsShowJustDeleted && pX.Status != 200) || (pIsShowJustDeleted && pX.Status == 200))            
            {
                // A null Gesperrt counts as not blocked.
                if (pShowGesperrt == true ||
                    (pShowGesperrt == false && pX.Gesperrt != true))
                {
                    // A missing stock counts as 0. Example: Lager true, Minimalbestand 5 and
                    // Bestand null give 0 <= 5, so the product passes. A null Minimalbestand never
                    // passes this gate.
                    if (!pIsMeldeschwelleClicked ||
                        (pX.Lager == true && pX.Minimalbestand != null &&
                         (pX.Bestand ?? 0) <= pX.Minimalbestand))
                    {
                        if (!string.IsNullOrWhiteSpace(pSearch) && !(false
                                                                    || Common.SearchFields(pSearch, pX.Nummer)
                                                           || Common.SearchFields(pSearch, pX.Name)
                                                           || Common.SearchFields(pSearch, pX.Kategorie)
                                                           || Common.SearchFields(pSearch, pX.Einheit)
                                                           || Common.SearchFields(pSearch, pX.Nettopreis)
                                                           || Common.SearchFields(pSearch, pX.Barcode)
                                                           || Common.SearchFields(pSearch, pX.Beschreibung)
                                                           || Common.SearchFields(pSearch, pX.Artikelnummer)
                                                           || Common.SearchFields(pSearch, pX.Zahl1)
                                                           || Common.SearchFields(pSearch, pX.Zahl2)
                                                           || Common.SearchFields(pSearch, pX.Zahl3)
                                                           || Common.SearchFields(pSearch, pX.Zahl4)
                                                           || Common.SearchFields(pSearch, pX.Zahl5)
                                                           || Common.SearchFields(pSearch, pX.Feld1)
                                                           || Common.SearchFields(pSearch, pX.Feld2)
                                                           || Common.SearchFields(pSearch, pX.Feld3)
                                                           || Common.SearchFields(pSearch, pX.Feld4)
                                                           || Common.SearchFields(pSearch, pX.Feld5)
                                                           || Common.SearchFields(pSearch, pX.Feld6)
                                                           || Common.SearchFields(pSearch, pX.Feld7)
                                                           || Common.SearchFields(pSearch, pX.Feld8)
                                                           || Common.SearchFields(pSearch, pX.Datum1)
                                                           || Common.SearchFields(pSearch, pX.Datum2)
                                                           || Common.SearchFields(pSearch, pX.Datum3)
                                                           || Common.SearchFields(pSearch, pX.Kommentar)))
                        {
                            return false;
                        }

                        return true;
                    }
                }
            }
            return false;
        }

        public static IEnumerable<Produkt> SearchInProdukteOr(string pSearch, IEnumerable<Produkt> pRoduktListe, bool pProduktSortAbsteigend, bool pShowGesperrt)
        {
            foreach (Produkt vProdukt in pRoduktListe)
            {
                // Calls the single-product check with its defaults, so no low-stock gate applies
                // and only products whose status is not 200 are returned.
                if (SearchInProdukt(pSearch, vProdukt, pShowGesperrt))
                    yield return vProdukt;
            }
        }

        public static IEnumerable<Produkt> SearchInProdukte(string pSearch, IEnumerable<Produkt> pRoduktListe, bool pProduktSortAbsteigend, bool pShowGesperrt = false)
        {
            var vSearchInProdukteEnumerable = SearchInProdukteOr(
                pSearch,
                pRoduktListe,
                pProduktSortAbsteigend,
                pShowGesperrt);

            // Sorting by Nummer happens here, after the lazy filter, and ToList runs that filter
            // once.
            if (pProduktSortAbsteigend)
            {
                return vSearchInProdukteEnumerable.OrderByDescending(pX => pX.Nummer).ToList();
            }

            return vSearchInProdukteEnumerable.OrderBy(pX => pX.Nummer).ToList();
        }

        public static decimal? FindZahl(this Produkt pProdukt, string pZahlName)
        {
            // Maps a user-facing number-field label to the matching Zahl slot. The settings hold
            // the label of each slot, and both sides go through ToCompareString before comparing.
            // Slots are checked from 1 to 5 and the first equal label wins, so two slots with the
            // same label resolve to the lower one. No match gives null.
            if (AppSettings.ProduktZahl1.ToCompareString() == pZahlName.ToCompareString())
            {
                return pProdukt.Zahl1;
            }

            if (AppSettings.ProduktZahl2.ToCompareString() == pZahlName.ToCompareString())
            {
                return pProdukt.Zahl2;
            }

            if (AppSettings.ProduktZahl3.ToCompareString() == pZahlName.ToCompareString())
            {
                return pProdukt.Zahl3;
            }

            if (AppSettings.ProduktZahl4.ToCompareString() == pZahlName.ToCompareString())
            {
                return pProdukt.Zahl4;
            }

            if (AppSettings.ProduktZahl5.ToCompareString() == pZahlName.ToCompareString())
            {
                return pProdukt.Zahl5;
            }

            return null;
        }

        public static string FindField(this Produkt pProdukt, string pFieldName)
        {
            // The same lookup for the eight text slots, returning the Feld value or null.
            if (AppSettings.ProduktFeld1.ToCompareString() == pFieldName.ToCompareString())
            {
                return pProdukt.Feld1;
            }

            if (AppSettings.ProduktFeld2.ToCompareString() == pFieldName.ToCompareString())
            {
                return pProdukt.Feld2;
            }

            if (AppSettings.ProduktFeld3.ToCompareString() == pFieldName.ToCompareString())
            {
                return pProdukt.Feld3;
            }

            if (AppSettings.ProduktFeld4.ToCompareString() == pFieldName.ToCompareString())
            {
                return pProdukt.Feld4;
            }

            if (AppSettings.ProduktFeld5.ToCompareString() == pFieldName.ToCompareString())
            {
                return pProdukt.Feld5;
            }

            if (AppSettings.ProduktFeld6.ToCompareString() == pFieldName.ToCompareString())
            {
                return pProdukt.Feld6;
            }

            if (AppSettings.ProduktFeld7.ToCompareString() == pFieldName.ToCompareString())
            {
                return pProdukt.Feld7;
            }

            if (AppSettings.ProduktFeld8.ToCompareString() == pFieldName.ToCompareString())
            {
                return pProdukt.Feld8;
            }

            return null;
        }

        public static void RemoveNull(this List<string> pList)
        {
            // Removes null, empty and whitespace-only entries from the list itself.
            pList.RemoveAll(string.IsNullOrWhiteSpace);
        }

        public static List<string> RemoveNullAndInsertStringEmpty(this List<string> pList)
        {
            // Cleans, removes duplicates and sorts into a new list, then refills the caller's
            // list, so the same instance is changed and returned. Duplicates are removed after
            // CleanUp, so entries that are equal once cleaned collapse into one.
            List<string> vNewList = pList.Select(vX => vX.CleanUp()).Distinct().OrderBy(pX => pX).ToList();

            pList.Clear();
            vNewList.ForEach(pList.Add);

            pList.RemoveAll(string.IsNullOrWhiteSpace);
            // After blank entries are removed, exactly one empty string is placed at index 0.
            pList.Insert(0, string.Empty);

            return pList;
        }

        public static List<string> RemoveNullAndWhitespace(List<string> pList)
        {
            // The same clean, de-duplicate and sort done in place, without the leading empty
            // entry.
            List<string> vNewList = pList.Select(vX => vX.CleanUp()).Distinct().OrderBy(pX => pX).ToList();

            pList.Clear();
            vNewList.ForEach(pList.Add);

            pList.RemoveAll(string.IsNullOrWhiteSpace);
            return pList;
        }

        /// <summary>
        /// Exportiert mit ; (Semikolon) getrennt
        /// </summary>
        public static void CsvExporter(string pFilePath, GridControl pGrid, WizardImportTarget pTarget, bool pExportHiddenColumns = false)
        {
            // Semicolon variant of the exporter.
            CsvExporter(pFilePath, pGrid, ";", pTarget, pExportHiddenColumns);
        }

        /// <summary>
        /// Exportiert die Excel/Calc Datei.
        /// </summary>
        public static void CsvExporter(string pFilePath, GridControl pGrid, string pDelimiter, WizardImportTarget pTarget, bool pExportHiddenColumns)
        {
            //Erst die Spalten names bestimmen
            int vColCount;
            // The visible count is all columns minus those listed in the grid's column chooser.
            // The loop below fills one array slot per column it takes, so this count must equal
            // the number of columns it takes.
            if (pExportHiddenColumns)
                vColCount = pGrid.Columns.Count;
            else
                vColCount = pGrid.Columns.Count - pGrid.View.ColumnChooserColumns.Count;

            string[] vExportColumns = new string[vColCount];
            string[] vExportColumnsField = new string[vColCount];

            Dictionary<string, ImportFieldsMappingItem> vDict = new Dictionary<string, ImportFieldsMappingItem>();

            // For customers and products, the header texts are the localised display names from
            // the import field mapping. Documents have no mapping and keep the raw field names.
            switch (pTarget)
            {
                case WizardImportTarget.Kunden:
                    vDict = ImportHelper.GetProperties(typeof(Kunde), KundenResource.ResourceManager, false).ToDictionary(pX => pX.Name);
                    break;

                case WizardImportTarget.Produkte:
                    vDict = ImportHelper.GetProperties(typeof(Produkt), ProdukteResource.ResourceManager, false).ToDictionary(pX => pX.Name);
                    break;

                case WizardImportTarget.Dokumente:
                    break;
            }

            int vExportIndex = 0;
            //Dann hier holen
            foreach (GridColumn vColumn in pGrid.Columns)
            {
                //Nur die synchronisieren, die auch zu sehen sind
                if (vColumn.Visible || pExportHiddenColumns)
                {
                    // An unmapped field keeps its field name as the header. The field name is
                    // stored separately so cell values can be read by column.
                    if (vDict.ContainsKey(vColumn.FieldName))
                    {
                        vExportColumns[vExportIndex] = vDict[vColumn.FieldName].DisplayName;
                    }
                    else
                    {
                        vExportColumns[vExportIndex] = vColumn.FieldName;
                    }

                    vExportColumnsField[vExportIndex] = vColumn.FieldName;
                    vExportIndex++;
                }
            }

            //Datei schreiben            
            using (var vWriter = new StreamWriter(pFilePath, false, System.Text.CodePagesEncodingProvider.Instance.GetEncoding(CultureInfo.CurrentCulture.TextInfo.ANSICodePage)))
            {
                // The writer uses the current culture's ANSI code page through
                // CodePagesEncodingProvider and overwrites an existing file. The first line is the
                // header texts joined by the delimiter.
                vWriter.WriteLine(string.Join(pDelimiter, vExportColumns));
                string[] vFields = new string[vExportColumns.Count()];
                // Reads rows 0 to VisibleRowCount - 1. The vFields array is reused and fully
                // overwritten for each row.
                for (int i = 0; i < pGrid.VisibleRowCount; i++)
                {
                    for (int vI = 0; vI < vExportColumns.Count(); vI++)
                    {
                        object vValueObj = pGrid.GetCellValue(i, pGrid.Columns[vExportColumnsField[vI]]);
                        string vValue = vValueObj.ToNullString();
                        if (vValueObj != null)
                        {
                            Type t = vValueObj.GetType();
                            // Dates are written in the current culture's short date pattern and
                            // decimals with two decimal places. Other values keep their
                            // ToNullString text.
                            if (t == typeof(DateTime?) || t == typeof(DateTime))
                            {
                                vValue = String.Format("{0:d}", vValueObj);
                            }

                            if (t == typeof(decimal?) || t == typeof(decimal))
                            {
                                vValue = String.Format("{0:f2}", vValueObj);
                            }
                        }

                        // Line breaks become the markers ##r## and ##n##, and a delimiter inside a
                        // value becomes a hyphen, so each record stays on one line with a fixed
                        // number of fields. Example: "a;b" with the delimiter ";" is written as
                        // "a-b".
                        vValue = vValue.Replace("\r", "##r##").Replace("\n", "##n##").Replace(pDelimiter, "-");
                        vFields[vI] = vValue;
                    }
                    vWriter.WriteLine(string.Join(pDelimiter, vFields));
                }
            }
        }

        #endregion

        #region Ausgaben

        internal static IEnumerable<Buchung> SearchInAusgaben(string pSearch, IEnumerable<Buchung> pAusgabenList, bool pShowRecycleBin = false)
        {
            // Lazy filter. pShowRecycleBin is passed as the deleted switch, so true lists only
            // entries with status 200.
            foreach (Buchung pX in pAusgabenList)
            {
                if (SearchInAusgabe(pX, pSearch, pShowRecycleBin))
                    yield return pX;
            }
        }

        public static bool SearchInAusgabe(Buchung pX, string pSearch, bool pIsShowJustDeleted = false)
        {
            // Same status gate and blank-search rule as the other searches, applied to the
            // booking's fields.
            if ((!pIsShowJustDeleted && pX.Status != 200) || (pIsShowJustDeleted && pX.Status == 200))
            {
                if (!string.IsNullOrWhiteSpace(pSearch) && !(false
                                                            || Common.SearchFields(pSearch, pX.Nummer)
                                                 || Common.SearchFields(pSearch, pX.Konto)
                                                 || Common.SearchFields(pSearch, pX.GKonto)
                                                 || Common.SearchFields(pSearch, pX.Beleg)
                                                 || Common.SearchFields(pSearch, pX.Text)
                                                 || Common.SearchFields(pSearch, pX.BelegDateiname)
                                                 || Common.SearchFields(pSearch, pX.BelegDatum)
                                                 || Common.SearchFields(pSearch, pX.Zahl1)
                                                 || Common.SearchFields(pSearch, pX.Zahl2)
                                                 || Common.SearchFields(pSearch, pX.Zahl3)
                                                 || Common.SearchFields(pSearch, pX.Zahl4)
                                                 || Common.SearchFields(pSearch, pX.Zahl5)
                                                 || Common.SearchFields(pSearch, pX.Feld1)
                                                 || Common.SearchFields(pSearch, pX.Feld2)
                                                 || Common.SearchFields(pSearch, pX.Feld3)
                                                 || Common.SearchFields(pSearch, pX.Feld4)
                                                 || Common.SearchFields(pSearch, pX.Feld5)
                                                 || Common.SearchFields(pSearch, pX.Feld6)
                                                 || Common.SearchFields(pSearch, pX.Feld7)
                                                 || Common.SearchFields(pSearch, pX.Feld8)
                                                 || Common.SearchFields(pSearch, pX.Datum1)
                                                 || Common.SearchFields(pSearch, pX.Datum2)
                                                 || Common.SearchFields(pSearch, pX.Datum3)
                                                 || Common.SearchFields(pSearch, pX.Kommentar)))
                {
                    return false;
                }

                return true;
            }
            return false;
        }

        #endregion

        internal static void ShowWindowAndHideSplash(Window pWindow, bool pSetMainWindow = false)
        {
            if (pSetMainWindow)
                Application.Current.MainWindow = pWindow;

            // The handler is attached before Show, so the splash screen is hidden once the
            // window's content has first been rendered.
            pWindow.ContentRendered += (pSender, pArgs) => Common.HideSplash();
            pWindow.Show();
        }

        public static string GetFormatedDruckDatum()
        {
            // Starts with a line break, followed by the current date and time in general format
            // and " - Druck ", all formatted with Constants.DefCul.
            return string.Format(Constants.DefCul,"\n{0:G} - {1} ", DateTime.Now, "Druck");
        }

        public static DateTime FirstDateOfWeekIso8601(int pYear, int pWeekOfYear)
        {
            // Returns the Monday of ISO week pWeekOfYear in pYear. ISO week 1 is the week that
            // holds the year's first Thursday. So the code finds the Thursday of the week
            // containing 1 January, steps whole weeks from there, and moves back three days to
            // Monday.
            DateTime vResult = DateTime.Now;
            try
            {
                DateTime vJan1 = new DateTime(pYear, 1, 1);
                // DayOfWeek counts Sunday as 0. The offset is negative only when 1 January is a
                // Friday or Saturday, and then it lands on a Thursday in the previous December.
                // For a Sunday the offset is +4, reaching the Thursday of the following week.
                int vDaysOffset = DayOfWeek.Thursday - vJan1.DayOfWeek;

                DateTime vFirstThursday = vJan1.AddDays(vDaysOffset);
                var vCal = new CultureInfo("en-US").Calendar;
                // Week number of that Thursday under the first-four-day-week rule with a Monday
                // start. It is 1 when the Thursday lies in January, and 52 or 53 when it lies in
                // December.
                int vFirstWeek = vCal.GetWeekOfYear(vFirstThursday, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);

                int vWeekNum = pWeekOfYear;
                // If the Thursday is already in week 1, one week fewer is added. Otherwise it is
                // the last Thursday of the previous year, and the full week count is added.
                // Example: with 1 January on a Friday, the Thursday is 31 December. Week 1 gives
                // that Thursday plus 7 days, and three days back is Monday 4 January.
                if (vFirstWeek <= 1)
                {
                    vWeekNum -= 1;
                }
                vResult = vFirstThursday.AddDays(vWeekNum * 7);
            }
            catch (Exception ex)
            {
                // Invalid input, such as a year outside DateTime's range, is logged with the year
                // and week. The result is then the current time minus three days.
                Common.HandleException(ex, true, pYear + ", " + pWeekOfYear);
            }

            return vResult.AddDays(-3);
        }
        #endregion

        public static string ToStringWithNewLine(this string pString)
        {
            // Turns escaped line breaks, written as backslash-r-backslash-n or backslash-n text,
            // into real ones. If the text holds the two-sequence form, only that form is converted
            // and lone backslash-n text stays. Otherwise backslash-n text is converted. Blank
            // input gives an empty string.
            if (string.IsNullOrWhiteSpace(pString))
            {
                return string.Empty;
            }
            else
            {
                if (pString.Contains(@"\r\n"))
                {
                    return pString.Replace(@"\r\n", "\r\n");
                }

                return
            pString.Replace(@"\n", "\n");
            }
        }

        #endregion
    }
}
