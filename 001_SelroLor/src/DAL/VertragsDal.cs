/*
 * Data access for contracts, each stored as a Dokument of type Vertrag with Wiederholung rows
 * describing its billing schedule. Merge turns a document and one Wiederholung into a
 * VertragViewItem, and FillItems writes such an item back while rebuilding all positions. Create,
 * the Read overloads, Update, Delete, RestoreAsync and DeletePhysicallyAsync each open their own
 * DbDal. Billing runs GetFaelligePositionen to list due lines per period; Verrechnen turns them
 * into documents through DokumentDal and PositionDal and then calls SetVerrechnet, so the billed
 * periods are not billed again. Price updates compare contract positions with the cached
 * AppData.ProduktList.
 */
using SelroLor.AppDataSettings;
using static SelroLor.AppDataSettings.AppData;
using SelroLor.DAL.ViewItems;
using SelroLor.Forms.Localization;
using SelroLor.Konfig;
using System;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Threading.Tasks;

// ReSharper disable RedundantAssignment
// ReSharper disable RedundantExplicitNullableCreation

#pragma warning disable 1591

namespace SelroLor.DAL
{
    class VertragsDal
    {
        /// <summary>
        /// Refreshes the cached settings first, so the contract number and name template are
        /// current. It then stores a new contract with an active, monthly schedule of interval 1
        /// and returns its view item.
        /// </summary>
        public static async Task<VertragViewItem> Create()
        {
            await AppData.RefreshAsync(AppData.CacheToRefresh.Einstellung);
            Dokument vDokument;
            Wiederholung vWiederholung;
            using (var vDal = new DbDal("DbDal"))
            {
                vDal.Configuration.LazyLoadingEnabled = true;

                vDokument = DokumentDal.CreateDefault(DokumentTyp.Vertrag);
                vWiederholung = WiederholungDal.CreateDefault();
                vDokument.Typ = (int) DokumentTyp.Vertrag;
                vDokument.Nummer = AppSettings.VertragsNummer;
                vDokument.Datum = DateTime.Now.Date;
                vDokument.Betreff = "Vertrag";
                // The schedule points at its document by ID; Read and Merge find it through the
                // document's Wiederholungen.
                vWiederholung.Dokument_ID = vDokument.ID;
                vWiederholung.Betreff = vDokument.Betreff;
                vWiederholung.IstAktiv = true;
                vWiederholung.Von = DateTime.Now.Date;
                vWiederholung.LetzteBisAnzahl = 0;
                vWiederholung.BisAnzahl = 1;
                // Merge reads this same Typ back as a VertragAbbrechnungStatus, so its numeric
                // value also decides the billing type.
                vWiederholung.Typ = (int) WiederholungsTyp.Endlos;
                vWiederholung.IntervalTyp = Enum.GetName(typeof(WiederholungIntervalTyp), WiederholungIntervalTyp.Monat);
                vWiederholung.Interval = 1;

                // The template gets the contract number at position 0 and the interval type name
                // at position 2; positions 1, 3 and 4 are null.
                vDokument.Name = string.Format(AppSettings.VertragsNameVorlage, AppSettings.VertragsNummer, null, vWiederholung.IntervalTyp, null, null).CleanUp();

                // Incremented after use, so the next contract receives the following number.
                AppSettings.VertragsNummer++;
                await DokumentDal.UpdateAsync(new List<Dokument> { vDokument }, vDal);
                await WiederholungDal.UpdateAsync(vWiederholung, vDal);
                // Settings are saved without vDal, separately from the contract's own SaveChanges
                // below.
                AppSettings.Save();
                vDal.SaveChanges();
            }
            return Merge(vDokument, vWiederholung);
        }

        /// <summary>
        /// Builds one view item per Wiederholung, so a contract with two schedules appears twice.
        /// pShowRecycleBin switches between deleted contracts only and all others. A contract is
        /// returned when the search helper matches it or when any of its positions matches the
        /// search in one of the listed text fields; the result is sorted by number, highest first.
        /// </summary>
        public static List<VertragViewItem> Read(string pSearch, bool pShowRecycleBin)
        {
            List<VertragViewItem> vVertrage = new List<VertragViewItem>();
            IEnumerable<Position> vVertragPositions;
            using (var vDal = new DbDal("DbDal"))
            {
                vDal.Configuration.LazyLoadingEnabled = true;

                var vDokumente = vDal.Dokumente.Where(pX => pX.Typ == (int) DokumentTyp.Vertrag);
                vDokumente = pShowRecycleBin ? vDokumente.Where(pX => pX.Status == (int) DokumentStatus.Deleted) : vDokumente.Where(pX => pX.Status != (int) DokumentStatus.Deleted);

                foreach (var vDok in vDokumente)
                {
                    foreach (var vWiederholung in vDok.Wiederholungen)
                    {
                        var vOfferItem = Merge(vDok, vWiederholung);
                        vVertrage.Add(vOfferItem);
                    }
                }
                // Loads every position in the table, not only contract positions; the join below
                // keeps only those whose document is one of the listed contracts.
                vVertragPositions = vDal.Positionen.ToList();
            }

            var vVertrageSearch = Helpers.SearchInVerträge(pSearch, vVertrage).ToList();

            var vPositions =
                vVertragPositions.Where(vX => 
                        Common.SearchFields(pSearch, vX.Name) ||
                        Common.SearchFields(pSearch, vX.Beschreibung) ||
                        Common.SearchFields(pSearch, vX.Einheit) ||
                        Common.SearchFields(pSearch, vX.Kategorie) ||
                        Common.SearchFields(pSearch, vX.Subkategorie) ||
                        Common.SearchFields(pSearch, vX.Feld1) ||
                        Common.SearchFields(pSearch, vX.Feld2) ||
                        Common.SearchFields(pSearch, vX.Feld3) ||
                        Common.SearchFields(pSearch, vX.Feld4) ||
                        Common.SearchFields(pSearch, vX.Feld5) ||
                        Common.SearchFields(pSearch, vX.Feld6) ||
                        Common.SearchFields(pSearch, vX.Feld7) ||
                        Common.SearchFields(pSearch, vX.Feld8))
                    .ToList();

            // The join yields the very instances held in vVertrage, once per matching position, so
            // Union collapses a contract with several matches into one entry.
            var vVertragOther = vVertrage.Join(vPositions, pVertrag => pVertrag.ID, pPosition => pPosition.DokumentID,(pVertrag, o) => pVertrag).ToList();

            var vResult = vVertrageSearch.Union(vVertragOther).OrderByDescending(pX => pX.Nummer).ToList();

            return vResult;
        }

        /// <summary>
        /// Returns null for an unknown ID. A found document without any Wiederholung makes First
        /// throw.
        /// </summary>
        public static VertragViewItem Read(Guid? pId)
        {
            using (var vDal = new DbDal("DbDal"))
            {
                vDal.Configuration.LazyLoadingEnabled = true;

                var dokument = vDal.Dokumente.FirstOrDefault(pX => pX.ID == pId);
                if (dokument != null)
                {
                    var first = dokument.Wiederholungen.First();
                    return Merge(dokument, first);
                }
                return null;
            }
        }

        /// <summary>
        /// Deletes all stored positions of the contract and lets FillItems add new ones with new
        /// IDs, so position IDs held in older view items no longer exist afterwards. Returns true
        /// even when no document was found.
        /// </summary>
        public static bool Update(VertragViewItem pVertrag)
        {
            using (var vDal = new DbDal("DbDal"))
            {
                vDal.Configuration.LazyLoadingEnabled = true;

                var dokument = vDal.Dokumente.FirstOrDefault(pX => pX.ID == pVertrag.ID);
                if (dokument != null)
                {
                    foreach (var vPosition in dokument.Position.ToList())
                    {
                        vPosition.Produkt = null;
                        vDal.Positionen.Remove(vPosition);
                    }
                    var vWied = dokument.Wiederholungen.First();
                    FillItems(pVertrag, dokument, vWied);
                    dokument.LastDateChanged = DateTime.Now;
                    vWied.LastDateChanged = DateTime.Now;
                    // Both entities are marked Modified explicitly, so every scalar column is
                    // written.
                    vDal.Entry(dokument).State = System.Data.Entity.EntityState.Modified;
                    vDal.Entry(vWied).State = System.Data.Entity.EntityState.Modified;
                }

                vDal.SaveChanges();
                
            }

            return true;
        }


        /// <summary>
        /// Removes the contract's schedules and positions and then the document itself, so no row
        /// is left pointing at the deleted document.
        /// </summary>
        public static async Task DeletePhysicallyAsync(VertragViewItem pVertrag)
        {
            await Task.Run(() =>
            {
                using (var vDal = new DbDal("DbDal"))
                {
                    vDal.Configuration.LazyLoadingEnabled = true;
                    var vDok = vDal.Dokumente.FirstOrDefault(pX => pX.ID == pVertrag.ID);

                    if (vDok != null)
                    {
                        // Iterates over copies, since Remove changes the navigation collections
                        // being looped over.
                        foreach (var vWiederholung in vDok.Wiederholungen.ToList())
                        {
                            vDal.Wiederholungen.Remove(vWiederholung);
                        }
                        foreach (var vPosition in vDok.Position.ToList())
                        {
                            vDal.Positionen.Remove(vPosition);
                        }
                        vDal.Dokumente.Remove(vDok);
                    }
                    vDal.SaveChanges();
                }
            });
        }

        /// <summary>
        /// A soft delete: the document keeps existing with status Deleted, which puts it in the
        /// recycle bin view of Read.
        /// </summary>
        public static async Task Delete(VertragViewItem pVertrag)
        {
            await Task.Run(() =>
            {
                using (var vDal = new DbDal("DbDal"))
                {
                    var vDok = vDal.Dokumente.FirstOrDefault(pX => pX.ID == pVertrag.ID);
                    if (vDok != null)
                    {
                        vDok.SetStatus(DokumentStatus.Deleted);
                        vDok.LastDateChanged = DateTime.Now;
                        vDal.SaveChanges();
                    }
                }
            });
        }

        public static async Task RestoreAsync(IEnumerable<VertragViewItem> pVertrage)
        {
            await Task.Run(() =>
            {
                using (var vDal = new DbDal("DbDal"))
                {
                    foreach (var vVertrag in pVertrage)
                    {
                        var vVertr = vDal.Dokumente.FirstOrDefault(pX => pX.ID == vVertrag.ID);
                        if (vVertr != null)
                        {
                            // Every restored contract becomes Offen, which Merge shows as Aktiv,
                            // whatever its status was before deletion.
                            vVertr.SetStatus(DokumentStatus.Offen);
                            vVertr.LastDateChanged = DateTime.Now;
                        }
                    }
                    vDal.SaveChanges();
                }
            });
        }

        /// <summary>
        /// Maps Offen to Aktiv, Bezahlt to Beendet and Storniert to Storniert; a missing status or
        /// any other one is shown as Aktiv. Positions are copied in Index order, with the net
        /// amount as Preis.
        /// </summary>
        private static VertragViewItem Merge(Dokument pDokument, Wiederholung pWiederholung)
        {
            VertragViewItem vVertrag = new VertragViewItem { ID = pDokument.ID, Nummer = pDokument.Nummer };

            if (pDokument.Status.HasValue)
            {
                switch ((DokumentStatus)pDokument.Status.Value)
                {
                    case DokumentStatus.Offen: vVertrag.Status = VertragStatus.Aktiv; break;
                    case DokumentStatus.Bezahlt: vVertrag.Status = VertragStatus.Beendet; break;
                    case DokumentStatus.Storniert: vVertrag.Status = VertragStatus.Storniert; break;
                    default: vVertrag.Status = VertragStatus.Aktiv; break;
                }
            }
            else
            {
                vVertrag.Status = VertragStatus.Aktiv;
            }
            // StatusText is the enum member name, not a localized text.
            vVertrag.StatusText = Enum.GetName(typeof(VertragStatus), vVertrag.Status);
            vVertrag.StatusWert = (int) vVertrag.Status;
            vVertrag.Datum = pDokument.Datum;
            vVertrag.Name = pDokument.Name;
            vVertrag.Kunde = pDokument.KundenBezeichnung;
            vVertrag.KundeId = pDokument.KundeID;
            vVertrag.VonDatum = pWiederholung.Von;
            vVertrag.BisDatum = pWiederholung.BisDatum;
            vVertrag.AutoWiederholung = pWiederholung.IstAktiv;
            vVertrag.VerrechnetBis = pWiederholung.LetzteBisDatum;
            if (pWiederholung.Typ.HasValue)
                vVertrag.VerrechnungsTyp = (VertragAbbrechnungStatus) pWiederholung.Typ.Value;
            vVertrag.Interval = pWiederholung.Interval;
            vVertrag.IntervalTyp = pWiederholung.IntervalTyp;
            foreach (var vPosition in pDokument.Position.OrderBy(pX => pX.Index).ToList())
            {
                VertragsPositionViewItem vNeu = new VertragsPositionViewItem
                {
                    ID = vPosition.ID,
                    Name = vPosition.Name,
                    Beschreibung = vPosition.Beschreibung,
                    Preis = vPosition.Netto,
                    Menge = vPosition.Menge,
                    SortId = vPosition.Index,
                    Ustprozent = vPosition.Ustprozent, ProduktID = vPosition.ProduktID
                };
                vVertrag.VertragsPosition.Add(vNeu);
            }


            return vVertrag;
        }

        /// <summary>
        /// Copies the view item onto the tracked document and schedule and replaces every position
        /// with new ones built from the item's lines.
        /// </summary>
        private static void FillItems(VertragViewItem pVertragViewItem, Dokument pDokument, Wiederholung pWiederholung)
        {
            pDokument.ID = pVertragViewItem.ID;
            pDokument.Nummer = pVertragViewItem.Nummer;
            // The view status is cast straight to DokumentStatus, so the numeric values of both
            // enums are assumed to match. Merge shows several document statuses as Aktiv, so the
            // stored status is set only when the view status was changed.
            var vAlt = pDokument.Status == (int) DokumentStatus.Bezahlt ? VertragStatus.Beendet : pDokument.Status == (int) DokumentStatus.Storniert ? VertragStatus.Storniert : VertragStatus.Aktiv;
            if (pVertragViewItem.Status != vAlt)
                pDokument.SetStatus((DokumentStatus) pVertragViewItem.Status);
            pDokument.Datum = pVertragViewItem.Datum;
            pDokument.Name = pVertragViewItem.Name;
            pDokument.KundeID = pVertragViewItem.KundeId;
            pDokument.Nachname = pVertragViewItem.Kunde;

            pWiederholung.Von = pVertragViewItem.VonDatum;
            pWiederholung.BisDatum = pVertragViewItem.BisDatum;
            pWiederholung.IstAktiv = pVertragViewItem.AutoWiederholung.GetValueOrDefault(false);
            pWiederholung.LetzteBisDatum = pVertragViewItem.VerrechnetBis;
            if (pWiederholung.LetzteBisDatum.HasValue)
                pWiederholung.LetzteBisDatum = pWiederholung.LetzteBisDatum.Value.Date;
            pWiederholung.Typ = (int)pVertragViewItem.VerrechnungsTyp;
            pWiederholung.Interval = pVertragViewItem.Interval;
            pWiederholung.IntervalTyp = pVertragViewItem.IntervalTyp;

            pDokument.Position.Clear();
            int index = 0;
            foreach (var vVertragsPositionsViewItem in pVertragViewItem.VertragsPosition)
            {
                // Indices start at 0 here: three lines receive 0, 1 and 2.
                Position vPosition = PositionDal.CreateDefault(pDokument, index++);
                vPosition.Menge = vVertragsPositionsViewItem.Menge;
                vPosition.Name = vVertragsPositionsViewItem.Name;
                vPosition.ProduktID = vVertragsPositionsViewItem.ProduktID;
                vPosition.Netto = vVertragsPositionsViewItem.Preis;
                vPosition.Ustprozent = vVertragsPositionsViewItem.Ustprozent;
                vPosition.Beschreibung = vVertragsPositionsViewItem.Beschreibung;
                // Each position's Kategorie holds the contract name, so Read's search on Kategorie
                // also finds a contract by its name.
                vPosition.Kategorie = pVertragViewItem.Name;

                pDokument.Position.Add(vPosition);
            }
        }

        /// <summary>
        /// The contract's lines due up to pStichtag: each of its positions once for every billing
        /// period not yet billed. Periods follow on from VerrechnetBis (else from Von): a month, a
        /// year, the whole contract (Von to Bis) or Interval × IntervalTyp; a period is due on its
        /// first day, or on its last when the billing type is due at the end (Endfällig). Without
        /// AutoWiederholung the contract ends at BisDatum. Each line's LeistungszeitraumDate is
        /// its period's last day. Only active contracts are due.
        /// </summary>
        public static List<VertragsPositionViewItem> GetFaelligePositionen(VertragViewItem pVertrag, DateTime pStichtag)
        {
            var vResult = new List<VertragsPositionViewItem>();
            // Contracts shown as Beendet or Storniert return an empty list.
            if (pVertrag.Status != VertragStatus.Aktiv)
            {
                return vResult;
            }

            // These defaults give monthly billing due at the start of each period.
            var vIntervalTyp = "Monat";
            int? vInterval = 1;
            var vEndfaellig = false;
            switch (pVertrag.VerrechnungsTyp)
            {
                case VertragAbbrechnungStatus.Monatsende: vEndfaellig = true; break;
                case VertragAbbrechnungStatus.Jahresende: vEndfaellig = true; vIntervalTyp = "Jahr"; break;
                case VertragAbbrechnungStatus.Jahresbeginn: vIntervalTyp = "Jahr"; break;
                case VertragAbbrechnungStatus.Vertragsende: vEndfaellig = true; vIntervalTyp = null; break;
                case VertragAbbrechnungStatus.Vertragbeginn: vIntervalTyp = null; break;
                case VertragAbbrechnungStatus.IndividuellEnde: vEndfaellig = true; vIntervalTyp = pVertrag.IntervalTyp; vInterval = pVertrag.Interval; break;
                case VertragAbbrechnungStatus.Individuell: vIntervalTyp = pVertrag.IntervalTyp; vInterval = pVertrag.Interval; break;
                // Monatsbeginn, and any other type, as the contract window shows it: monthly, due at the start.
            }

            // With AutoWiederholung the schedule is open-ended, and only Stichtag ends the loop.
            var vBis = pVertrag.AutoWiederholung == true ? null : pVertrag.BisDatum?.Date;
            // Billing resumes on the day after the last billed date; a contract never billed
            // starts at VonDatum, then at the document date, and finally at Stichtag.
            var vBeginn = pVertrag.VerrechnetBis?.Date.AddDays(1) ?? (pVertrag.VonDatum ?? pVertrag.Datum ?? pStichtag).Date;
            while (vBis == null || vBeginn <= vBis)
            {
                // Worked case for Vertragsende without AutoWiederholung: the single period runs
                // from Von to Bis and is due on Bis. With Stichtag before Bis nothing is returned;
                // otherwise one period is returned, and the next start, Bis plus one day, ends the
                // loop.
                DateTime? vEnde = vIntervalTyp == null ? pVertrag.BisDatum?.Date : WiederholungDal.AddInterval(1, vBeginn, vIntervalTyp, vInterval).AddDays(-1);
                // A lifted comparison: when either value is null it is false, so nothing is
                // clamped without a Bis date.
                if (vEnde > vBis)
                {
                    vEnde = vBis;
                }
                // No end (a whole-contract period without Bis) or no step (an unknown interval type) bills nothing.
                if (vEnde == null || vEnde < vBeginn || (vEndfaellig ? vEnde.Value : vBeginn) > pStichtag.Date)
                {
                    break;
                }

                // Each period repeats every position: two positions over three due periods give
                // six lines.
                foreach (var vPosition in pVertrag.VertragsPosition)
                {
                    vResult.Add(new VertragsPositionViewItem
                    {
                        ID = vPosition.ID,
                        SortId = vPosition.SortId,
                        VertragID = pVertrag.ID,
                        Vertrag = pVertrag.Name,
                        Kunde = pVertrag.Kunde,
                        KundeID = pVertrag.KundeId,
                        Name = vPosition.Name,
                        Menge = vPosition.Menge,
                        Preis = vPosition.Preis,
                        Beschreibung = vPosition.Beschreibung,
                        ProduktID = vPosition.ProduktID,
                        Ustprozent = vPosition.Ustprozent,
                        Leistungszeitraum = $"{vBeginn:d} - {vEnde.Value:d}",
                        LeistungszeitraumDate = vEnde
                    });
                }
                // The next period starts on the day after this one ended.
                vBeginn = vEnde.Value.AddDays(1);
            }

            return vResult;
        }

        /// <summary>
        /// Writes one document of pTyp (an invoice or an offer) for each given contract that has
        /// lines due up to pStichtag, with those lines as its positions and the contract's
        /// customer. Each contract is read again first, so lines billed meanwhile are not billed
        /// twice. An invoice moves the contract's VerrechnetBis to the end of its last billed
        /// period and counts the periods in LetzteBisAnzahl; an offer bills nothing.
        /// </summary>
        public static List<Dokument> Verrechnen(IEnumerable<VertragViewItem> pVertraege, DateTime pStichtag, DokumentTyp pTyp)
        {
            var vDokumente = new List<Dokument>();
            // Each contract is read again by ID; contracts that no longer exist are skipped.
            foreach (var vVertrag in pVertraege.Select(pX => Read(pX.ID)).Where(pX => pX != null))
            {
                var vPositionen = GetFaelligePositionen(vVertrag, pStichtag);
                if (vPositionen.Count == 0)
                {
                    continue;
                }

                var vDok = DokumentDal.Create(pTyp);
                DokumentDal.InsertKundeValuesToDokument(AppData.KundeList.Get(vVertrag.KundeId), vDok);
                var vIndex = 1;
                foreach (var vLine in vPositionen)
                {
                    // PositionDal.Create reuses this object with a new key and 1-based index,
                    // subtracts its stock and commits it in its own context before the document is
                    // updated.
                    var vPosition = FillPosition(new Position(), vLine);
                    vDok.Position.Add(PositionDal.Create(vDok, vIndex++, vPosition.Ustprozent, vPosition));
                }
                vDok.Calc(true);
                DokumentDal.Update(vDok);
                vDokumente.Add(vDok);

                // Only an invoice advances the schedule; an offer leaves it unchanged, so the same
                // lines are offered or billed again later.
                if (pTyp == DokumentTyp.Rechnung)
                {
                    using (var vDal = new DbDal("DbDal"))
                    {
                        var vWiederholung = vDal.Wiederholungen.First(pX => pX.Dokument_ID == vVertrag.ID);
                        SetVerrechnet(vWiederholung, vPositionen);
                        WiederholungDal.Update(vWiederholung, vDal);
                    }
                }
            }

            return vDokumente;
        }

        /// <summary>
        /// Marks the lines' periods billed on the contract's schedule: LetzteBisDatum (the
        /// contract's VerrechnetBis) moves to the end of the last period, LetzteBisAnzahl counts
        /// the periods.
        /// </summary>
        internal static void SetVerrechnet(Wiederholung pWiederholung, List<VertragsPositionViewItem> pPositionen)
        {
            // With two positions over three periods, LetzteBisDatum becomes the latest period end
            // and LetzteBisAnzahl rises by 3, because the six lines share three distinct end
            // dates.
            pWiederholung.LetzteBisDatum = pPositionen.Max(pX => pX.LeistungszeitraumDate);
            pWiederholung.LetzteBisAnzahl = pWiederholung.LetzteBisAnzahl.GetValueOrDefault() + pPositionen.Select(pX => pX.LeistungszeitraumDate).Distinct().Count();
        }

        /// <summary>
        /// A document position from a due contract line: its product, text, quantity, net price
        /// and rate (else the standard rate), the billing period under its description.
        /// </summary>
        internal static Position FillPosition(Position pPosition, VertragsPositionViewItem pLine)
        {
            pPosition.Name = pLine.Name;
            // The billing period is appended under any existing description, or becomes the whole
            // description when there is none.
            pPosition.Beschreibung = string.IsNullOrEmpty(pLine.Beschreibung)
                ? $"{VertragWindowRes.Leistungszeitraum}: {pLine.Leistungszeitraum}"
                : $"{pLine.Beschreibung}{Environment.NewLine}{VertragWindowRes.Leistungszeitraum}: {pLine.Leistungszeitraum}";
            pPosition.Menge = pLine.Menge;
            pPosition.Netto = pLine.Preis;
            pPosition.Ustprozent = pLine.Ustprozent ?? AppSettings.StandardUst;
            pPosition.ProduktID = pLine.ProduktID;
            // RenewPreise is called after Netto and the rate are set, and the position it returns
            // is the result.
            return pPosition.RenewPreise();
        }

        /// <summary>
        /// The positions of the selected contracts that UpdateVertragsPositions reprices, each with
        /// the product's net price it takes.
        /// </summary>
        public static List<Tuple<VertragViewItem, VertragsPositionViewItem, decimal?>> GetPreisAenderungen(List<VertragViewItem> pSelectedItems)
        {
            // Lists positions whose product price differs from the position's Preis, which Merge
            // fills from the net amount; positions without a product found in the cache are left
            // out.
            return (from vVertrag in pSelectedItems
                    from vPosition in vVertrag.VertragsPosition
                    let vProdukt = AppData.ProduktList.Get(vPosition.ProduktID)
                    where vProdukt != null && vProdukt.Preis != vPosition.Preis
                    select Tuple.Create(vVertrag, vPosition, vProdukt.Nettopreis)).ToList();
        }

        /// <summary>
        /// For each changed product price the stored position is loaded by the view item's position
        /// ID. A gross-priced position takes the product's gross price and any other takes the net
        /// price, a missing price becoming 0, and then RenewPreise recalculates it. IDs that no
        /// longer exist, for instance after Update rebuilt the positions, are skipped. Everything
        /// is committed with one SaveChanges.
        /// </summary>
        public static void UpdateVertragsPositions(List<VertragViewItem> pSelectedItems)
        {
            using (var vDal = new DbDal("DbDal"))
            {
                foreach (var pSelectedItem in pSelectedItems)
                {
                    foreach (var vPosition in pSelectedItem.VertragsPosition)
                    {
                        if (vPosition.ProduktID.HasValue)
                        {
                            var produkt = AppData.ProduktList.Get(vPosition.ProduktID);
                            if (produkt != null)
                            {
                                if (produkt.Preis != vPosition.Preis)
                                {
                                    var dok = vDal.Positionen.FirstOrDefault(pX => pX.ID == vPosition.ID);
                                    if (dok != null)
                                    {
                                        if (dok.IstPreisBrutto == true)
                                        {
                                            dok.Brutto = produkt.Bruttopreis.GetValueOrDefault(0);
                                        }
                                        else
                                        {
                                            dok.Netto = produkt.Nettopreis.GetValueOrDefault(0);
                                        }
                                        dok.RenewPreise();
                                        vDal.Positionen.AddOrUpdate(dok);
                                    }
                                }
                            }
                        }
                    }
                }
                vDal.SaveChanges();
            }
        }
    }
}
