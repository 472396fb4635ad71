/*
 * Keeps static in-memory copies of the application's tables (settings, customers, products,
 * documents, positions, document texts, bookings and repeats) and one last-refreshed timestamp per
 * table. Fill and ReloadEinstellungen load tables in full. The ReadChanged methods and LoadCaches
 * pass each table's timestamp to its Dal Read, hand the result to the cache's ReNewItems and
 * restamp the timestamp. Documents run Calc, CalcZahlungen and CalcUStItemList on each of these
 * paths, after the positions are in place. The Get helpers turn the cached or passed-in records
 * into sorted, distinct pick-list values, and several keep their result in private static lists
 * between calls. StaticPropertyChanged tells listeners to re-read the static members after a load.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using SelroLor.Konfig;
using SelroLor.DAL;

namespace SelroLor.AppDataSettings
{
    /// <summary>
    /// All members are static, so every caller in the process shares the same caches and
    /// timestamps.
    /// </summary>
    public class AppData
    {
        /// <summary>
        /// Raised with a null sender because there is no instance; the name and signature follow
        /// the pattern WPF binding uses for change notification on static properties.
        /// </summary>
        public static event System.EventHandler<System.ComponentModel.PropertyChangedEventArgs>
            StaticPropertyChanged;


        /// <summary>
        /// A call with an argument uses that name. A call with no argument binds to the
        /// parameterless overload further down, because C# prefers a candidate that needs no
        /// default values, so CallerMemberName is not filled in by those calls.
        /// </summary>
        public static void NotifyStaticPropertyChanged([CallerMemberName] string pPropertyName = null)
        {
            // The null-conditional call skips raising when nothing has subscribed.
            StaticPropertyChanged?.Invoke(null, new System.ComponentModel.PropertyChangedEventArgs(pPropertyName));
        }

        /// <summary>
        /// One mark per cache; each stays null until Fill or a refresh sets it, and is passed to
        /// the matching Dal Read as the point to read from.
        /// </summary>
        public static DateTime? LastDateRefreshedEinstellung;
        public static DateTime? LastDateRefreshedKunde;
        public static DateTime? LastDateRefreshedDokText;
        public static DateTime? LastDateRefreshedWiederholung;
        public static DateTime? LastDateRefreshedBuchung;
        public static DateTime? LastDateRefreshedProdukt;
        public static DateTime? LastDateRefreshedDokument;
        public static DateTime? LastDateRefreshedPosition;

        /// <summary>
        /// Cache collections written by Fill and the refresh helpers. Kunde and Produkt use keyed
        /// collections, and positions sit in a dictionary whose values are position sequences, as
        /// GetEinheiten flattens them with SelectMany.
        /// </summary>
        public static SolmeRelList<Einstellung> EinstellungList { get; set; } = new SolmeRelList<Einstellung>();
        public static SolmeRelKeyedKundeCollection KundeList { get; set; } = new SolmeRelKeyedKundeCollection();
        public static SolmeRelKeyedProductCollection ProduktList { get; set; } = new SolmeRelKeyedProductCollection();
        public static SolmeRelList<Dokument> DokumentList { get; set; } = new SolmeRelList<Dokument>();
        public static SolmeRelPosDictionary PositionList { get; set; } = new SolmeRelPosDictionary();
        public static SolmeRelList<DokText> DokTextList { get; set; } = new SolmeRelList<DokText>();
        public static SolmeRelList<Buchung> BuchungList { get; set; } = new SolmeRelList<Buchung>();
        public static SolmeRelList<Wiederholung> WiederholungList { get; set; } = new SolmeRelList<Wiederholung>();

        #region Cache
        /// <summary>
        /// Always merged into the result of GetZahlungziel, whatever the customers hold.
        /// </summary>
        private static readonly List<string> ZahlungzielStandard = new List<string> { "prompt", "5 Tage", "10 Tage", "30 Tage" };

        /// <summary>
        /// The four surcharge caches start with the same entries: an empty string and three
        /// localized labels. These labels are read once, when the class is first initialized, so
        /// they keep the culture current at that moment.
        /// </summary>
        private static List<string> _zuAbSchlagBetragCache = new List<string>
        {
            string.Empty,
            Forms.Localization.RabattWindowRes.Rabatt,
            Forms.Localization.RabattWindowRes.Abschlag,
            Forms.Localization.RabattWindowRes.Zuschlag
        };
        /// <summary>
        /// Fed from ZuAbSchlagText4 by GetZuAbSchlagBetrag2.
        /// </summary>
        private static List<string> _zuAbSchlagBetrag2Cache = new List<string>
        {
            string.Empty,
            Forms.Localization.RabattWindowRes.Rabatt,
            Forms.Localization.RabattWindowRes.Abschlag,
            Forms.Localization.RabattWindowRes.Zuschlag
        };

        /// <summary>
        /// Fed from ZuAbSchlagText1 by GetZuAbSchlagProzent.
        /// </summary>
        private static List<string> _zuAbSchlagProzentCache = new List<string>
        {
            string.Empty,
            Forms.Localization.RabattWindowRes.Rabatt,
            Forms.Localization.RabattWindowRes.Abschlag,
            Forms.Localization.RabattWindowRes.Zuschlag
        };
        /// <summary>
        /// Fed from ZuAbSchlagText3 by GetZuAbSchlagProzent2.
        /// </summary>
        private static List<string> _zuAbSchlagProzent2Cache = new List<string>
        {
            string.Empty,
            Forms.Localization.RabattWindowRes.Rabatt,
            Forms.Localization.RabattWindowRes.Abschlag,
            Forms.Localization.RabattWindowRes.Zuschlag
        };

        /// <summary>
        /// Two default accounts until GetAusgabenKonto with bookings replaces the whole list; the
        /// category cache stays empty until GetAusgabenKategorie with bookings runs.
        /// </summary>
        private static List<string> KontoCache = new List<string> { "Kassa", "Bank" };
        private static List<string> _kategorieCache = new List<string> { };

        #endregion

        /// <summary>
        /// Reads with the current mark first, then stores the result and moves the mark, so the
        /// read always uses the previous refresh time.
        /// </summary>
        public static void ReadChangedWiederholung(DbDal pEntities)
        {
            List<Wiederholung> vDbList = WiederholungDal.Read(LastDateRefreshedWiederholung, pEntities);
            RefreshChangedItems< Wiederholung>(vDbList, WiederholungList, ref LastDateRefreshedWiederholung);
        }

        /// <summary>
        /// Same two steps with the Dal's async read; the context may be omitted and is passed on as
        /// it is.
        /// </summary>
        public static async Task ReadChangedWiederholungAsync(DbDal pEntities = null)
        {
            List<Wiederholung> vDbList = await WiederholungDal.ReadAsync(LastDateRefreshedWiederholung, pEntities);
            RefreshChangedItems(vDbList, WiederholungList, ref LastDateRefreshedWiederholung);
        }
        public static void ReadChangedBuchung(DbDal pEntities)
        {
            List<Buchung> vDbList = BuchungDal.Read(LastDateRefreshedBuchung, pEntities);
            RefreshChangedItems(vDbList, BuchungList, ref LastDateRefreshedBuchung);
        }

        public static async Task ReadChangedBuchungAsync(DbDal pEntities = null)
        {
            List<Buchung> vDbList = await BuchungDal.ReadAsync(LastDateRefreshedBuchung, pEntities);
            RefreshChangedItems(vDbList, BuchungList, ref LastDateRefreshedBuchung);
        }
        /// <summary>
        /// Positions go through RefreshChangedPositions because their cache is a dictionary, not a
        /// SolmeRelList.
        /// </summary>
        public static void ReadChangedPosition(DbDal pEntities)
        {
            List<Position> vDbList = PositionDal.Read(LastDateRefreshedPosition, pEntities);
            RefreshChangedPositions(vDbList, PositionList, ref LastDateRefreshedPosition);
        }

        public static async Task ReadChangedPositionAsync(DbDal pEntities = null)
        {
            List<Position> vDbList = await PositionDal.ReadAsync(LastDateRefreshedPosition, pEntities);
            RefreshChangedPositions(vDbList, PositionList, ref LastDateRefreshedPosition);
        }
        public static void ReadChangedDokText(DbDal pEntities)
        {
            List<DokText> vList = DokTextDal.Read(LastDateRefreshedDokText, pEntities);
            RefreshChangedItems(vList, DokTextList, ref LastDateRefreshedDokText);
        }

        public static async Task ReadChangedDokTextAsync(DbDal pEntities = null)
        {
            List<DokText> vList = await DokTextDal.ReadAsync(LastDateRefreshedDokText, pEntities);
            RefreshChangedItems(vList, DokTextList, ref LastDateRefreshedDokText);
        }

        public static void ReadChangedProdukt(DbDal pEntities)
        {
            List<Produkt> vDbList = ProduktDal.Read(LastDateRefreshedProdukt, pEntities);
            RefreshChangedProdukts(vDbList, ProduktList, ref LastDateRefreshedProdukt);
        }

        public static async Task ReadChangedProduktAsync(DbDal pEntities = null)
        {
            List<Produkt> vDbList = await ProduktDal.ReadAsync(LastDateRefreshedProdukt, pEntities);
            RefreshChangedProdukts(vDbList, ProduktList, ref LastDateRefreshedProdukt);
        }

        /// <summary>
        /// Customers get the GDPR marker in Feld8 before they reach the cache, so the cache never
        /// holds an unmarked delta.
        /// </summary>
        public static void ReadChangedKunde(DbDal pEntities = null)
        {
            List<Kunde> vDbList = KundeDal.Read(LastDateRefreshedKunde, pEntities);
            SetGDPRField(vDbList);
            RefreshChangedKunden(vDbList, KundeList, ref LastDateRefreshedKunde);
        }

        /// <summary>
        /// Normalises Feld8 on each customer in place. Example: Feld8 "X" on a customer with
        /// documents becomes "X;" and then "X;" plus the resource text. A second pass adds one more
        /// ";" unless the text ends in one, and the Contains check stops a duplicate marker. Null
        /// Feld8 with documents becomes just the text, because += on a null string concatenates.
        /// Empty Feld8 without documents stays empty. A null sequence changes nothing.
        /// </summary>
        private static void SetGDPRField(IEnumerable<Kunde> pKunden)
        {
            string gdprValue = Resources.Localization.Resources.ErfüllungEinerRechtlichenVerpflichtung;

            if (pKunden != null)
            {
                foreach (Kunde vKunde in pKunden)
                {
                    if (!string.IsNullOrEmpty(vKunde.Feld8) && !vKunde.Feld8.EndsWith(";")) 
                    {
                        vKunde.Feld8 += ";";
                    }

                    // Only customers with at least one document get the marker; the others only
                    // get the trailing semicolon rule.
                    if (vKunde.DokumentList != null && vKunde.DokumentList.Any()) 
                    {
                        if (vKunde.Feld8 == null || !vKunde.Feld8.Contains(gdprValue)) 
                        {
                            vKunde.Feld8 += gdprValue;
                        }
                    }
                }
            }
        } 


        /// <summary>
        /// Async counterpart of ReadChangedKunde, with the same GDPR step before caching.
        /// </summary>
        public static async Task ReadChangedKundeAsync(DbDal pEntities = null)
        {
            List<Kunde> vDbList = await KundeDal.ReadAsync(LastDateRefreshedKunde, pEntities);
            SetGDPRField(vDbList);
            RefreshChangedKunden(vDbList, KundeList, ref LastDateRefreshedKunde);
        }
        public static void ReadChangedDokument(DbDal pEntities)
        {
            List<Dokument> vDbList = DokumentDal.Read(LastDateRefreshedDokument, pEntities);

            // Totals, payments and VAT lines are calculated before the documents reach the cache,
            // so anything that reads DokumentList sees calculated values. The documents are read
            // without their positions: the totals come from the position cache.
            foreach (Dokument vDokument in vDbList)
            {
                vDokument.Calc(false);
                vDokument.CalcZahlungen();
                vDokument.CalcUStItemList();
            }

            RefreshChangedItems(vDbList, DokumentList, ref LastDateRefreshedDokument);
        }

        /// <summary>
        /// Runs the synchronous read and calculation on a thread-pool thread, so pEntities is used
        /// from that thread.
        /// </summary>
        public static async Task ReadChangedDokumentAsync(DbDal pEntities)
        {
            await Task.Run(() => ReadChangedDokument(pEntities));
        }

        /// <summary>
        /// Settings follow the same read-then-restamp pattern as the other tables.
        /// </summary>
        public static void ReadChangedEinstellung(DbDal pEntities)
        {
            List<Einstellung> vDbList = EinstellungDal.Read(LastDateRefreshedEinstellung, pEntities);
            RefreshChangedItems(vDbList, EinstellungList, ref LastDateRefreshedEinstellung);
        }

        public static async Task ReadChangedEinstellungAsync(DbDal pEntities)
        {
            List<Einstellung> vDbList = await EinstellungDal.ReadAsync(LastDateRefreshedEinstellung, pEntities);
            RefreshChangedItems(vDbList, EinstellungList, ref LastDateRefreshedEinstellung);
        }


        /// <summary>
        /// The ref parameter writes straight into the static mark field the caller passed. The new
        /// mark is the time of this call, after the read has already returned, and it is set before
        /// ReNewItems runs.
        /// </summary>
        private static void RefreshChangedItems<T>(List<T> pNewList, SolmeRelList<T> pCacheList, ref DateTime? pLastDateRefreshed)
        {
            pLastDateRefreshed = DateTime.Now;

            pCacheList.ReNewItems(pNewList);
        }

        /// <summary>
        /// Same two steps as RefreshChangedItems, using the position dictionary's own ReNewItems.
        /// </summary>
        private static void RefreshChangedPositions(List<Position> pNewList, SolmeRelPosDictionary pCacheList, ref DateTime? pLastDateRefreshed)
        {
            pLastDateRefreshed = DateTime.Now;

            pCacheList.ReNewItems(pNewList);
        }

        /// <summary>
        /// Same two steps for the keyed product collection.
        /// </summary>
        private static void RefreshChangedProdukts(List<Produkt> pNewList, SolmeRelKeyedProductCollection pCacheList, ref DateTime? pLastDateRefreshed)
        {
            pLastDateRefreshed = DateTime.Now;

            pCacheList.ReNewItems(pNewList);
        }

        /// <summary>
        /// Same two steps for the keyed customer collection.
        /// </summary>
        private static void RefreshChangedKunden(List<Kunde> pNewList, SolmeRelKeyedKundeCollection pCacheList, ref DateTime? pLastDateRefreshed)
        {
            pLastDateRefreshed = DateTime.Now;

            pCacheList.ReNewItems(pNewList);
        }

        /// <summary>
        /// Opens its own context for the refresh and disposes it when LoadCaches finishes. An empty
        /// argument list counts as All in LoadCaches.
        /// </summary>
        public static async Task RefreshAsync(params CacheToRefresh[] pChachesToRefresh)
        {
            Common.Dbg("RefreshAsync Start");
            using (DbDal vDal = new DbDal("DbDal"))
            {
                // In Entity Framework 6 this yields plain entity objects, not proxies. Nothing can
                // lazy-load through them once the context is disposed, and the caches can keep
                // them afterwards.
                vDal.Configuration.ProxyCreationEnabled = false;

                await LoadCaches(vDal, pChachesToRefresh);
            }

            Common.Dbg("RefreshAsync End");
        }

        /// <summary>
        /// Refreshes all eight caches through one new context.
        /// </summary>
        public static async Task RefreshAll()
        {
            await RefreshAsync(CacheToRefresh.All);
        }

        /// <summary>
        /// With All or no entries, all eight tables are read one after another on a single
        /// background thread through pDal. The results are then stored after the await. Otherwise
        /// only the listed caches are refreshed, one at a time, in the order given.
        /// </summary>
        public static async Task LoadCaches(DbDal pDal, CacheToRefresh[] pChachesToRefresh)
        {
            if (!pChachesToRefresh.Any() || pChachesToRefresh.Contains(CacheToRefresh.All))
            {
                // all
                Stopwatch vWatch = Stopwatch.StartNew();

                List<Einstellung> vEinstellungs = null;
                List<Produkt> vProdukts = null;
                List<Kunde> vKundes = null;
                List<Position> vPositions = null;
                List<DokText> vDokTexts = null;
                List<Buchung> vBuchungs = null;

                List<Dokument> vDokuments = null;
                List<Wiederholung> vWiederholungs = null;

                // The local lists are filled inside the lambda and read only after the await, so
                // no cache is touched until every read has returned.
                await Task.Run(() =>
                {
                    vEinstellungs = EinstellungDal.Read(LastDateRefreshedEinstellung, pDal);
                    vProdukts = ProduktDal.Read(LastDateRefreshedProdukt, pDal);
                    vKundes = KundeDal.Read(LastDateRefreshedKunde, pDal);
                    vPositions = PositionDal.Read(LastDateRefreshedPosition, pDal);
                    vDokTexts = DokTextDal.Read(LastDateRefreshedDokText, pDal);
                    vBuchungs = BuchungDal.Read(LastDateRefreshedBuchung, pDal);
                    vWiederholungs = WiederholungDal.Read(LastDateRefreshedWiederholung, pDal);
                    vDokuments = DokumentDal.Read(LastDateRefreshedDokument, pDal);
                });

                RefreshChangedItems(vEinstellungs, EinstellungList, ref LastDateRefreshedEinstellung);
                RefreshChangedProdukts(vProdukts, ProduktList, ref LastDateRefreshedProdukt);
                RefreshChangedKunden(vKundes, KundeList, ref LastDateRefreshedKunde);
                // Positions are renewed before the document loop below, so document totals are
                // calculated against the new positions.
                RefreshChangedPositions(vPositions, PositionList, ref LastDateRefreshedPosition);
                RefreshChangedItems(vDokTexts, DokTextList, ref LastDateRefreshedDokText);
                RefreshChangedItems(vBuchungs, BuchungList, ref LastDateRefreshedBuchung);
                RefreshChangedItems(vDokuments, DokumentList, ref LastDateRefreshedDokument);

                // Here documents are calculated after they are in DokumentList, using the same
                // Calc(false) variant as ReadChangedDokument.
                foreach (Dokument vDokument in vDokuments)
                {
                    vDokument.Calc(false);
                    vDokument.CalcZahlungen();
                    vDokument.CalcUStItemList();
                }

                RefreshChangedItems(vWiederholungs, WiederholungList, ref LastDateRefreshedWiederholung);
            }
            else
            {
                // Order matters: passing Dokument before Position calculates documents against the
                // old positions. A value listed twice is read twice, the second time from the
                // newer mark.
                foreach (CacheToRefresh vDbItem in pChachesToRefresh)
                {
                    switch (vDbItem)
                    {
                        case CacheToRefresh.Einstellung:

                            await ReadChangedEinstellungAsync(pDal);
                            break;

                        case CacheToRefresh.Produkt:

                            await ReadChangedProduktAsync(pDal);
                            break;


                        case CacheToRefresh.Kunde:

                            await ReadChangedKundeAsync(pDal);
                            break;


                        case CacheToRefresh.Dokument:

                            await ReadChangedDokumentAsync(pDal);
                            break;


                        case CacheToRefresh.Position:

                            await ReadChangedPositionAsync(pDal);
                            break;

                        case CacheToRefresh.Wiederholung:

                            await ReadChangedWiederholungAsync(pDal);
                            break;

                        case CacheToRefresh.DokumentTexte:

                            await ReadChangedDokTextAsync(pDal);
                            break;

                        case CacheToRefresh.Buchung:

                            await ReadChangedBuchungAsync(pDal);
                            break;


                        // All never reaches the switch because the first branch handles it, so
                        // this only catches values cast from integers outside the enum.
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the delta path, this empties the settings cache and reloads the whole table, then
        /// tells listeners that every static property changed.
        /// </summary>
        public static void ReloadEinstellungen()
        {
            Common.Dbg("ReloadEinstellungen S");
            // Cleared before the context is opened, so the list is empty while the reload runs.
            EinstellungList.Clear();
            using (DbDal vDal = new DbDal("DbDal"))
            {
                // Lazy loading and proxies are both off, so settings come back as plain objects
                // with nothing loaded on demand.
                vDal.Configuration.LazyLoadingEnabled = false;
                vDal.Configuration.ProxyCreationEnabled = false;
                EinstellungList.Fill(vDal.Einstellungen);
                LastDateRefreshedEinstellung = DateTime.Now;
            }
            NotifyStaticPropertyChanged();
            Common.Dbg("ReloadEinstellungen E");
        }

        /// <summary>
        /// Full load followed by one notification; the parameterless call raises it for both
        /// AppData and AppSettings.
        /// </summary>
        internal static void Load()
        {
            Common.Dbg("Start Load");

            Fill();
            NotifyStaticPropertyChanged();

            Common.Dbg("End Load");
        }

        /// <summary>
        /// Fills all eight caches from one context, stamps every mark and then calculates each
        /// document once.
        /// </summary>
        internal static void Fill()
        {
            Common.Dbg("Start Fill");
            // All eight marks share one timestamp taken before the full load, so records saved
            // while it runs are read again by the next delta read of every table.
            var vDate = DateTime.Now;
            using (DbDal vDal = new DbDal("DbDal"))
            {
                // Without proxies the loaded entities stay plain objects, which the caches keep
                // after the context is disposed.
                vDal.Configuration.ProxyCreationEnabled = false;

                KundeList.Fill(vDal.Kunden);
                ProduktList.Fill(vDal.Produkte);
                DokumentList.Fill(vDal.Dokumente);
                // Positions are filled before the calculation loop, and the context is disposed
                // before it runs, so Calc can only use what is already cached.
                PositionList.Fill(vDal.Positionen);
                BuchungList.Fill(vDal.Buchungen);
                WiederholungList.Fill(vDal.Wiederholungen);
                DokTextList.Fill(vDal.DokTexte);
                EinstellungList.Fill(vDal.Einstellungen);
            }

            LastDateRefreshedEinstellung = vDate;
            LastDateRefreshedKunde = vDate;
            LastDateRefreshedDokText = vDate;
            LastDateRefreshedWiederholung = vDate;
            LastDateRefreshedBuchung = vDate;
            LastDateRefreshedProdukt = vDate;
            LastDateRefreshedDokument = vDate;
            LastDateRefreshedPosition = vDate;

            Common.Dbg("Start Calc");

            foreach (Dokument vDokument in DokumentList)
            {
                // Fill uses Calc with its default argument, while the delta paths pass false.
                vDokument.Calc();
                vDokument.CalcZahlungen();
                vDokument.CalcUStItemList();

                // A null Nextmahnung makes the lifted comparison false, so such documents are
                // skipped. Example: Nextmahnung today at 23:00 has today's date, so a document
                // with Status 1 is set to Fällig. Within this class only Fill applies this check.
                if (vDokument.Nextmahnung?.Date <= DateTime.Now.Date && vDokument.Status == 1)
                {
                    vDokument.SetStatus(DokumentStatus.Fällig);
                }
            }

            Common.Dbg("End Calc");
            // Applied to the whole customer cache at the end of the full load.
            SetGDPRField(KundeList);
        }

        /// <summary>
        /// Raises both the AppData and the AppSettings event with an empty name, which under the
        /// PropertyChanged convention means every property.
        /// </summary>
        internal static void NotifyStaticPropertyChanged()
        {
            NotifyStaticPropertyChanged(string.Empty);
            AppSettings.NotifyStaticPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Each access builds a new list, so callers get a snapshot that later cache changes do not
        /// alter. The Deleted check uses the DokumentStatus value for customers and products as
        /// well.
        /// </summary>
        public static IEnumerable<Kunde> KundeListFilterd => KundeList.Where(pX => pX.Status != (int)DokumentStatus.Deleted).ToList();
        public static IEnumerable<Produkt> ProduktListFilterd => ProduktList.Where(pX => pX.Status != (int)DokumentStatus.Deleted).ToList();

        /// <summary>
        /// Each value goes through CleanUp, Union merges document and customer values without
        /// duplicates, and the sort uses the default string comparer. Example: documents "Herr",
        /// "Frau" and customers "Frau" give "Frau", "Herr".
        /// </summary>
        public static List<string> GetAnreden(IEnumerable<Kunde> pKundeListe, List<Dokument> pDokumentListe)
        {
            return pDokumentListe.Select(x => x.Anrede.CleanUp()).Union(pKundeListe.Select(y => y.Anrede.CleanUp())).Distinct().OrderBy(pX => pX).ToList();
        }

        /// <summary>
        /// Same merge and sort for titles.
        /// </summary>
        public static List<string> GetTitel(IEnumerable<Kunde> pKundeListe, List<Dokument> pDokumentListe)
        {
            return pDokumentListe.Select(x => x.Titel.CleanUp()).Union(pKundeListe.Select(y => y.Titel.CleanUp())).Distinct().OrderBy(pX => pX).ToList();
        }

        /// <summary>
        /// Same merge and sort for postcodes, compared as strings after CleanUp, so they sort by
        /// character order and not by number.
        /// </summary>
        public static List<string> GetPlz(IEnumerable<Kunde> pKundeListe, List<Dokument> pDokumentListe)
        {
            return pDokumentListe.Select(x => x.AdrPlz.CleanUp()).Union(pKundeListe.Select(y => y.AdrPlz.CleanUp())).Distinct().OrderBy(pX => pX).ToList();
        }

        /// <summary>
        /// Same merge and sort for towns.
        /// </summary>
        public static List<string> GetOrt(IEnumerable<Kunde> pKundeListe, List<Dokument> pDokumentListe)
        {
            return pDokumentListe.Select(x => x.AdrOrt.CleanUp()).Union(pKundeListe.Select(y => y.AdrOrt.CleanUp())).Distinct().OrderBy(pX => pX).ToList();
        }

        /// <summary>
        /// Same merge and sort for countries.
        /// </summary>
        public static List<string> GetLand(IEnumerable<Kunde> pKundeListe, List<Dokument> pDokumentListe)
        {
            return pDokumentListe.Select(x => x.AdrLand.CleanUp()).Union(pKundeListe.Select(y => y.AdrLand.CleanUp())).Distinct().OrderBy(pX => pX).ToList();
        }

        /// <summary>
        /// Reads only documents and does not apply CleanUp, so values are compared exactly as
        /// stored.
        /// </summary>
        public static List<string> GetSachbearbeiter(List<Dokument> pDokumentListe)
        {
            return pDokumentListe.Select(pX => pX.Sachbearbeiter).Distinct().OrderBy(pX => pX).ToList();
        }

        /// <summary>
        /// Units from products and positions, merged without CleanUp.
        /// </summary>
        public static List<string> GetEinheiten(IEnumerable<Produkt> pProduktListe, IEnumerable<Position> pPositionList)
        {
            return pProduktListe.Select(pX => pX.Einheit).Union(pPositionList.Select(pX => pX.Einheit)).Distinct().OrderBy(pX => pX).ToList();
        }

        /// <summary>
        /// Categories from products and the given positions, merged without CleanUp.
        /// </summary>
        public static List<string> GetKategorien(IEnumerable<Produkt> pProduktListe, IEnumerable<Position> pPositonenListe)
        {
            return pProduktListe.Select(pX => pX.Kategorie).Union(pPositonenListe.Select(pX => pX.Kategorie)).Distinct().OrderBy(pX => pX).ToList();
        }

        /// <summary>
        /// The parameterless overloads below feed the public helpers from the static caches.
        /// </summary>
        internal static List<string> GetLieferbedingungen()
        {
            return AppData.GetLieferbedingungen(KundeList);
        }

        internal static List<string> GetAnreden()
        {
            return GetAnreden(KundeList, DokumentList);
        }

        internal static List<string> GetTitel()
        {
            return GetTitel(KundeList, DokumentList);
        }

        internal static List<string> GetPlz()
        {
            return GetPlz(KundeList, DokumentList);
        }

        internal static List<string> GetOrt()
        {
            return GetOrt(KundeList, DokumentList);
        }

        internal static List<string> GetLand()
        {
            return GetLand(KundeList, DokumentList);
        }


        internal static List<string> GetSachbearbeiter()
        {
            return GetSachbearbeiter(DokumentList);
        }

        internal static List<string> GetEinheiten()
        {
            // Flattens the position sequences of every dictionary entry into one sequence before
            // merging with the products.
            return GetEinheiten(ProduktList, PositionList.SelectMany(x => x.Value));
        }

        /// <summary>
        /// Products come from the cache, but the positions are those the caller supplies.
        /// </summary>
        internal static List<string> GetKategorien(List<Position> pPositionList)
        {
            return GetKategorien(ProduktList, pPositionList);
        }


        /// <summary>
        /// Delivery terms come only from customers, cleaned, deduplicated and sorted.
        /// </summary>
        public static List<string> GetLieferbedingungen(IEnumerable<Kunde> pKundeListe)
        {
            return pKundeListe.Select(x => x.Lieferbedingungen.CleanUp()).Distinct().OrderBy(pX => pX).ToList();
        }

        /// <summary>
        /// Returns documents of one type, newest Nummer first. pShowIsDeleted switches between only
        /// deleted and only non-deleted documents, never both. If pNeedRecalculations is set, the
        /// returned documents are recalculated before they come back.
        /// </summary>
        internal static IEnumerable<Dokument> GetDokument(DokumentTyp pCurrentDokumentTyp, bool pShowIsDeleted = false,
            bool pNeedRecalculations = true)
        {
            IEnumerable<Dokument> vDokuments;
            // The three reminder types form one group: asking for ErsteMahnung also returns
            // Zahlungserinnerung and LetzteMahnung documents.
            if (pCurrentDokumentTyp == DokumentTyp.LetzteMahnung || pCurrentDokumentTyp == DokumentTyp.ErsteMahnung
                                                                 || pCurrentDokumentTyp == DokumentTyp.Zahlungserinnerung)
            {

                vDokuments = DokumentList.Where(vDok => ((!pShowIsDeleted
                                                          && vDok.Status != (int)DokumentStatus.Deleted)
                                                         || (pShowIsDeleted
                                                             && vDok.Status == (int)DokumentStatus.Deleted))
                                                        && (vDok.Typ == (int)DokumentTyp.LetzteMahnung
                                                            || vDok.Typ == (int)DokumentTyp.ErsteMahnung
                                                            || vDok.Typ == (int)DokumentTyp.Zahlungserinnerung)).OrderByDescending(vDok => vDok.Nummer).ToList();
            }
            else
            {
                vDokuments = DokumentList.Where(vDok => vDok.Typ == (int)pCurrentDokumentTyp
                                                        && ((!pShowIsDeleted
                                                             && vDok.Status != (int)DokumentStatus.Deleted)
                                                            || (pShowIsDeleted
                                                                && vDok.Status == (int)DokumentStatus.Deleted))).OrderByDescending(vDok => vDok.Nummer).ToList();
            }

            // ToList above already materialized the filter, so the loop calculates exactly the
            // documents that are returned.
            if (pNeedRecalculations)
            {
                foreach (Dokument vDok in vDokuments)
                {
                    vDok.Calc();
                    vDok.CalcUStItemList();
                    vDok.CalcZahlungen();
                }
            }

            return vDokuments;
        }

        /// <summary>
        /// Customer groups, cleaned, deduplicated and sorted, then passed to
        /// RemoveNullAndInsertStringEmpty before returning.
        /// </summary>
        public static List<string> GetGruppen()
        {
            List<string> vGruppeList = KundeList.Select(vX => vX.Gruppe.CleanUp()).Distinct().OrderBy(pX => pX).ToList();
            vGruppeList.RemoveNullAndInsertStringEmpty();
            return vGruppeList;
        }

        /// <summary>
        /// Merges customer terms with the four standard terms and orders them by the day count from
        /// GetTageFromRegEx. Entries where it returns null get 11111 and sort after any smaller
        /// count, and OrderBy keeps union order for ties. Example: "30 Tage", "5 Tage", "10 Tage"
        /// sort as 5, 10, 30 if the method yields those counts.
        /// </summary>
        public static List<string> GetZahlungziel(IEnumerable<Kunde> pMainDataList)
        {
            List<string> vZahlungsziellist = pMainDataList.Select(vX => vX.Zahlungsziel.CleanUp())
                .Distinct()
                .Union(ZahlungzielStandard)
                .OrderBy(pX =>
                    (pX.GetTageFromRegEx() == null ? 11111 : pX.GetTageFromRegEx().GetValueOrDefault())).ToList();
            // Blank entries are dropped, then one empty string is put first.
            vZahlungsziellist.RemoveAll(string.IsNullOrWhiteSpace);
            vZahlungsziellist.Insert(0, string.Empty);
            return vZahlungsziellist;
        }

        /// <summary>
        /// Merges the documents' cleaned ZuAbSchlagText2 into the cache and re-sorts it, so the
        /// empty string and the labels are sorted in as well. Union keeps earlier entries, so the
        /// list builds up across calls. A null argument returns the current cache unchanged by this
        /// merge, and callers receive the cache list itself.
        /// </summary>
        public static List<string> GetZuAbSchlagBetrag(IEnumerable<Dokument> pDokuments)
        {
            if (pDokuments != null)
            {
                 _zuAbSchlagBetragCache = _zuAbSchlagBetragCache.Union(pDokuments.Select(x => x.ZuAbSchlagText2.CleanUp()).Distinct()).Distinct().OrderBy(x => x).ToList();
            }

            _zuAbSchlagBetragCache.RemoveNullAndInsertStringEmpty();
            return _zuAbSchlagBetragCache;
        }

        /// <summary>
        /// Same accumulation as GetZuAbSchlagBetrag, using ZuAbSchlagText4.
        /// </summary>
        public static List<string> GetZuAbSchlagBetrag2(IEnumerable<Dokument> pDokuments)
        {
            if (pDokuments != null)
            {
                _zuAbSchlagBetrag2Cache= _zuAbSchlagBetrag2Cache.Union(pDokuments.Select(x => x.ZuAbSchlagText4.CleanUp()).Distinct()).Distinct().OrderBy(x => x).ToList();
            }

            _zuAbSchlagBetrag2Cache.RemoveNullAndInsertStringEmpty();
            return _zuAbSchlagBetrag2Cache;
        }

        /// <summary>
        /// Same accumulation, using ZuAbSchlagText1.
        /// </summary>
        public static List<string> GetZuAbSchlagProzent(IEnumerable<Dokument> pDokuments)
        {
            if (pDokuments != null)
            {
                _zuAbSchlagProzentCache = _zuAbSchlagProzentCache.Union(pDokuments.Select(x => x.ZuAbSchlagText1.CleanUp()).Distinct()).Distinct().OrderBy(x => x).ToList();
            }

            _zuAbSchlagProzentCache.RemoveNullAndInsertStringEmpty();
            return _zuAbSchlagProzentCache;
        }

        /// <summary>
        /// Same accumulation, using ZuAbSchlagText3.
        /// </summary>
        public static List<string> GetZuAbSchlagProzent2(IEnumerable<Dokument> pDokuments)
        {
            if (pDokuments != null)
            {
                _zuAbSchlagProzent2Cache = _zuAbSchlagProzent2Cache.Union(pDokuments.Select(x => x.ZuAbSchlagText3.CleanUp()).Distinct()).Distinct().OrderBy(x => x).ToList();
            }

            _zuAbSchlagProzent2Cache.RemoveNullAndInsertStringEmpty();
            return _zuAbSchlagProzent2Cache;
        }

        /// <summary>
        /// Enum member names in declaration order; removing "Internal" does nothing if no member
        /// has that name.
        /// </summary>
        public static IEnumerable<string> GetDokumentTypen()
        {
            List<string> vList = Enum.GetNames(typeof(DokumentTyp)).ToList();
            // wollen wir nicht
            vList.Remove("Internal");
            return vList;
        }
        /// <summary>
        /// Returns the shared list instance itself, not a copy.
        /// </summary>
        internal static List<string> GetAusgabenKonto()
        {
            return AppData.KontoCache;
        }

        /// <summary>
        /// Replaces the account cache with the bookings' distinct sorted Konto values, so the two
        /// defaults remain only if some booking uses them.
        /// </summary>
        internal static List<string> GetAusgabenKonto(IEnumerable<Buchung> pAusgabenViewItems)
        {
            AppData.KontoCache = pAusgabenViewItems.Select(x => x.Konto).Distinct().OrderBy(x => x).ToList();
            AppData.KontoCache.RemoveNull();
            return AppData.KontoCache;
        }

        /// <summary>
        /// Returns the shared category list, empty until the overload with bookings has run.
        /// </summary>
        internal static List<string> GetAusgabenKategorie()
        {
            return AppData._kategorieCache;
        }
        /// <summary>
        /// Categories are the bookings' GKonto values; the cache is replaced whole, not merged.
        /// </summary>
        internal static List<string> GetAusgabenKategorie(IEnumerable<Buchung> pBuchuns)
        {
            AppData._kategorieCache = pBuchuns.Select(x => x.GKonto).Distinct().OrderBy(x => x).ToList();
            AppData._kategorieCache.RemoveNull();
            return AppData._kategorieCache;
        }

        /// <summary>
        /// Selects caches for RefreshAsync and LoadCaches; All, or an empty selection, means every
        /// cache.
        /// </summary>
        public enum CacheToRefresh
        {
            All,
            Einstellung,
            Produkt,
            Kunde,
            Dokument,
            Position,
            Wiederholung,
            DokumentTexte,
            Buchung
        }
    }
}
