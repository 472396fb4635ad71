/*
 * Loads, creates, numbers, copies, deletes and restores business documents through the DbDal
 * entity context, with per-type counters, texts and options read from the shared AppSettings,
 * UserSettings and AppData state. CreateDefault and GenerateDokNummerWithoutSave take a document
 * number from a per-type counter and increment it; Create saves the document and then the
 * settings, and Delete or RestoreAsync recompute a counter from the documents that remain. Most
 * methods open their own DbDal when none is passed and dispose only what they opened. MakeLager
 * changes Produkt.Bestand on a context the caller saves later, and the copy helpers build new
 * documents, cancellations included, from existing ones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Threading.Tasks;
using SelroLor.AppDataSettings;
using SelroLor.Forms;
using SelroLor.Konfig;
using MarketplaceWebServiceOrders.Model;

namespace SelroLor.DAL
{
    /// <summary>
    /// Has no fields of its own. All shared state is in AppSettings, UserSettings and AppData, so
    /// the Task.Run wrappers below touch the same counters and caches from pool threads.
    /// </summary>
    public static class DokumentDal
    {
        /// <summary>
        /// Returns the documents whose LastDateChanged is at or after the given time and flags
        /// overdue open ones as Fällig in memory. A null time gives an empty list, and a failed
        /// query is logged and also gives an empty list, so callers cannot tell "nothing changed"
        /// from "query failed".
        /// </summary>
        public static List<Dokument> Read(DateTime? pLastDateRefreshed, DbDal pCtx = null)
        {
            Common.Dbg("DokumentDal Read 1");
            var vEnumerable = new List<Dokument>();
            DbDal vCtx = null;
            try
            {
                // A passed context belongs to the caller and is left open. Only a context created
                // here is disposed in the finally block.
                vCtx = pCtx ?? new DbDal("DbDal");
                if (pLastDateRefreshed != null)
                {
                    // ToList runs the query while the context is still alive; the overdue pass
                    // below works on the materialized entities after a locally created context has
                    // been disposed.
                    vEnumerable = vCtx.Dokumente.Where(pX => pX.LastDateChanged >= pLastDateRefreshed).ToList();
                }
            }
            catch (Exception pE)
            {
                Common.LogException(pE);
            }
            finally
            {
                if (pCtx == null)
                {
                    vCtx?.Dispose();
                }
            }

            // A document counts as overdue when its Nextmahnung date is today or earlier and its
            // Status is 1. For example, Nextmahnung yesterday with Status 1 becomes Fällig, while
            // the same date with any other status is left alone. This method calls no SaveChanges,
            // so the change lives only on the returned objects.
            foreach (var vStatus in vEnumerable)
            {
                var vDt = vStatus.Nextmahnung?.Date;
                var vOrNow = DateTime.Now.Date;
                // When Nextmahnung is null, vDt is null and the lifted comparison is false, so
                // documents without a reminder date are never flagged.
                if (vDt <= vOrNow)
                {
                    if (vStatus.Status == 1)
                    {
                        vStatus.SetStatus(DokumentStatus.Fällig);
                    }
                }
            }

            Common.Dbg("DokumentDal Read 2");
            return vEnumerable;
        }

        /// <summary>
        /// Runs the synchronous Read on a pool thread. A passed context is then used from that
        /// thread, so it must not be used elsewhere at the same time.
        /// </summary>
        public static async Task<List<Dokument>> ReadAsync(DateTime? pLastDateRefreshed, DbDal pCtx = null)
        {
            return await Task.Run(() => Read(pLastDateRefreshed, pCtx));
        }

        /// <summary>
        /// Builds an unsaved document of the given type: a new Guid, status Offen, the current
        /// time, default currency and clerk, texts from SetTextsAndZahlungsziel, and name, number
        /// and subject from the type's counter. With pSaveToDb false the counter is only read, so a
        /// later call returns the same number again.
        /// </summary>
        public static Dokument CreateDefault(DokumentTyp pDokumentTyp, string pHaupttext = null, string pKopftext = null,
            string pExtratext = null, string pSchlusstext = null, bool pSaveToDb = true, string pBetreff = null)
        {
            var vDok = new Dokument
            {
                ID = Guid.NewGuid(),
                Typ = (int)pDokumentTyp,
                Status = (int)DokumentStatus.Offen,
                Datum = DateTime.Now,
                LastDateChanged = DateTime.Now,
                LiefIstAdr = false,
                KeineUSt = false,
                Waehrung = AppSettings.Waehrung,
                Sachbearbeiter = UserSettings.Sachbearbeiter
            };

            // For every type handled in the switch below, MakeBetreff assigns Betreff again, so
            // this value remains only for types with no case there.
            if (!string.IsNullOrWhiteSpace(pBetreff))
            {
                vDok.Betreff = pBetreff;
            }

            var vDokTextList = AppData.DokTextList;
            // Runs before the switch, so the texts and any Nextmahnung date from the default
            // Extratext exist before the name and subject are built.
            SetTextsAndZahlungsziel(pDokumentTyp, pHaupttext, pKopftext, pExtratext, pSchlusstext, vDokTextList, vDok);

            // In each case Name and Nummer are set before MakeBetreff, because the subject format
            // reads Typ, Name, Nummer and Datum from the document.
            switch (pDokumentTyp)
            {
                case DokumentTyp.Angebot:
                    vDok.Name = DalHelpers.MakeName(AppSettings.Angebottext, AppSettings.Angebotnummer, DateTime.Now);
                    vDok.Nummer = AppSettings.Angebotnummer;
                    vDok.Betreff = MakeBetreff(vDok, AppSettings.BetreffAngebot);
                    // The counter is increased only in memory here. It reaches the database only
                    // when a caller later runs AppSettings.Save, as Create does after SaveChanges.
                    if (pSaveToDb)
                    {
                        AppSettings.Angebotnummer++;
                    }

                    break;
                case DokumentTyp.Rechnung:
                // Alle shares the Rechnung counter, texts and subject format, so numbers drawn
                // through either type form one sequence.
                case DokumentTyp.Alle:
                    vDok.Name = DalHelpers.MakeName(AppSettings.Rechnungtext, AppSettings.Rechnungnummer, DateTime.Now);
                    vDok.Nummer = AppSettings.Rechnungnummer;
                    vDok.Betreff = MakeBetreff(vDok, AppSettings.BetreffRechnung);
                    if (pSaveToDb)
                    {
                        AppSettings.Rechnungnummer++;
                    }

                    break;
                case DokumentTyp.Rechnung2:
                    vDok.Name = DalHelpers.MakeName(AppSettings.Rechnung2text, AppSettings.Rechnung2nummer, DateTime.Now);
                    vDok.Nummer = AppSettings.Rechnung2nummer;
                    vDok.Betreff = MakeBetreff(vDok, AppSettings.BetreffRechnung2);
                    // Rechnung2 to Rechnung4 replace the default currency with their own one; all
                    // other types keep AppSettings.Waehrung.
                    vDok.Waehrung = AppSettings.Waehrung2;
                    if (pSaveToDb)
                    {
                        AppSettings.Rechnung2nummer++;
                    }

                    break;
                case DokumentTyp.Rechnung3:
                    vDok.Name = DalHelpers.MakeName(AppSettings.Rechnung3text, AppSettings.Rechnung3nummer, DateTime.Now);
                    vDok.Nummer = AppSettings.Rechnung3nummer;
                    vDok.Waehrung = AppSettings.Waehrung3;
                    vDok.Betreff = MakeBetreff(vDok, AppSettings.BetreffRechnung3);
                    if (pSaveToDb)
                    {
                        AppSettings.Rechnung3nummer++;
                    }

                    break;
                case DokumentTyp.Rechnung4:
                    vDok.Name = DalHelpers.MakeName(AppSettings.Rechnung4text, AppSettings.Rechnung4nummer, DateTime.Now);
                    vDok.Nummer = AppSettings.Rechnung4nummer;
                    vDok.Betreff = MakeBetreff(vDok, AppSettings.BetreffRechnung4);
                    vDok.Waehrung = AppSettings.Waehrung4;
                    if (pSaveToDb)
                    {
                        AppSettings.Rechnung4nummer++;
                    }

                    break;
                case DokumentTyp.Auftragsbestätigung:
                    vDok.Name = DalHelpers.MakeName(AppSettings.Auftragtext, AppSettings.Auftragnummer, DateTime.Now);
                    vDok.Nummer = AppSettings.Auftragnummer;
                    vDok.Betreff = MakeBetreff(vDok, AppSettings.BetreffAuftrag);
                    if (pSaveToDb)
                    {
                        AppSettings.Auftragnummer++;
                    }

                    break;
                case DokumentTyp.Lieferschein:
                    vDok.Name = DalHelpers.MakeName(AppSettings.Lieferscheintext, AppSettings.Lieferscheinnummer, DateTime.Now);
                    vDok.Nummer = AppSettings.Lieferscheinnummer;
                    vDok.Betreff = MakeBetreff(vDok, AppSettings.BetreffLieferschein);
                    if (pSaveToDb)
                    {
                        AppSettings.Lieferscheinnummer++;
                    }

                    break;
                case DokumentTyp.Gutschrift:
                    vDok.Name = DalHelpers.MakeName(AppSettings.Gutschrifttext, AppSettings.Gutschriftnummer, DateTime.Now);
                    vDok.Nummer = AppSettings.Gutschriftnummer;
                    vDok.Betreff = MakeBetreff(vDok, AppSettings.BetreffGutschrift);
                    if (pSaveToDb)
                    {
                        AppSettings.Gutschriftnummer++;
                    }

                    break;
                case DokumentTyp.Bestellung:
                    vDok.Name = DalHelpers.MakeName(AppSettings.BestellungNameVorlage, AppSettings.BestellungNummer, DateTime.Now);
                    vDok.Nummer = AppSettings.BestellungNummer;
                    vDok.Betreff = MakeBetreff(vDok, AppSettings.BetreffBestellung);
                    if (pSaveToDb)
                    {
                        AppSettings.BestellungNummer++;
                    }

                    break;
                // The three reminder levels share one counter, name template and subject format,
                // so a Zahlungserinnerung and a later LetzteMahnung get consecutive numbers from
                // the same sequence.
                case DokumentTyp.Zahlungserinnerung:
                case DokumentTyp.ErsteMahnung:
                case DokumentTyp.LetzteMahnung:
                    vDok.Name = DalHelpers.MakeName(AppSettings.MahnungNameVorlage, AppSettings.MahnungNummer, DateTime.Now);
                    vDok.Nummer = AppSettings.MahnungNummer;
                    vDok.Betreff = MakeBetreff(vDok, AppSettings.BetreffMahnung);
                    if (pSaveToDb)
                    {
                        AppSettings.MahnungNummer++;
                    }

                    break;
                case DokumentTyp.Brief:
                    vDok.Name = DalHelpers.MakeName(AppSettings.BriefNameVorlage, AppSettings.BriefNummer, DateTime.Now);
                    vDok.Nummer = AppSettings.BriefNummer;
                    vDok.Betreff = MakeBetreff(vDok, AppSettings.BetreffBrief);
                    if (pSaveToDb)
                    {
                        AppSettings.BriefNummer++;
                    }

                    break;
                case DokumentTyp.Wareneingang:
                    vDok.Name = DalHelpers.MakeName(AppSettings.WareneingangNameVorlage, AppSettings.WareneingangNummer, DateTime.Now);
                    vDok.Nummer = AppSettings.WareneingangNummer;
                    vDok.Betreff = MakeBetreff(vDok, AppSettings.BetreffWareneingang);
                    if (pSaveToDb)
                    {
                        AppSettings.WareneingangNummer++;
                    }

                    break;
                case DokumentTyp.OffenerAuftrag:
                    vDok.Name = DalHelpers.MakeName(AppSettings.OffenerAuftragNameVorlage, AppSettings.OffenerAuftragNummer, DateTime.Now);
                    vDok.Nummer = AppSettings.OffenerAuftragNummer;
                    vDok.Betreff = MakeBetreff(vDok, AppSettings.BetreffOffenerAuftrag);
                    if (pSaveToDb)
                    {
                        AppSettings.OffenerAuftragNummer++;
                    }

                    break;
                case DokumentTyp.Registrierkasse:
                    vDok.Name = DalHelpers.MakeName(AppSettings.RegistrierkasseNameVorlage, AppSettings.RegistrierkasseNummer,
                        DateTime.Now);
                    vDok.Nummer = AppSettings.RegistrierkasseNummer;
                    vDok.Betreff = MakeBetreff(vDok, AppSettings.BetreffRegistrierkasse);
                    // Register documents also store the register number from the settings in
                    // Feld5.
                    vDok.Feld5 = AppSettings.RegKassennummer;
                    if (pSaveToDb)
                    {
                        AppSettings.RegistrierkasseNummer++;
                    }

                    break;
            }

            // For a type with no case in the switch, Name, Nummer and Betreff stay at their
            // defaults and no counter is used.
            return vDok;
        }

        /// <summary>
        /// Fills the four text blocks of pDok. For each block an explicit argument wins, then the
        /// standard text for this document type, then the standard text for type Alle, else an
        /// empty string. It can also set Nextmahnung from the name of the chosen default Extratext.
        /// </summary>
        public static void SetTextsAndZahlungsziel(DokumentTyp pDokumentTyp, string pHaupttext, string pKopftext, string pExtratext,
            string pSchlusstext, List<DokText> pDokTextList, Dokument pDok)
        {
            var vKopfText = pDokTextList.Find(pX =>
                pX.Standard == true && pX.DokumentTyp == (int)pDokumentTyp && pX.TextTyp == (int)DokumentTextTyp.Kopftext);
            vKopfText = GetAlleDokumentText(vKopfText, pDokTextList, (int)DokumentTextTyp.Kopftext);
            // Example: pKopftext "Hi" is used even when a standard header exists. With pKopftext
            // null and no standard header for Rechnung, the Alle header is used, and without one
            // of those either, Kopftext becomes "".
            pDok.Kopftext = pKopftext ?? vKopfText?.Text ?? string.Empty;
            var vHauptText = pDokTextList.Find(pX =>
                pX.Standard == true && pX.DokumentTyp == (int)pDokumentTyp && pX.TextTyp == (int)DokumentTextTyp.Haupttext);
            vHauptText = GetAlleDokumentText(vHauptText, pDokTextList, (int)DokumentTextTyp.Haupttext);
            pDok.Haupttext = pHaupttext ?? vHauptText?.Text ?? string.Empty;
            var vExtratext = pDokTextList.Find(pX =>
                pX.Standard == true && pX.DokumentTyp == (int)pDokumentTyp && pX.TextTyp == (int)DokumentTextTyp.Extratext);
            vExtratext = GetAlleDokumentText(vExtratext, pDokTextList, (int)DokumentTextTyp.Extratext);
            pDok.Extratext = pExtratext ?? vExtratext?.Text ?? string.Empty;
            var vSchlusstext = pDokTextList.Find(pX =>
                pX.Standard == true && pX.DokumentTyp == (int)pDokumentTyp && pX.TextTyp == (int)DokumentTextTyp.Schlusstext);
            vSchlusstext = GetAlleDokumentText(vSchlusstext, pDokTextList, (int)DokumentTextTyp.Schlusstext);
            pDok.Schlusstext = pSchlusstext ?? vSchlusstext?.Text ?? string.Empty;

            // The default Extratext name gives the payment term when its characters from index 3
            // onward begin with "Tage" and its first two characters parse as an integer. "30 Tage
            // netto" gives Nextmahnung today plus 30 days, while "7 Tage" fails because index 3
            // already points into the word. This is done even when pExtratext overrides the text
            // itself.
            if (vExtratext?.Name != null && vExtratext.Name.Length > 3 && vExtratext.Name.Substring(3).StartsWith("Tage"))
            {
                if (int.TryParse(vExtratext.Name.Substring(0, 2), out var vTage))
                {
                    pDok.Nextmahnung = DateTime.Now.Date.AddDays(vTage);
                }
            }
        }

        /// <summary>
        /// Saves a new document and returns it. Without pDokument a default one is built and its
        /// type counter is consumed. With pDokument, only a fresh number is drawn for it. Errors
        /// are logged and not rethrown, so the result may be an unsaved document, or null if
        /// building it failed.
        /// </summary>
        public static Dokument Create(DokumentTyp pDokumentTyp, DbDal pCtx = null, Dokument pDokument = null)
        {
            Common.Dbg("DokumentDal Create 1");
            Dokument vDok = null;
            DbDal vCtx = null;
            // Reloads the settings before a number is taken, so the counter reflects what other
            // saves have written since the last load.
            AppData.ReloadEinstellungen();
            try
            {
                vCtx = pCtx ?? new DbDal("DbDal");
                // Passes no pSaveToDb argument, so the default true increments the counter that
                // AppSettings.Save persists a few lines below.
                vDok = pDokument ?? CreateDefault(pDokumentTyp, null, null, null, null);
                // A supplied document keeps its texts and fields but gets the next number of its
                // type, and for some types its currency or subject, from
                // GenerateDokNummerWithoutSave.
                if (pDokument != null)
                {
                    GenerateDokNummerWithoutSave(vDok);
                }

                vCtx.Dokumente.Add(vDok);
                // The document is saved first and the advanced counter afterwards. If saving the
                // document fails, the catch skips the settings save, so the in-memory counter is
                // ahead of the stored one until settings are reloaded.
                vCtx.SaveChanges();
                AppSettings.Save(vCtx);
                // WriteHistorie appends the "Erstellt" entry and saves it through its own context
                // and Update, so creation produces two writes.
                WriteHistorie(vDok, "Erstellt");
            }
            catch (Exception pE)
            {
                Common.LogException(pE);
            }
            finally
            {
                if (pCtx == null)
                {
                    vCtx?.Dispose();
                }
            }

            Common.Dbg("DokumentDal Create 2");
            return vDok;
        }

        /// <summary>
        /// Pool-thread wrapper around Create; the same rules on context ownership and error logging
        /// apply.
        /// </summary>
        public static async Task<Dokument> CreateAsync(DokumentTyp pDokumentTyp, DbDal pCtx = null, Dokument pDokument = null) =>
            await Task.Run(() => Create(pDokumentTyp, pCtx, pDokument));

        /// <summary>
        /// Marks each selected document as deleted rather than removing rows, books its positions
        /// back into stock when UserSettings.ChangeStock is on, saves all of them in one Update on
        /// a shared context, and then recomputes the number counter of the first document's type.
        /// </summary>
        public static void Delete(Dokument[] pSelectedDoks)
        {
            Common.Dbg("Delete 1");
            using (var vCtx = new DbDal("DbDal"))
            {
                foreach (var vSelectedDok in pSelectedDoks)
                {
                    // The status is changed on the passed instances, and Update below writes them
                    // with AddOrUpdate, so the caller's objects reflect the deletion.
                    vSelectedDok.SetStatus(DokumentStatus.Deleted);
                    if (UserSettings.ChangeStock)
                    {
                        foreach (var vPos in vSelectedDok.PositionList)
                        {
                            // LagerMode.Add with the document's own type as both source and target
                            // undoes the booking the document made. For example, an invoice
                            // position with Menge 2 raises Bestand by 2, if stock is enabled for
                            // that type.
                            MakeLager(vPos, vCtx, LagerMode.Add, vSelectedDok.DokumentTyp, vSelectedDok.DokumentTyp);
                        }
                    }
                }

                Update(pSelectedDoks, vCtx);
                // Only the first document's type is renumbered, so a mixed selection leaves the
                // counters of the other types unchanged.
                var vDokType = pSelectedDoks.FirstOrDefault()?.DokumentTyp;
                Common.Dbg("SetDokumentNummer start");
                if (vDokType.HasValue)
                {
                    SetDokumentNummer(vCtx, vDokType);
                }

                Common.Dbg("SetDokumentNummer end");
                AppSettings.Save(vCtx);
            }

            Common.Dbg("Delete 2");
        }

        /// <summary>
        /// Resets the counter of the given type to one above the number of the newest remaining
        /// document of that type, or to 1 when none remain. Documents with a null Typ or Status, or
        /// with Status 200, are not counted.
        /// </summary>
        static void SetDokumentNummer(DbDal pDal, DokumentTyp? pDokTyp)
        {
            Common.Dbg("Filtered list query start");
            int? vMaxVal = null;
            List<Dokument> vFilteredList;
            if (pDokTyp == DokumentTyp.Zahlungserinnerung || pDokTyp == DokumentTyp.ErsteMahnung ||
                pDokTyp == DokumentTyp.LetzteMahnung)
            {
                // für Mahnungen wird extra gecheckt, weil derzeit die Nummer einer Zahlungserinnerung oder 1.Mahnung nicht im Einstellungscounter hochgezählt wird (beim erzeugen).
                // Wenn doch die Nummer korrekt hochgezählt wird, dann kann dieser Block auch im Else statement integriert werden, ohne extra if. (vor allem beim löschen der 3. Mahnung wird sonst die 1. Mahnung gefunden und bei der 2. Mahnung wird beim löschen auf 1 zurückgesetzt und es kommt zu doppelten Nummern.)
                vFilteredList = pDal.Dokumente.Where(vX => vX.Typ != null && vX.Status != null && vX.Status != 200 &&
                                                           (vX.Typ == (int)DokumentTyp.Zahlungserinnerung ||
                                                            vX.Typ == (int)DokumentTyp.ErsteMahnung ||
                                                            vX.Typ == (int)DokumentTyp.LetzteMahnung)).ToList();
            }
            else
            {
                // For all non-reminder types only documents of exactly that type are considered.
                vFilteredList = pDal.Dokumente.Where(vX => vX.Typ != null && vX.Status != null && vX.Status != 200 && (vX.Typ == (int)pDokTyp))
                    .ToList();
            }

            // "Newest" is decided by date first, not by the highest number. With special sorting,
            // the ToNullYear and ToNullMonth keys of Datum come first and Nummer breaks ties, so
            // within one month the highest number wins. Example: Nummer 7 in March and Nummer 9 in
            // February of the same year give 7, so the counter becomes 8.
            if (AppSettings.UseSpecialSort)
            {
                var vDok = vFilteredList.OrderByDescending(pX => pX.Datum.ToNullYear())
                    .ThenByDescending(pX => pX.Datum.ToNullMonth())
                    .ThenByDescending(pX => pX.Nummer).FirstOrDefault();
                if (vDok != null)
                {
                    vMaxVal = vDok.Nummer;
                }
            }
            else
            {
                // Without special sorting the ToNullDate key of Datum decides, and Nummer only
                // breaks ties between equal keys.
                var vDok = vFilteredList.OrderByDescending(pX => pX.Datum.ToNullDate()).ThenByDescending(pX => pX.Nummer).FirstOrDefault();
                if (vDok != null)
                {
                    vMaxVal = vDok.Nummer;
                }
            }

            Common.Dbg("Filtered list query end");
            // Only the types listed here are renumbered. Rechnung2 to Rechnung4, Wareneingang,
            // OffenerAuftrag and Registrierkasse keep their counters whatever was deleted.
            switch (pDokTyp)
            {
                case DokumentTyp.Angebot:
                    // Example: if the newest remaining offer has Nummer 12, Angebotnummer becomes
                    // 13; if no offer remains, it becomes 1.
                    AppSettings.Angebotnummer = vMaxVal.HasValue ? vMaxVal.GetValueOrDefault() + 1 : 1;
                    break;
                case DokumentTyp.Rechnung:
                    if (vMaxVal.HasValue)
                    {
                        AppSettings.Rechnungnummer = vMaxVal.GetValueOrDefault() + 1;
                    }
                    else
                    {
                        AppSettings.Rechnungnummer = 1;
                    }

                    break;
                case DokumentTyp.Auftragsbestätigung:
                    if (vMaxVal.HasValue)
                    {
                        AppSettings.Auftragnummer = vMaxVal.GetValueOrDefault() + 1;
                    }
                    else
                    {
                        AppSettings.Auftragnummer = 1;
                    }

                    break;
                case DokumentTyp.Lieferschein:
                    if (vMaxVal.HasValue)
                    {
                        AppSettings.Lieferscheinnummer = vMaxVal.GetValueOrDefault() + 1;
                    }
                    else
                    {
                        AppSettings.Lieferscheinnummer = 1;
                    }

                    break;
                case DokumentTyp.Gutschrift:
                    if (vMaxVal.HasValue)
                    {
                        AppSettings.Gutschriftnummer = vMaxVal.GetValueOrDefault() + 1;
                    }
                    else
                    {
                        AppSettings.Gutschriftnummer = 1;
                    }

                    break;
                case DokumentTyp.Bestellung:
                    if (vMaxVal.HasValue)
                    {
                        AppSettings.BestellungNummer = vMaxVal.GetValueOrDefault() + 1;
                    }
                    else
                    {
                        AppSettings.BestellungNummer = 1;
                    }

                    break;
                case DokumentTyp.Zahlungserinnerung:
                case DokumentTyp.ErsteMahnung:
                case DokumentTyp.LetzteMahnung:
                    if (vMaxVal.HasValue)
                    {
                        AppSettings.MahnungNummer = vMaxVal.GetValueOrDefault() + 1;
                    }
                    else
                    {
                        AppSettings.MahnungNummer = 1;
                    }

                    break;
                case DokumentTyp.Brief:
                    if (vMaxVal.HasValue)
                    {
                        AppSettings.BriefNummer = vMaxVal.GetValueOrDefault() + 1;
                    }
                    else
                    {
                        AppSettings.BriefNummer = 1;
                    }

                    break;
            }
        }

        /// <summary>
        /// Pool-thread wrapper around Delete.
        /// </summary>
        public static async Task DeleteAsync(Dokument[] pSelectedDoks) => await Task.Run(() => Delete(pSelectedDoks));

        /// <summary>
        /// Removes documents from the database for good. For each selected document, matched by ID,
        /// its positions, bookings and repetitions are deleted before the document, all in one
        /// SaveChanges. Stock and number counters are not touched here.
        /// </summary>
        public static async Task DeletePhysicalAsync(Dokument[] pSelectedDoks)
        {
            await Task.Run(() =>
            {
                using (var vCtx = new DbDal("DbDal"))
                {
                    foreach (var vSelectedDok in pSelectedDoks)
                    {
                        // The document is loaded again in this context by ID, because only
                        // entities tracked by vCtx can be removed through it. IDs that are not
                        // found are skipped.
                        var vDok = vCtx.Dokumente.FirstOrDefault(pX => pX.ID == vSelectedDok.ID);
                        if (vDok != null)
                        {
                            // ToList takes a snapshot first, because each Remove changes the
                            // navigation collection being walked.
                            vDok.Position.ToList().ForEach(pOsition => vCtx.Positionen.Remove(pOsition));
                            vDok.Buchungen.ToList().ForEach(pBuchung => vCtx.Buchungen.Remove(pBuchung));
                            vDok.Wiederholungen.ToList().ForEach(pWiederholung => vCtx.Wiederholungen.Remove(pWiederholung));
                            vCtx.Dokumente.Remove(vDok);
                            // Also drops the document from the in-memory document list, so the
                            // cache matches the database without a full reload.
                            AppData.DokumentList.Remove(vDok);
                        }
                    }

                    // A single SaveChanges commits every removal. If it throws, nothing of this
                    // batch is stored and the exception reaches the awaiting caller.
                    vCtx.SaveChanges();
                }
            });
        }

        /// <summary>
        /// Stamps every document with the current time and upserts them by key with AddOrUpdate,
        /// then commits all of them in one SaveChanges. Failures are logged and swallowed, so
        /// callers get no signal that nothing was saved.
        /// </summary>
        public static void Update(IEnumerable<Dokument> pDokuments, DbDal pCtx = null)
        {
            Common.Dbg("DokumentDal Update 1");
            DbDal vCtx = null;
            try
            {
                vCtx = pCtx ?? new DbDal("DbDal");
                foreach (var vDok in pDokuments)
                {
                    vDok.LastDateChanged = DateTime.Now;
                    // AddOrUpdate inserts the document when its key is not in the database and
                    // otherwise copies its values onto the stored row, so new and edited documents
                    // share one path.
                    vCtx.Dokumente.AddOrUpdate(vDok);
                }

                vCtx.SaveChanges();
            }
            catch (Exception pE)
            {
                Common.LogException(pE);
                if (pCtx == null)
                {
                    vCtx?.Dispose();
                }
            }

            Common.Dbg("DokumentDal Update 2");
        }

        /// <summary>
        /// Pool-thread wrapper; the call inside does not pass pCtx, so Update always opens and uses
        /// its own context here.
        /// </summary>
        public static async Task UpdateAsync(IEnumerable<Dokument> pDokuments, DbDal pCtx = null) => await Task.Run(() => Update(pDokuments));

        /// <summary>
        /// Single-document pool-thread variant; like the overload above, pCtx is not passed on.
        /// </summary>
        public static async Task UpdateAsync(Dokument pDokument, DbDal pCtx = null) =>
            await Task.Run(() => Update(new List<Dokument> { pDokument }));

        /// <summary>
        /// Synchronous single-document form; pCtx is not passed on, so each call uses a fresh
        /// context.
        /// </summary>
        public static void Update(Dokument pDokument, DbDal pCtx = null) => Update(new List<Dokument>() { pDokument });

        /// <summary>
        /// Reverses a soft delete: each document goes back to Offen, is saved, and has its stock
        /// booked out again. The caches are then refreshed, and the counter of the first document's
        /// type is recomputed and saved.
        /// </summary>
        public static async Task RestoreAsync(IEnumerable<Dokument> pDokuments)
        {
            using (var vCtx = new DbDal("DbDal"))
            {
                var vEnumerable = pDokuments as IList<Dokument> ?? pDokuments.ToList();
                foreach (var vDok in vEnumerable)
                {
                    vDok.SetStatus(DokumentStatus.Offen);
                    Update(vDok, vCtx);
                    if (UserSettings.ChangeStock)
                    {
                        foreach (var vPos in vDok.PositionList)
                        {
                            // LagerMode.Subtract mirrors the Add that Delete used, so a delete
                            // followed by a restore leaves Bestand where it started.
                            MakeLager(vPos, vCtx, LagerMode.Subtract, vDok.DokumentTyp, vDok.DokumentTyp);
                        }
                    }
                }

                // Commits the product stock changes that MakeLager made on entities tracked by
                // vCtx; the document updates were already saved inside Update.
                vCtx.SaveChanges();
                // The caches are refreshed before renumbering, so later reads see the restored
                // documents and the changed stock.
                await AppData.RefreshAll();
                var vDokType = vEnumerable.FirstOrDefault()?.DokumentTyp;
                // The query runs on the database through vCtx, where the restored documents are
                // Offen again, so the counter comes back at one above the newest restored or
                // remaining number.
                SetDokumentNummer(vCtx, vDokType);
                AppSettings.Save(vCtx);
            }
        }

        /// <summary>
        /// Changes the status of one stored document. It loads a fresh copy by ID, appends a
        /// history line, sets the new status and, for Bezahlt, clears the reminder status, then
        /// saves. The pDok instance itself is not changed, so callers holding it see the old values
        /// until they reload. Errors go to Common.HandleException.
        /// </summary>
        internal static void SetStatus(Dokument pDok, DokumentStatus pStatus, DokumentTyp pDokumentTyp)
        {
            try
            {
                // Nothing happens for a null document or one without a status, because the old
                // status is needed for the history text.
                if (pDok?.Status == null)
                {
                    return;
                }

                using (var vCtx = new DbDal("DbDal"))
                {
                    var vAltStatus = Enum.GetName(typeof(DokumentStatus), pDok.Status);
                    var vNeuStatus = Enum.GetName(typeof(DokumentStatus), pStatus);
                    // If no stored row has this ID, no change is made, and the SaveChanges below
                    // finds nothing to write.
                    var vDok = vCtx.Dokumente.FirstOrDefault(pX => pX.ID == pDok.ID);
                    if (vDok != null)
                    {
                        // Each entry goes on a new line with the invariant-style general date,
                        // such as "\n<date time> - Status: von Offen auf Bezahlt". Enum.GetName
                        // returns null for a value with no enum member, which formats as an empty
                        // string.
                        vDok.Historie += string.Format(Constants.DefCul, "\n{0:G} - Status: von {1} auf {2}", DateTime.Now, vAltStatus,
                            vNeuStatus);
                        vDok.Status = (int)pStatus;
                        if (pStatus == DokumentStatus.Bezahlt)
                        {
                            vDok.Mahnstatus = null;
                        }

                        vDok.LastDateChanged = DateTime.Now;
                    }

                    vCtx.SaveChanges();
                }
            }
            catch (Exception pE)
            {
                Common.HandleException(pE);
            }
        }

        /// <summary>
        /// Builds a subject from a format with placeholders {0} type name, {1} document name, {2}
        /// number and {3} date. Example: format "{0} Nr. {2}" for invoice 17 gives "Rechnung Nr.
        /// 17". An empty format returns the name.
        /// </summary>
        static string MakeBetreff(Dokument pDokument, string pBetreffFormat)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(pBetreffFormat))
                {
                    return pDokument.Name;
                }

                return string.Format(pBetreffFormat, Enum.GetName(typeof(DokumentTyp), pDokument.Typ), pDokument.Name, pDokument.Nummer,
                    pDokument.Datum);
            }
            catch
            {
                return pDokument.Name;
            }
        }

        /// <summary>
        /// Sets a new status on the passed instances, not on fresh copies as SetStatus does. It
        /// records the change in each history, keeps the payment date in line with the status, and
        /// saves all of them in one Update on a shared context.
        /// </summary>
        public static void SetDokumentStatus(DokumentStatus pStatus, Dokument[] pSelectedDoks)
        {
            using (var vCtx = new DbDal("DbDal"))
            {
                foreach (var vDok in pSelectedDoks)
                {
                    if (vDok?.Status == null)
                    {
                        return;
                    }

                    var vAltStatus = Enum.GetName(typeof(DokumentStatus), vDok.Status);
                    var vNeuStatus = Enum.GetName(typeof(DokumentStatus), pStatus);
                    vDok.Historie += string.Format(Constants.DefCul, "\n{0:G} - Status: von {1} auf {2}", DateTime.Now, vAltStatus,
                        vNeuStatus);
                    vDok.SetStatus(pStatus);
                    // Bezahlt clears the reminder status and stamps today as the payment date;
                    // Offen removes the payment date again. Other statuses leave Zahldatum
                    // unchanged.
                    if (pStatus == DokumentStatus.Bezahlt)
                    {
                        vDok.Mahnstatus = null;
                        vDok.Zahldatum = DateTime.Now;
                    }

                    if (pStatus == DokumentStatus.Offen)
                    {
                        vDok.Zahldatum = null;
                    }
                }

                // Update stamps LastDateChanged and upserts all selected documents in one
                // SaveChanges.
                Update(pSelectedDoks, vCtx);
            }
        }

        /// <summary>
        /// Appends a timestamped entry to the document's history and saves the whole document
        /// through Update. This needs a document that Update can insert or match by key.
        /// </summary>
        public static void WriteHistorie(Dokument pCurrentDokument, string pText)
        {
            using (var vCtx = new DbDal("DbDal"))
            {
                // The first entry has no leading newline, so the history never starts with an
                // empty line; later entries are separated by "\n".
                if (pCurrentDokument.Historie == null)
                {
                    pCurrentDokument.Historie = string.Format(Constants.DefCul, "{0:G} - {1} ", DateTime.Now, pText);
                }
                else
                {
                    pCurrentDokument.Historie += string.Format(Constants.DefCul, "\n{0:G} - {1} ", DateTime.Now, pText);
                }

                Update(new List<Dokument>() { pCurrentDokument }, vCtx);
            }
        }

        /// <summary>
        /// Same history text rule as WriteHistorie, but it only changes the object; saving is left
        /// to the caller.
        /// </summary>
        public static void MakeWriteHistorie(Dokument pCurrentDokument, string pText)
        {
            if (pCurrentDokument.Historie == null)
            {
                pCurrentDokument.Historie = string.Format(Constants.DefCul, "{0:G} - {1} ", DateTime.Now, pText);
            }
            else
            {
                pCurrentDokument.Historie += string.Format(Constants.DefCul, "\n{0:G} - {1} ", DateTime.Now, pText);
            }
        }

        /// <summary>
        /// Makes every position of the document tax-free, saves the positions and the recalculated
        /// document on one context on a pool thread, then refreshes the position and document
        /// caches.
        /// </summary>
        internal static async Task RemoveUStFromPosition(Dokument pDokument)
        {
            await Task.Run(() =>
            {
                using (var vCtx = new DbDal("DbDal"))
                {
                    foreach (var vPos in pDokument.PositionList)
                    {
                        vPos.Ustprozent = 0;
                        // With a rate of 0, the gross price equals the net price rounded to the
                        // configured price decimals. Example: Netto 10.456 with 2 decimals gives
                        // Brutto 10.46; a null Netto gives 0.
                        vPos.Brutto = Math.Round(vPos.Netto ?? 0, AppSettings.NachkommastellenPreis);
                    }

                    PositionDal.UpdateBulk(pDokument.PositionList, vCtx);
                    // The document totals are recalculated only after the positions are stored, so
                    // Update saves totals that match the zero-rate positions.
                    pDokument.Calc(false);
                    Update(new List<Dokument>() { pDokument }, vCtx);
                }
            });

            // Runs after the task has finished, so the caches reload data that is already
            // committed.
            await AppData.RefreshAsync(AppData.CacheToRefresh.Position, AppData.CacheToRefresh.Dokument);
        }

        /// <summary>
        /// Copies the Kunden-Daten into pDok
        /// </summary>
        public static void InsertKundeValuesToDokument(Kunde pKunde, Dokument pDok)
        {
            // A null customer leaves the document unchanged, LastDateChanged included.
            if (pKunde != null)
            {
                //ID hinzufügen
                pDok.KundeID = pKunde.ID;
                pDok.Anrede = pKunde.Anrede;
                pDok.Titel = pKunde.Titel;
                pDok.Vorname = pKunde.Vorname;
                pDok.Nachname = pKunde.Nachname;
                pDok.Firma = pKunde.Firma;
                pDok.Abteilung = pKunde.Abteilung;
                pDok.Uid = pKunde.Uid;
                pDok.KeineUSt = pKunde.KeineUSt;
                pDok.AdrStrasse = pKunde.AdrStrasse;
                pDok.AdrPlz = pKunde.AdrPlz;
                pDok.AdrOrt = pKunde.AdrOrt;
                pDok.AdrLand = pKunde.AdrLand;
                pDok.AdrPostfach = pKunde.AdrPostfach;
                pDok.LiefStrasse = pKunde.LiefStrasse;
                pDok.LiefPlz = pKunde.LiefPlz;
                pDok.LiefOrt = pKunde.LiefOrt;
                pDok.LiefLand = pKunde.LiefLand;
                pDok.LiefPostfach = pKunde.LiefPostfach;
                pDok.LiefIstAdr = pKunde.LiefIstAdr;
                pDok.Kundenreferenz = pKunde.Kundenreferenz;
                pDok.KundeFeld1 = pKunde.Feld1;
                pDok.KundeFeld2 = pKunde.Feld2;
                pDok.KundeFeld3 = pKunde.Feld3;
                pDok.KundeFeld4 = pKunde.Feld4;
                pDok.KundeFeld5 = pKunde.Feld5;
                pDok.KundeFeld6 = pKunde.Feld6;
                pDok.KundeFeld7 = pKunde.Feld7;
                pDok.KundeFeld8 = pKunde.Feld8;
                pDok.KundeZahl1 = pKunde.Zahl1;
                pDok.KundeZahl2 = pKunde.Zahl2;
                pDok.KundeZahl3 = pKunde.Zahl3;
                pDok.KundeZahl4 = pKunde.Zahl4;
                pDok.KundeZahl5 = pKunde.Zahl5;
                pDok.KundeDatum1 = pKunde.Datum1;
                pDok.KundeDatum2 = pKunde.Datum2;
                pDok.KundeDatum3 = pKunde.Datum3;
                // A customer discount becomes a negative first surcharge. RabattProzent 5 gives
                // ZuAbSchlagBetrag1 = -5 with the configured label; null or 0 leaves both
                // first-surcharge fields as they were.
                if (pKunde?.RabattProzent != null && pKunde?.RabattProzent != 0)
                {
                    pDok.ZuAbSchlagBetrag1 = -pKunde?.RabattProzent;
                    pDok.ZuAbSchlagText1 = AppSettings.KundenRabattText;
                }

                // Only the in-memory document is stamped; saving is left to the caller.
                pDok.LastDateChanged = DateTime.Now;
            }
        }

        /// <summary>
        /// Creates a new position on the target document with the source position's values. It
        /// keeps the source index unless pIdx is given, negates the quantity for a cancellation,
        /// and saves the position through PositionDal with optional stock booking. A null source or
        /// target does nothing.
        /// </summary>
        public static void CopyPosition(Dokument pTargetDokument, DokumentTyp pTargetDokumentTyp, Position pOs,
            bool pNeedStockHandling = true,
            bool pDokumentIsStorno = false, int? pIdx = null)
        {
            const int vStornoMultiplikator = -1;
            if (pOs == null)
            {
                return;
            }

            if (pTargetDokument == null)
            {
                return;
            }

            // PositionDal.Create receives the target document, so the new position is linked to it
            // before any values are copied.
            var vPosNew = PositionDal.Create(pTargetDokument, pIdx ?? pOs.Index);
            vPosNew.Name = pOs.Name;
            vPosNew.Menge = pOs.Menge;
            vPosNew.Netto = pOs.Netto;
            vPosNew.Ustbetrag = pOs.Ustbetrag;
            vPosNew.Ustprozent = pOs.Ustprozent;
            vPosNew.Brutto = pOs.Brutto;
            vPosNew.IstPreisBrutto = pOs.IstPreisBrutto;
            vPosNew.Beschreibung = pOs.Beschreibung;
            vPosNew.Rabatt = pOs.Rabatt;
            vPosNew.Rabattprozent = pOs.Rabattprozent;
            vPosNew.Kategorie = pOs.Kategorie;
            vPosNew.Subkategorie = pOs.Subkategorie;
            vPosNew.ProduktID = pOs.ProduktID;
            vPosNew.PositionIndex = pOs.PositionIndex;
            vPosNew.Einheit = pOs.Einheit;
            vPosNew.Aufmass = pOs.Aufmass;
            // The alternative flag is copied only into offers; other target types keep the default
            // PositionDal.Create set.
            if (pTargetDokument.Typ == (int)DokumentTyp.Angebot)
            {
                vPosNew.IstAlternativ = pOs.IstAlternativ;
            }

            vPosNew.Feld1 = pOs.Feld1;
            vPosNew.Feld2 = pOs.Feld2;
            vPosNew.Feld3 = pOs.Feld3;
            vPosNew.Feld4 = pOs.Feld4;
            vPosNew.Feld5 = pOs.Feld5;
            vPosNew.Feld6 = pOs.Feld6;
            vPosNew.Feld7 = pOs.Feld7;
            vPosNew.Feld8 = pOs.Feld8;
            vPosNew.Zahl1 = pOs.Zahl1;
            vPosNew.Zahl2 = pOs.Zahl2;
            vPosNew.Zahl3 = pOs.Zahl3;
            vPosNew.Zahl4 = pOs.Zahl4;
            vPosNew.Zahl5 = pOs.Zahl5;
            vPosNew.Datum1 = pOs.Datum1;
            vPosNew.Datum2 = pOs.Datum2;
            vPosNew.Datum3 = pOs.Datum3;
            // A cancellation copy negates the quantity whatever the stock setting. For example, 4
            // becomes −4, so booking the copy (with stock handling) reverses the original stock
            // movement.
            if (pDokumentIsStorno)
            {
                vPosNew.Menge = vStornoMultiplikator * vPosNew.Menge;
            }

            // The stock booking uses the target document's own type, taken from pTargetDokument,
            // and runs only when pNeedStockHandling is true.
            PositionDal.Update(vPosNew, pTargetDokument.DokumentTyp, pNeedStockHandling);
            // Adding to the navigation collection makes the position visible on the in-memory
            // document, for example for later Calc calls.
            pTargetDokument.Position.Add(vPosNew);
        }

        /// <summary>
        /// Changes the stock of the position's product by its quantity, on a product entity tracked
        /// by pDal; the caller must save pDal for the change to last. Nothing happens when the
        /// target type has stock off, when the source type already booked stock, or when the
        /// product is missing or not stock-managed.
        /// </summary>
        public static void MakeLager(Position pPosition, DbDal pDal, LagerMode pLagerMode, DokumentTyp pTargetDokumentTyp,
            DokumentTyp pSourceDokumentTyp)
        {
            // The first gate: the target type must have its stock setting on. All four invoice
            // types share LagerRechnung, so turning it off stops stock booking for each of them.
            if (!(pTargetDokumentTyp == DokumentTyp.Angebot && AppSettings.LagerAngebot ||
                  pTargetDokumentTyp == DokumentTyp.Rechnung && AppSettings.LagerRechnung ||
                  pTargetDokumentTyp == DokumentTyp.Rechnung2 && AppSettings.LagerRechnung ||
                  pTargetDokumentTyp == DokumentTyp.Rechnung3 && AppSettings.LagerRechnung ||
                  pTargetDokumentTyp == DokumentTyp.Rechnung4 && AppSettings.LagerRechnung ||
                  pTargetDokumentTyp == DokumentTyp.Auftragsbestätigung && AppSettings.LagerAuftrag ||
                  pTargetDokumentTyp == DokumentTyp.Gutschrift && AppSettings.LagerGutschrift ||
                  pTargetDokumentTyp == DokumentTyp.Lieferschein && AppSettings.LagerLieferschein ||
                  pTargetDokumentTyp == DokumentTyp.Bestellung && AppSettings.LagerBestellung ||
                  pTargetDokumentTyp == DokumentTyp.Wareneingang && AppSettings.LagerWareneingang ||
                  pTargetDokumentTyp == DokumentTyp.OffenerAuftrag && AppSettings.LagerOffenerAuftrag ||
                  pTargetDokumentTyp == DokumentTyp.Registrierkasse && AppSettings.LagerRegistrierkasse))
            {
                return;
            }

            // When a document is converted into another type, stock is booked only if the source
            // type did not already book it. Example: an Auftragsbestätigung turned into a Rechnung
            // with both LagerAuftrag and LagerRechnung on changes no stock. Wareneingang targets
            // skip this check and always book.
            if (pTargetDokumentTyp != pSourceDokumentTyp && pTargetDokumentTyp != DokumentTyp.Wareneingang)
            {
                if (pSourceDokumentTyp == DokumentTyp.Angebot && AppSettings.LagerAngebot ||
                    pSourceDokumentTyp == DokumentTyp.Rechnung && AppSettings.LagerRechnung ||
                    pSourceDokumentTyp == DokumentTyp.Rechnung2 && AppSettings.LagerRechnung ||
                    pSourceDokumentTyp == DokumentTyp.Rechnung3 && AppSettings.LagerRechnung ||
                    pSourceDokumentTyp == DokumentTyp.Rechnung4 && AppSettings.LagerRechnung ||
                    pSourceDokumentTyp == DokumentTyp.Auftragsbestätigung && AppSettings.LagerAuftrag ||
                    pSourceDokumentTyp == DokumentTyp.Gutschrift && AppSettings.LagerGutschrift ||
                    pSourceDokumentTyp == DokumentTyp.Lieferschein && AppSettings.LagerLieferschein ||
                    pSourceDokumentTyp == DokumentTyp.Bestellung && AppSettings.LagerBestellung ||
                    pSourceDokumentTyp == DokumentTyp.Registrierkasse && AppSettings.LagerRegistrierkasse ||
                    pSourceDokumentTyp == DokumentTyp.OffenerAuftrag && AppSettings.LagerOffenerAuftrag)
                {
                    return;
                }
            }

            // Positions without a product, such as free-text lines, never change stock.
            if (pPosition.ProduktID == null)
            {
                return;
            }

            // The cached product is checked first, and the stored product in pDal is checked
            // again, so both must be stock-managed; only the tracked pDal entity is changed.
            var vCachedProduct = AppData.ProduktList[pPosition.ProduktID.Value];
            if (vCachedProduct == null || vCachedProduct.Lager != true)
            {
                return;
            }

            var vProduct = pDal.Produkte.Where(vX => vX.ID == pPosition.ProduktID).FirstOrDefault();
            if (vProduct == null || vProduct.Lager != true)
            {
                return;
            }

            // A null quantity counts as 0. For Wareneingang and Bestellung the sign is flipped, so
            // these types move stock the other way: Subtract with Menge 5 on a Wareneingang raises
            // Bestand by 5.
            var vMenge = pPosition.Menge ?? 0;
            if (pTargetDokumentTyp == DokumentTyp.Wareneingang || pTargetDokumentTyp == DokumentTyp.Bestellung)
            {
                vMenge *= -1;
            }

            var vNewHasLager = vProduct.Lager == true;
            switch (pLagerMode)
            {
                // Example: Bestand 10, invoice position Menge 3, Add gives 13; a null Bestand is
                // treated as 0.
                case LagerMode.Add:
                    if (vNewHasLager)
                    {
                        vProduct.Bestand = (vProduct.Bestand ?? 0) + vMenge;
                        vProduct.LastDateChanged = DateTime.Now;
                    }

                    break;
                // Example: Bestand 10, invoice position Menge 3, Subtract gives 7.
                case LagerMode.Subtract:
                    if (vNewHasLager)
                    {
                        vProduct.Bestand = (vProduct.Bestand ?? 0) - vMenge;
                        vProduct.LastDateChanged = DateTime.Now;
                    }

                    break;
                // Renew books the change of an edited position against the version stored in pDal,
                // matched by position ID. When no stored version exists, as for a position not yet
                // saved, nothing is booked here.
                case LagerMode.Renew:
                    var vOldPos = pDal.Positionen.Cast<Position>().Where(vX => vX.ID == pPosition.ID).FirstOrDefault();
                    if (vOldPos != null)
                    {
                        // The stored quantity gets the same sign rule as the new one, so the
                        // difference below is computed in one direction.
                        var vOldMenge = vOldPos.Menge ?? 0;
                        if (pTargetDokumentTyp == DokumentTyp.Wareneingang || pTargetDokumentTyp == DokumentTyp.Bestellung)
                        {
                            vOldMenge *= -1;
                        }

                        if (vOldPos.ProduktID != vProduct.ID) // die Position verweist nun auf ein anderes Produkt
                        {
                            //vom Lager des neuen Produktes wird die gesamte Menge abgezogen
                            if (vNewHasLager)
                            {
                                // When the position now points to another product, the new product
                                // loses the full new quantity and the old product gets its stored
                                // quantity back. Example: old product 2 units, new product 5
                                // units, invoice type: new Bestand -5, old Bestand +2.
                                vProduct.Bestand = (vProduct.Bestand ?? 0) - vMenge;
                                vProduct.LastDateChanged = DateTime.Now;
                            }

                            // The old product is looked up in pDal by its stored ID; when it is
                            // missing or not stock-managed, only the new product changes.
                            var vOldProdukt =
                                pDal.Produkte.Where(vX => vX.ID == vOldPos.ProduktID).FirstOrDefault();
                            if (vOldProdukt != null)
                            {
                                var vOldProdHasLager = vOldProdukt.Lager == true;
                                if (vOldProdHasLager)
                                {
                                    vOldProdukt.Bestand = (vOldProdukt.Bestand ?? 0) + vOldMenge;
                                    vOldProdukt.LastDateChanged = DateTime.Now;
                                }
                            }
                        }
                        else //bei gleichem Produkt wird nur die Differenz gebucht
                        {
                            if (vNewHasLager)
                            {
                                // For the same product only the difference is booked. Example:
                                // Bestand 10, stored Menge 3, new Menge 5 gives 10 + 3 - 5 = 8.
                                vProduct.Bestand = (vProduct.Bestand ?? 0) + vOldMenge - vMenge;
                                vProduct.LastDateChanged = DateTime.Now;
                            }
                        }
                    }

                    break;
                default:
                    // Any LagerMode other than Add, Subtract or Renew is rejected with an
                    // exception.
                    throw new ArgumentOutOfRangeException(nameof(pLagerMode));
            }
        }

        /// <summary>
        /// Copies customer data, the first two surcharges, the custom fields and the service period
        /// from one document to another. Texts, positions and payments are not copied here.
        /// </summary>
        public static void CopyDokumentFields(Dokument pTargetDokument, Dokument pSourceDokument)
        {
            CopyKundenFields(pTargetDokument, pSourceDokument);
            pTargetDokument.ZuAbSchlagText1 = pSourceDokument.ZuAbSchlagText1;
            pTargetDokument.ZuAbSchlagText2 = pSourceDokument.ZuAbSchlagText2;

            pTargetDokument.ZuAbSchlagBetrag1 = pSourceDokument.ZuAbSchlagBetrag1;
            pTargetDokument.ZuAbSchlagBetrag2 = pSourceDokument.ZuAbSchlagBetrag2;

            pTargetDokument.Feld1 = pSourceDokument.Feld1;
            pTargetDokument.Feld2 = pSourceDokument.Feld2;
            pTargetDokument.Feld3 = pSourceDokument.Feld3;
            pTargetDokument.Feld4 = pSourceDokument.Feld4;
            pTargetDokument.Feld5 = pSourceDokument.Feld5;
            pTargetDokument.Feld6 = pSourceDokument.Feld6;
            pTargetDokument.Feld7 = pSourceDokument.Feld7;
            pTargetDokument.Feld8 = pSourceDokument.Feld8;
            pTargetDokument.Zahl1 = pSourceDokument.Zahl1;
            pTargetDokument.Zahl2 = pSourceDokument.Zahl2;
            pTargetDokument.Zahl3 = pSourceDokument.Zahl3;
            pTargetDokument.Zahl4 = pSourceDokument.Zahl4;
            pTargetDokument.Zahl5 = pSourceDokument.Zahl5;
            pTargetDokument.Datum1 = pSourceDokument.Datum1;
            pTargetDokument.Datum2 = pSourceDokument.Datum2;
            pTargetDokument.Datum3 = pSourceDokument.Datum3;
            pTargetDokument.Leistungsdatum = pSourceDokument.Leistungsdatum;
            pTargetDokument.LeistungsdatumBis = pSourceDokument.LeistungsdatumBis;
        }

        /// <summary>
        /// Copies the customer link, clerk, references, tax data, both addresses and the customer
        /// custom fields; the target's own number, type, texts and status are not touched.
        /// </summary>
        public static void CopyKundenFields(Dokument pTargetDokument, Dokument pSourceDokument)
        {
            pTargetDokument.KundeID = pSourceDokument.KundeID;
            pTargetDokument.Sachbearbeiter = pSourceDokument.Sachbearbeiter;
            pTargetDokument.Referenz = pSourceDokument.Referenz;
            pTargetDokument.Uid = pSourceDokument.Uid;
            pTargetDokument.KeineUSt = pSourceDokument.KeineUSt;
            pTargetDokument.Kundenreferenz = pSourceDokument.Kundenreferenz;
            pTargetDokument.Anrede = pSourceDokument.Anrede;
            pTargetDokument.Titel = pSourceDokument.Titel;
            pTargetDokument.Vorname = pSourceDokument.Vorname;
            pTargetDokument.Nachname = pSourceDokument.Nachname;
            pTargetDokument.Firma = pSourceDokument.Firma;
            pTargetDokument.Abteilung = pSourceDokument.Abteilung;
            pTargetDokument.LiefIstAdr = pSourceDokument.LiefIstAdr;
            pTargetDokument.AdrStrasse = pSourceDokument.AdrStrasse;
            pTargetDokument.AdrPlz = pSourceDokument.AdrPlz;
            pTargetDokument.AdrOrt = pSourceDokument.AdrOrt;
            pTargetDokument.AdrLand = pSourceDokument.AdrLand;
            pTargetDokument.AdrPostfach = pSourceDokument.AdrPostfach;
            pTargetDokument.LiefStrasse = pSourceDokument.LiefStrasse;
            pTargetDokument.LiefPlz = pSourceDokument.LiefPlz;
            pTargetDokument.LiefOrt = pSourceDokument.LiefOrt;
            pTargetDokument.LiefLand = pSourceDokument.LiefLand;
            pTargetDokument.LiefPostfach = pSourceDokument.LiefPostfach;
            pTargetDokument.Steuernummer = pSourceDokument.Steuernummer;
            pTargetDokument.KundeZahl1 = pSourceDokument.KundeZahl1;
            pTargetDokument.KundeZahl2 = pSourceDokument.KundeZahl2;
            pTargetDokument.KundeZahl3 = pSourceDokument.KundeZahl3;
            pTargetDokument.KundeZahl4 = pSourceDokument.KundeZahl4;
            pTargetDokument.KundeZahl5 = pSourceDokument.KundeZahl5;
            pTargetDokument.KundeFeld1 = pSourceDokument.KundeFeld1;
            pTargetDokument.KundeFeld2 = pSourceDokument.KundeFeld2;
            pTargetDokument.KundeFeld3 = pSourceDokument.KundeFeld3;
            pTargetDokument.KundeFeld4 = pSourceDokument.KundeFeld4;
            pTargetDokument.KundeFeld5 = pSourceDokument.KundeFeld5;
            pTargetDokument.KundeFeld6 = pSourceDokument.KundeFeld6;
            pTargetDokument.KundeFeld7 = pSourceDokument.KundeFeld7;
            pTargetDokument.KundeFeld8 = pSourceDokument.KundeFeld8;
            pTargetDokument.KundeDatum1 = pSourceDokument.KundeDatum1;
            pTargetDokument.KundeDatum2 = pSourceDokument.KundeDatum2;
            pTargetDokument.KundeDatum3 = pSourceDokument.KundeDatum3;
        }

        /// <summary>
        /// Copies texts, fields and Positions of the source Dokument into the target Dokument
        /// </summary>
        /// <param name="pSourceDokument">The Source Dokument</param>
        /// <param name="pTargetDokument">The target Dokument</param>
        /// <param name="pTargetDokumentTyp">The target Dokumenttype</param>
        /// <param name="pCopyAll">Copies all Fields when true</param>
        /// <param name="pCopyTexte">Copies all Texts when true</param>
        /// <param name="pCopyBetreff">Copies Betreff</param>
        /// <param name="pCopyZahlungen">Copies Zahlungen</param>
        /// <param name="pCopyRabatte">Copies Rabatte</param>
        /// <param name="pNeedStockHandling">Execute the stock handling of products</param>
        /// <param name="pDokumentIsStorno">Execute Storno functionality (typically needed when pDokumentTyp is pSourceDokumentType)</param>
        public static void CopyDokPlain(Dokument pSourceDokument, Dokument pTargetDokument, DokumentTyp pTargetDokumentTyp, bool pCopyAll,
            bool pCopyTexte,
            bool pCopyBetreff, bool pCopyZahlungen, bool pCopyRabatte = false, bool pStornoZahlungen = false,
            bool pNeedStockHandling = true,
            bool pDokumentIsStorno = false)
        {
            // Cancellation sign, used below on surcharge slots 2 and 4.
            const int vStornoMultiplikator = -1;
            {
                // Each copy step is controlled by its own flag, so callers can copy positions
                // alone or a full document.
                if (pCopyBetreff)
                {
                    pTargetDokument.Betreff = pSourceDokument.Betreff;
                }

                if (pCopyTexte)
                {
                    pTargetDokument.Kopftext = pSourceDokument.Kopftext;
                    pTargetDokument.Haupttext = pSourceDokument.Haupttext;
                    pTargetDokument.Extratext = pSourceDokument.Extratext;
                    pTargetDokument.Schlusstext = pSourceDokument.Schlusstext;
                }

                if (pCopyAll)
                {
                    CopyDokumentFields(pTargetDokument, pSourceDokument);
                    // The type is set after CopyDokumentFields, so a full copy yields a document
                    // of the target type even when source and target types differ.
                    pTargetDokument.Typ = (int)pTargetDokumentTyp;
                }

                Common.WriteToLogfile("11");
                // Positions are copied in Index order and renumbered from 1. Source indexes 2, 5
                // and 9 become 1, 2 and 3 on the target, so gaps from deleted lines disappear.
                var vTargetPosIndex = 1;
                pSourceDokument.PositionList.OrderBy(pX => pX.Index).ToList().ForEach(pOs =>
                {
                    CopyPosition(pTargetDokument, pTargetDokumentTyp, pOs, pNeedStockHandling, pDokumentIsStorno, vTargetPosIndex++);
                });
            }
            Common.WriteToLogfile("22");
            if (pCopyZahlungen)
            {
                // Payments are copied after the positions. CopyZahlungenAndCalc is async void, so
                // it returns at its first await and this method continues before the target's
                // payment totals are recalculated.
                CopyZahlungenAndCalc(pTargetDokument, pSourceDokument);
            }

            Common.WriteToLogfile("33");
            // Copies all four surcharge slots with their texts; CopyDokumentFields above covers
            // only slots 1 and 2.
            if (pCopyRabatte)
            {
                pTargetDokument.ZuAbSchlagBetrag1 = pSourceDokument.ZuAbSchlagBetrag1;
                pTargetDokument.ZuAbSchlagBetrag2 = pSourceDokument.ZuAbSchlagBetrag2;
                pTargetDokument.ZuAbSchlagBetrag3 = pSourceDokument.ZuAbSchlagBetrag3;
                pTargetDokument.ZuAbSchlagBetrag4 = pSourceDokument.ZuAbSchlagBetrag4;
                pTargetDokument.ZuAbSchlagText1 = pSourceDokument.ZuAbSchlagText1;
                pTargetDokument.ZuAbSchlagText2 = pSourceDokument.ZuAbSchlagText2;
                pTargetDokument.ZuAbSchlagText3 = pSourceDokument.ZuAbSchlagText3;
                pTargetDokument.ZuAbSchlagText4 = pSourceDokument.ZuAbSchlagText4;
            }

            // On a cancellation, slots 2 and 4 are negated on the target's current values: 10
            // becomes -10, and null stays null. Slots 1 and 3 keep their sign.
            if (pDokumentIsStorno)
            {
                pTargetDokument.ZuAbSchlagBetrag2 = vStornoMultiplikator * pTargetDokument.ZuAbSchlagBetrag2;
                pTargetDokument.ZuAbSchlagBetrag4 = vStornoMultiplikator * pTargetDokument.ZuAbSchlagBetrag4;
            }
        }

        /// <summary>
        /// Copies every payment of the source document to the target as a new booking and saves
        /// each one. It then refreshes the booking cache and recalculates the target's payment
        /// totals. Being async void, callers cannot await it or catch its exceptions.
        /// </summary>
        public static async void CopyZahlungenAndCalc(Dokument pTargetDok, Dokument pSourceDok)
        {
            foreach (var vBuc in pSourceDok.GetZahlungen())
            {
                var vNewBuc = vBuc.CopyValuesInNewBuchung();
                // Numbers continue from the target's current booking count: a target with 2
                // bookings gets its copies numbered 3, 4 and so on.
                vNewBuc.Nummer = pTargetDok.Buchungen.Count + 1;
                vNewBuc.Dokument_ID = pTargetDok.ID;
                // Each copied booking points to the target by ID and carries the target's name as
                // voucher text, so it is no longer linked to the source document.
                vNewBuc.Beleg = pTargetDok.Name;
                pTargetDok.Buchungen.Add(vNewBuc);
                BuchungDal.Update(vNewBuc);
            }

            // CalcZahlungen runs only after the cache reload, so it sees the bookings saved above.
            await AppData.RefreshAsync(AppData.CacheToRefresh.Buchung);
            pTargetDok.CalcZahlungen();
        }

        /// <summary>
        /// Turns one Amazon marketplace order into a saved invoice. It reuses or creates the
        /// customer and products, adds one position per order item plus a shipping line, books the
        /// fees and saves the invoice. pNewKundes and pNewProdukts carry customers and products
        /// created earlier in the same import run, so repeated buyers and items are not duplicated.
        /// </summary>
        public static async Task ImportRechnungFromAmazonMarketplaceAPI(OrderAndTransaction pOrderAndTransaction, List<OrderItem> pOrderItems,
            Dictionary<string, Kunde> pNewKundes, Dictionary<string, Produkt> pNewProdukts, bool pZahlung)
        {
            // Create saves the invoice at once and consumes an invoice number; the values set
            // afterwards reach the database only through the Update at the end.
            var vRechnung = Create(DokumentTyp.Rechnung);
            // Paid orders start as Bezahlt, all others as Offen.
            vRechnung.Status = pZahlung ? (int)DokumentStatus.Bezahlt : (int)DokumentStatus.Offen;
            //Grundlegende Daten ergänzen
            vRechnung.Datum = DateTime.Now;
            vRechnung.Leistungsdatum = pOrderAndTransaction.Order.PurchaseDate;
            vRechnung.Feld8 = pOrderAndTransaction.Order.AmazonOrderId;
            vRechnung.Feld7 = pOrderAndTransaction.Order.BuyerEmail;
            vRechnung.Brutto = pOrderAndTransaction.Order.OrderTotal?.Amount?.ToDecimalInvariantCulture();
            vRechnung.AmazonXML = Common.Serialize(pOrderAndTransaction);

            // Each text block is replaced only when a text of the matching TextTyp for Rechnung
            // has the name configured for Amazon; otherwise the default text from Create stays.
            var vKopftext = AppData.DokTextList
                .Where(vX => vX.DokumentTyp == (int)DokumentTyp.Rechnung && vX.TextTyp == 1 &&
                             vX.Name == AppSettings.AmazonKopftextValue).FirstOrDefault()?.Text;
            if (vKopftext != null)
            {
                vRechnung.Kopftext = vKopftext;
            }

            var vSchlusstext = AppData.DokTextList
                .Where(vX => vX.DokumentTyp == (int)DokumentTyp.Rechnung && vX.TextTyp == 4 &&
                             vX.Name == AppSettings.AmazonSchlusstextValue).FirstOrDefault()?.Text;
            if (vSchlusstext != null)
            {
                vRechnung.Schlusstext = vSchlusstext;
            }

            var vExtratext = AppData.DokTextList
                .Where(vX => vX.DokumentTyp == (int)DokumentTyp.Rechnung && vX.TextTyp == 3 &&
                             vX.Name == AppSettings.AmazonExtratextValue).FirstOrDefault()?.Text;
            if (vExtratext != null)
            {
                vRechnung.Extratext = vExtratext;
            }

            var vHaupttext = AppData.DokTextList
                .Where(vX => vX.DokumentTyp == (int)DokumentTyp.Rechnung && vX.TextTyp == 2 &&
                             vX.Name == AppSettings.AmazonHaupttextValue).FirstOrDefault()?.Text;
            if (vHaupttext != null)
            {
                vRechnung.Haupttext = vHaupttext;
            }

            var vName = pOrderAndTransaction.Order.BuyerName.ToNullString();
            string vorName = null;
            string vNachname = null;
            if (!string.IsNullOrWhiteSpace(vName))
            {
                // The buyer name is split at its first space: "X Y Z" gives Vorname "X" and
                // Nachname "Y Z", and a name without a space becomes the first name alone.
                var vIndex = vName.IndexOf(" ", StringComparison.Ordinal);
                if (vIndex == -1) //Wenn nur ein Vorname existiert
                {
                    vorName = vName;
                }
                else
                {
                    vorName = vName.Substring(0, vIndex);
                    vNachname = vName.Substring(vIndex + 1);
                }
            }

            Kunde vKunde = null;
            // Customers created earlier in this run are keyed by buyer name, or by buyer email
            // when the name is blank, matching the key used when they are added below.
            if (!string.IsNullOrWhiteSpace(vName))
            {
                pNewKundes.TryGetValue(vName, out vKunde); // Kunde verwendet, der bereits in dieser Iteration neu erzeugt wurde
            }
            else
            {
                pNewKundes.TryGetValue(pOrderAndTransaction.Order.BuyerEmail,
                    out vKunde); // Kunde verwendet, der bereits in dieser Iteration neu erzeugt wurde
            }

            if (vKunde == null)
            {
                // Next, an existing customer with the same first and last name is reused; both
                // null also counts as a match.
                var vNA = AppData.KundeList.FirstOrDefault(x =>
                    x.Nachname == vNachname && x.Vorname == vorName); // Einen Kunden mit diesem Namen gibt es schon
                if (vNA != null)
                {
                    vKunde = vNA; // Verwende existierenden Kunden
                }
                else
                {
                    vKunde = KundeDal.CreateDefault();
                    vKunde.Nachname = vNachname;
                    vKunde.Vorname = vorName;
                    vKunde.Gruppe = "Amazon API";
                    // A salutation is taken over only when all existing customers with this first
                    // name share one salutation; with none or several, it stays unset.
                    var vAnredeList = AppData.KundeList.Where(pX => pX.Vorname == vorName).Select(pX => pX.Anrede).Distinct().ToList();
                    if (vAnredeList.Count == 1)
                    {
                        vKunde.Anrede = vAnredeList[0];
                    }

                    vKunde.AdrStrasse = pOrderAndTransaction.Order.ShippingAddress?.AddressLine1.ToNullString();
                    // When a second address line exists, the first line is stored as the company
                    // and the second as the street; a third line is appended to the street after a
                    // line break.
                    if (!string.IsNullOrWhiteSpace(pOrderAndTransaction.Order.ShippingAddress?.AddressLine2.ToNullString()))
                    {
                        vKunde.Firma = pOrderAndTransaction.Order.ShippingAddress?.AddressLine1;
                        vKunde.AdrStrasse = pOrderAndTransaction.Order.ShippingAddress?.AddressLine2.ToNullString();
                    }

                    if (!string.IsNullOrWhiteSpace(pOrderAndTransaction.Order.ShippingAddress?.AddressLine3.ToNullString()))
                    {
                        vKunde.AdrStrasse = vKunde.AdrStrasse + Environment.NewLine +
                                            pOrderAndTransaction.Order.ShippingAddress?.AddressLine3.ToNullString();
                    }

                    vKunde.AdrOrt = pOrderAndTransaction.Order.ShippingAddress?.City.ToNullString();
                    vKunde.AdrPlz = pOrderAndTransaction.Order.ShippingAddress?.PostalCode.ToNullString();
                    var vCountryCode = pOrderAndTransaction.Order.ShippingAddress?.CountryCode.ToNullString();
                    vKunde.AdrLand = vCountryCode == null ? null : Common.GetLandNameFromAmazonString(vCountryCode);
                    // A recipient name that differs from the buyer name is kept in AdrPostfach, so
                    // it is not lost.
                    if (vName != pOrderAndTransaction.Order.ShippingAddress?.Name)
                    {
                        vKunde.AdrPostfach = pOrderAndTransaction.Order.ShippingAddress?.Name;
                    }

                    KundeDal.Update(vKunde);
                    // Remembered under the same key used for the lookup above, so the next order
                    // from this buyer in the run finds this customer.
                    pNewKundes.Add(!string.IsNullOrWhiteSpace(vName) ? vName : pOrderAndTransaction.Order.BuyerEmail,
                        vKunde); // Kunde wurde neu erzeugt, merke ihn damit er wiederverwendet wird
                }
            }

            InsertKundeValuesToDokument(vKunde, vRechnung);

            if (pOrderItems != null)
            {
                // Positions are numbered from 1 in order-item order; the shipping line then takes
                // the next number, Count + 1.
                for (var i = 1; i <= pOrderItems.Count; i++)
                {
                    var itemLoopValue = i;
                    var vOrderItem = pOrderItems[itemLoopValue - 1];

                    var vPosition = PositionDal.CreateDefault(vRechnung, itemLoopValue);
                    vPosition.Name = vOrderItem.Title.ToNullString();
                    vPosition.Brutto = vOrderItem.ItemPrice.Amount.ToDecimalInvariantCulture();
                    // Item prices are taken as gross at a fixed rate of 0.19, and RenewPreise
                    // derives the other price fields from these values.
                    vPosition.Ustprozent = 0.19M;
                    vPosition.IstPreisBrutto = true;
                    vPosition.Menge = vOrderItem.QuantityOrdered;
                    vPosition.RenewPreise();
                    vPosition.DokumentID = vRechnung.ID;
                    // Products are matched by ASIN: first those created in this run, then existing
                    // ones, and only then a new product with the position's name and net price.
                    pNewProdukts.TryGetValue(vOrderItem.ASIN, out var vProdukt); // Produkt verwendet, dass bereits erzeugt wurde
                    if (vProdukt == null)
                    {
                        var vP = AppData.ProduktList.FirstOrDefault(x =>
                            x.ASIN == vOrderItem.ASIN); // Produkt mit diesem ASIN existiert schon
                        if (vP != null)
                        {
                            vProdukt = vP; // Dann verwende das existierende Produkt
                        }
                        else
                        {
                            // Ansonsten erstelle ein Produkt
                            vProdukt = ProduktDal.Create();
                            vProdukt.Name = vPosition.Name;
                            vProdukt.Nettopreis = vPosition.Netto;
                            vProdukt.ASIN = vOrderItem.ASIN;
                            ProduktDal.Update(vProdukt);
                            // The product cache is refreshed at once, so a later position or order
                            // in the same run finds the new product through AppData.ProduktList.
                            await AppData.RefreshAsync(AppData.CacheToRefresh.Produkt);

                            pNewProdukts.Add(vOrderItem.ASIN,
                                vProdukt); // Merke dir das neue Produkt, weil es könnte eine weitere Position prüfen
                        }
                    }

                    vPosition.ProduktID = vProdukt.ID;
                    // Positions are saved with stock handling on and the Rechnung type, so
                    // stock-managed products are booked by the invoice settings.
                    PositionDal.Update(vPosition, DokumentTyp.Rechnung, true);
                }

                // Only the first item's shipping price is used, as one gross position named
                // "Shipping" with the default tax rate.
                if (pOrderItems.Any())
                {
                    var vItem = pOrderItems[0];
                    if (vItem.ShippingPrice != null)
                    {
                        var vPositionVK = PositionDal.CreateDefault(vRechnung, pOrderItems.Count + 1);
                        vPositionVK.Name = "Shipping";
                        //Der Einfachheit halber wird hier der 1. ShippingPrice verwendet. Wenn es potentiell mehrere gibt wäre das eine Schleife davor drumherum nötig, die hier mehrfach Positionen anlegt.
                        vPositionVK.Brutto = vItem.ShippingPrice.Amount.ToDecimalInvariantCulture();
                        vPositionVK.IstPreisBrutto = true;
                        vPositionVK.RenewPreise();
                        vPositionVK.DokumentID = vRechnung.ID;
                        PositionDal.Update(vPositionVK, DokumentTyp.Rechnung, true);
                    }
                }
            }

            // The coalescing chain takes the first non-null fee field, not their sum. With a
            // commission of 2.50 and a closing fee of 1.00, only 2.50 is booked.
            var vGebuehren = pOrderAndTransaction.Fee?.CommissionAmount ??
                             pOrderAndTransaction.Fee?.FBAPerUnitFulfillmentFeeAmount ??
                             pOrderAndTransaction.Fee?.FixedClosingFeeAmount ??
                             pOrderAndTransaction.Fee?.GiftwrapChargebackAmount ??
                             pOrderAndTransaction.Fee?.VariableClosingFeeAmount ?? pOrderAndTransaction.Fee?.ShippingChargebackAmount;
            // A null or zero fee creates no booking; otherwise one fee booking with number 1 is
            // added.
            if ((vGebuehren ?? 0) != 0)
            {
                GenerateBuchung(vRechnung, vGebuehren, "Amazon Fees", 1);
            }

            // Saves the status, dates, texts and customer data set after Create.
            Update(vRechnung);
        }

        /// <summary>
        /// Creates and saves a fee booking for the invoice with no tax, using the invoice date and
        /// the configured fee account, and with the invoice name as contra account. Returns null
        /// without saving when the fee is null or zero.
        /// </summary>
        static Buchung GenerateBuchung(Dokument pRechnung, decimal? pFee, string pFeeText, int pBuchungNummer)
        {
            if ((pFee ?? 0) == 0)
            {
                return null;
            }

            var vBuchung = BuchungDal.CreateDefault(BuchungTyp.Gebühr);
            vBuchung.Nummer = pBuchungNummer;
            vBuchung.Datum = pRechnung.Datum;
            vBuchung.Konto = AppSettings.KontenplanGebühr;
            vBuchung.GKonto = pRechnung.Name;
            vBuchung.Text = pFeeText;
            vBuchung.Netto = pFee;
            vBuchung.Ust = 0;
            vBuchung.Dokument_ID = pRechnung?.ID;
            BuchungDal.Update(vBuchung);
            return vBuchung;
        }

        /// <summary>
        /// Imports invoices from table rows, one invoice with one position per row. Each invoice is
        /// created through Create on the shared context, then overwritten from the row. All changes
        /// are committed by one SaveChanges at the end.
        /// </summary>
        public static void ImportDataFormDataTable(DataTable pData)
        {
            // Divisor that turns a percentage from the table into the fraction the positions
            // store.
            const int vUst = 100;
            using (var vCtx = new DbDal())
            {
                foreach (DataRow vDatarow in pData.Rows)
                {
                    // Create saves each invoice immediately and consumes a counter value, although
                    // the number is then replaced from the row.
                    var vRechnung = Create(DokumentTyp.Rechnung, vCtx);
                    vCtx.Dokumente.Attach(vRechnung);
                    // Column mapping: 0 number, 1 date, 2 Feld1, 3 salutation, 4 last name, 5
                    // street, 6 city, 7 postal code, 8 Feld2, then 9 position name, 10 tax percent
                    // and 13 net price. Columns 11 and 12 are not read.
                    vRechnung.Nummer = Common.GetInteger(vDatarow[0]);
                    vRechnung.Status = 4;
                    vRechnung.Datum = vDatarow[1].ToDateTime();
                    vRechnung.Feld1 = vDatarow[2].ToNullString();
                    vRechnung.Anrede = vDatarow[3].ToNullString();
                    vRechnung.Nachname = vDatarow[4].ToNullString();
                    vRechnung.AdrStrasse = vDatarow[5].ToNullString();
                    vRechnung.AdrOrt = vDatarow[6].ToNullString();
                    vRechnung.AdrPlz = vDatarow[7].ToNullString();
                    vRechnung.Feld2 = vDatarow[8].ToNullString();

                    var vPos = PositionDal.Create(vRechnung, 1);
                    // Create has inserted the position: tracked as that row, its values are saved
                    // as an update.
                    vCtx.Positionen.Attach(vPos);
                    vPos.Name = vDatarow[9].ToNullString();
                    // Example: 19 in column 10 becomes 0.19.
                    vPos.Ustprozent = vDatarow[10].ToDecimal() / vUst;
                    vPos.Netto = vDatarow[13].ToDecimal();
                    vPos.IstPreisBrutto = false;
                    // The position is priced as net, so RenewPreise derives tax and gross from
                    // Netto and the rate.
                    vPos.RenewPreise();
                    vRechnung.Position.Add(vPos);
                    // Calc runs after the position is added, so the invoice totals include it
                    // before the final save.
                    vRechnung.Calc();
                }

                // If this SaveChanges fails, the row values are lost, while the invoices that
                // Create already saved stay in the database with their default values.
                vCtx.SaveChanges();
            }
        }

        #region Generic Helper

        /// <summary>
        /// Fallback for SetTextsAndZahlungsziel: when no type-specific standard text was found,
        /// returns the standard text of type Alle. The third argument is compared with TextTyp. A
        /// text that was found is returned unchanged.
        /// </summary>
        static DokText GetAlleDokumentText(DokText pText, List<DokText> pTextListe, int pDokumentTyp)
        {
            // wenn kein Dokumenttext gefunden wurde wird der Text aus den Alle-Texten verwendet
            if (pText == null)
            {
                pText = pTextListe.Find(pX => pX.Standard == true && pX.DokumentTyp == (int)DokumentTyp.Alle && pX.TextTyp == pDokumentTyp);
            }

            return pText;
        }

        #endregion

        /// <summary>
        /// Sets the reminder status of the document, records the change in its history and saves it
        /// through Update. Errors go to Common.HandleException.
        /// </summary>
        internal static void SetMahnstatus(Dokument pDok, MahnStatus pMahnStatus)
        {
            try
            {
                if (pDok == null)
                {
                    return;
                }

                // A missing old reminder status is written as "(leer)" in the history line instead
                // of an empty value.
                var vAltStatus = !pDok.Mahnstatus.HasValue ? "(leer)" : Enum.GetName(typeof(MahnStatus), pDok.Mahnstatus);
                var vNeuStatus = Enum.GetName(typeof(MahnStatus), pMahnStatus);
                pDok.Historie += string.Format(Constants.DefCul, "\n{0:G} - Mahnstatus: von {1} auf {2}", DateTime.Now, vAltStatus,
                    vNeuStatus);
                pDok.Mahnstatus = (int)pMahnStatus;
                pDok.LastDateChanged = DateTime.Now;
                // Update uses its own context and commits at once; unlike SetStatus, the passed
                // instance itself is the one changed.
                Update(pDok);
            }
            catch (Exception pE)
            {
                Common.HandleException(pE);
            }
        }

        /// <summary>
        /// Gives an existing document the next number of its type and advances the counter in
        /// memory only. Create later persists the counter through AppSettings.Save. The invoice
        /// variants also get their currency, and letters get a new subject.
        /// </summary>
        public static void GenerateDokNummerWithoutSave(Dokument pDok)
        {
            if (pDok != null)
            {
                // The reminder types and Registrierkasse have no case here, so documents of those
                // types keep their current number and no counter moves.
                switch (pDok.DokumentTyp)
                {
                    case DokumentTyp.Angebot:
                        pDok.Nummer = AppSettings.Angebotnummer;
                        AppSettings.Angebotnummer++;
                        break;
                    case DokumentTyp.Rechnung:
                    case DokumentTyp.Alle:
                        pDok.Nummer = AppSettings.Rechnungnummer;
                        AppSettings.Rechnungnummer++;
                        break;
                    case DokumentTyp.Rechnung2:
                        pDok.Nummer = AppSettings.Rechnung2nummer;
                        pDok.Waehrung = AppSettings.Waehrung2;
                        AppSettings.Rechnung2nummer++;
                        break;
                    case DokumentTyp.Rechnung3:
                        pDok.Nummer = AppSettings.Rechnung3nummer;
                        pDok.Waehrung = AppSettings.Waehrung3;
                        AppSettings.Rechnung3nummer++;
                        break;
                    case DokumentTyp.Rechnung4:
                        pDok.Nummer = AppSettings.Rechnung4nummer;
                        pDok.Waehrung = AppSettings.Waehrung4;
                        AppSettings.Rechnung4nummer++;
                        break;
                    case DokumentTyp.Auftragsbestätigung:
                        pDok.Nummer = AppSettings.Auftragnummer;
                        AppSettings.Auftragnummer++;
                        break;
                    case DokumentTyp.Lieferschein:
                        pDok.Nummer = AppSettings.Lieferscheinnummer;
                        AppSettings.Lieferscheinnummer++;
                        break;
                    case DokumentTyp.Gutschrift:
                        pDok.Nummer = AppSettings.Gutschriftnummer;
                        AppSettings.Gutschriftnummer++;
                        break;
                    case DokumentTyp.Bestellung:
                        pDok.Nummer = AppSettings.BestellungNummer;
                        AppSettings.BestellungNummer++;
                        break;
                    case DokumentTyp.Wareneingang:
                        pDok.Nummer = AppSettings.WareneingangNummer;
                        AppSettings.WareneingangNummer++;
                        break;
                    case DokumentTyp.OffenerAuftrag:
                        pDok.Nummer = AppSettings.OffenerAuftragNummer;
                        AppSettings.OffenerAuftragNummer++;
                        break;
                    case DokumentTyp.Brief:
                        pDok.Nummer = AppSettings.BriefNummer;
                        // MakeBetreff reads Nummer, so the subject is built after the new number
                        // is set; the other types keep their existing subject.
                        pDok.Betreff = MakeBetreff(pDok, AppSettings.BetreffBrief);
                        AppSettings.BriefNummer++;
                        break;
                }
            }
        }
    }
}
