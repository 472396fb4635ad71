/*
 * Reads, creates, updates, soft-deletes, restores, physically deletes and imports booking rows,
 * usually through a DbDal context opened and disposed inside each method. Read and Update can
 * instead work on a context the caller passes, and then leave its disposal to the caller. Booking
 * numbers come from the shared counter AppSettings.Ausgabennummer. Creating a booking consumes the
 * next number, while physical deletion and restore recompute the counter from the stored expense
 * bookings. Soft deletion sets Status to 200, which the report query filters out, and the Async
 * variants run the synchronous methods on the thread pool.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Threading.Tasks;
using SelroLor.AppDataSettings;
using SelroLor.Konfig;

namespace SelroLor.DAL
{
    /// <summary>
    ///     Class-File für Buchung-Datenbank-Zugriffe
    ///     der Buchung-Liste
    /// </summary>
    public static class BuchungDal
    {
        /// <summary>
        ///     Abrufen
        /// </summary>
        /// <param name="pLastDateRefreshed">Aktuallisiert nach Datum</param>
        /// <param name="pCtx"></param>
        /// <returns></returns>
        public static List<Buchung> Read(DateTime? pLastDateRefreshed, DbDal pCtx = null)
        {
            Common.Dbg("BuchungDal Read 1");
            List<Buchung> returnList = null;
            DbDal dbCtx = null;
            try
            {
                // A context passed in is used as is and left open; otherwise one is created here
                // and disposed in finally, the same ownership rule Update(Buchung, DbDal) follows.
                dbCtx = pCtx ?? new DbDal("DbDal");

                var kundeDbSet = dbCtx.Buchungen;
                IQueryable<Buchung> kdSelect = kundeDbSet;
                // Without a date every booking is returned; with one, only bookings whose
                // LastDateChanged is at or after that date.
                if (pLastDateRefreshed.HasValue)
                {
                    kdSelect = kdSelect.Where(pX => pX.LastDateChanged >= pLastDateRefreshed);
                }

                returnList = kdSelect.ToList();
            }
            catch (Exception ex)
            {
                // A failure is only logged, so the method then returns null rather than an empty
                // list, and callers must check for null.
                Common.LogException(ex);
            }
            finally
            {
                if (pCtx == null)
                {
                    dbCtx?.Dispose();
                }
            }

            Common.Dbg("BuchungDal Read 2");

            return returnList;
        }

        /// <summary>
        ///     Abrufen Async
        /// </summary>
        /// <param name="pLastDateRefreshed">Aktuallisiert nach Datum</param>
        /// <param name="pCtx">KontextDbContext</param>
        /// <returns></returns>
        public static async Task<List<Buchung>> ReadAsync(DateTime? pLastDateRefreshed, DbDal pCtx = null)
        {
            // Runs Read on a thread pool thread, so a context passed in is then used from that
            // thread.
            return await Task.Run(() => Read(pLastDateRefreshed, pCtx));
        }

        /// <summary>
        ///     Rückgabe Bericht
        /// </summary>
        /// <param name="pDatumVon"></param>
        /// <param name="pDatumBis"></param>
        /// <returns></returns>
        public static List<Buchung> ReadAusgabenAll(DateTime? pDatumVon, DateTime? pDatumBis)
        {
            using (var vDbDal = new DbDal("DbDal"))
            {
                // The database filter uses the end day plus one as an inclusive bound, so bookings
                // with a time of day on the end day are kept; the in-memory pass then compares
                // calendar days only. Example: end day D at midnight gives the bound D+1 at
                // midnight, which also admits a booking at exactly D+1 midnight, and the second
                // Where drops it because its date is after D.
                DateTime? vBisDatum = null;
                if (pDatumBis != null)
                {
                    vBisDatum = pDatumBis.Value.AddDays(1);
                }

                // Soft-deleted bookings (Status 200, set by Delete) are excluded, while bookings
                // without Datum pass both date filters whatever the range.
                var vResult = vDbDal.Buchungen
                    .Where(vBuchung => vBuchung.Status != 200 &&
                                       (pDatumVon == null || vBuchung.Datum == null || pDatumVon <= vBuchung.Datum) &&
                                       (vBisDatum == null || vBuchung.Datum == null || vBisDatum >= vBuchung.Datum))
                    .ToList()
                    .Where(pX =>
                        (pDatumVon == null || pX.Datum == null || pDatumVon.Value.Date <= pX.Datum.Value.Date) &&
                        (pDatumBis == null || pX.Datum == null || pDatumBis.Value.Date >= pX.Datum.Value.Date)
                    )
                    .ToList();
                return vResult;
            }
        }

        /// <summary>
        ///     Neue Buchung erzeugen
        /// </summary>
        /// <param name="pTyp">Ausgabe/Einnahme</param>
        /// <returns>Datenbank</returns>
        public static Buchung Create(BuchungTyp pTyp)
        {
            using (var vDbDal = new DbDal("DbDal"))
            {
                // CreateDefault consumes the next number from AppSettings.Ausgabennummer, and the
                // advanced counter is handed to AppSettings.Save with this context before
                // SaveChanges.
                var vBuchung = CreateDefault(pTyp);

                // Only the two expense types get the standard VAT rate; every other type, Auslagen
                // included, starts with 0.
                if (pTyp == BuchungTyp.Ausgabe ||
                    pTyp == BuchungTyp.AusgabeNeu)
                {
                    vBuchung.Ust = AppSettings.StandardUst;
                }
                else
                {
                    vBuchung.Ust = 0;
                }

                vDbDal.Buchungen.Add(vBuchung);
                AppSettings.Save(vDbDal);
                vDbDal.SaveChanges();
                return vBuchung;
            }
        }

        /// <summary>
        ///     Neue Buchung in DB legen
        /// </summary>
        /// <param name="pBuchung"></param>
        /// <returns>Buchung</returns>
        public static Buchung Create(Buchung pBuchung, bool pNeedStatus = true)
        {
            using (var vDbDal = new DbDal("DbDal"))
            {
                // The ID is always replaced by a fresh Guid, so AddOrUpdate finds no row with that
                // key and inserts a new one, even for a booking that was already stored.
                pBuchung.ID = Guid.NewGuid();
                // With pNeedStatus false the caller's Status is kept.
                if (pNeedStatus)
                {
                    pBuchung.Status = 1;
                }

                // The counter advances only when the booking has no number yet, because ?? does
                // not evaluate its right side otherwise.
                pBuchung.Nummer = pBuchung.Nummer ?? (AppSettings.Ausgabennummer++);
                pBuchung.LastDateChanged = DateTime.Now;

                vDbDal.Buchungen.AddOrUpdate(pBuchung);
                AppSettings.Save(vDbDal);

                vDbDal.SaveChanges();
            }

            return pBuchung;
        }

        /// <summary>
        ///     Standartbuchung erzeugen
        /// </summary>
        /// <param name="pTyp">Ausgabe/Einnahme</param>
        /// <returns>Standardbuchung</returns>
        public static Buchung CreateDefault(BuchungTyp pTyp)
        {
            // Builds an unsaved booking but still advances AppSettings.Ausgabennummer in memory,
            // so each call consumes a number even if the booking is never stored; Datum gets the
            // current time of day as well.
            return new Buchung
            {
                ID = Guid.NewGuid(),
                Nummer = AppSettings.Ausgabennummer++,
                LastDateChanged = DateTime.Now,
                Typ = (int) pTyp,
                Datum = DateTime.Now
            };
        }

        /// <summary>
        ///     Update.
        /// </summary>
        /// <param name="pBuchung">Buchung</param>
        /// <param name="pCtx"></param>
        public static void Update(Buchung pBuchung, DbDal pCtx = null)
        {
            Common.Dbg("BuchungDal Update 1");

            DbDal dbCtx = null;
            try
            {
                // Errors are logged and swallowed, so the caller cannot tell a failed update. With
                // a shared context, each call saves every pending change of that context, not only
                // this booking.
                dbCtx = pCtx ?? new DbDal("DbDal");

                pBuchung.LastDateChanged = DateTime.Now;
                dbCtx.Buchungen.AddOrUpdate(pBuchung);
                dbCtx.SaveChanges();
            }
            catch (Exception ex)
            {
                Common.LogException(ex);
            }
            finally
            {
                if (pCtx == null)
                {
                    dbCtx?.Dispose();
                }
            }

            Common.Dbg("BuchungDal Update 2");
        }

        /// <summary>
        ///     Update.
        /// </summary>
        /// <param name="pBuchung">Buchung</param>
        public static void Update(Buchung pBuchung)
        {
            // A call with one argument binds to this overload rather than the one with the
            // optional context, because C# prefers the candidate that needs no default argument.
            // Here failures go to HandleException instead of only being logged.
            Common.Dbg("BuchungDal Update 1");

            try
            {
                using (var vDbDal = new DbDal("DbDal"))
                {
                    pBuchung.LastDateChanged = DateTime.Now;
                    vDbDal.Buchungen.AddOrUpdate(pBuchung);
                    vDbDal.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
            }


            Common.Dbg("BuchungDal Update 2");
        }

        /// <summary>
        ///     Update.
        /// </summary>
        /// <param name="pBuchung">Buchung</param>
        public static async Task UpdateAsync(Buchung pBuchung)
        {
            // Runs the single-argument Update on the thread pool.
            await Task.Run(() => Update(pBuchung));
        }

        /// <summary>
        ///     Buchungen endgültig aus der Datenbank löschen
        /// </summary>
        /// <param name="pBuchungen">Liste</param>
        public static void DeletePhysically(IEnumerable<Buchung> pBuchungen)
        {
           using (var vDal = new DbDal("DbDal"))
           {
                // The input is materialized once because it is enumerated twice: for the database
                // removal and for the in-memory list.
                var vList = pBuchungen.ToList();
                // Include loads the document in the same query because DbDal disables lazy
                // loading; without it Dokument would stay null and the document would not be
                // recalculated.
                foreach (var vItem in vList)
                {
                    //  Buchung aus DB holen
                    var vBuchung = vDal.Buchungen.Include(pX => pX.Dokument)
                        .FirstOrDefault(pX => pX.ID == vItem.ID);

                    if (vBuchung != null)
                    {
                        //  Ist Buchung einem Dokument zugeordnet
                        var vDokument = vBuchung.Dokument;

                        vDal.Buchungen.Remove(vBuchung);

                        // The document is recalculated and reset to Offen after its booking is
                        // removed, and the single SaveChanges below stores the removals and the
                        // document changes together.
                        if (vDokument != null)
                        {
                            vDokument.CalcZahlungen();
                            vDokument.SetStatus(DokumentStatus.Offen );
                        }
                    }
                }

                //  Aktuallisieren
                vDal.SaveChanges();

                //  schnell aus BuchungList entfernen.
                foreach (var vCurItem in vList)
                {
                    // Removes the caller's objects from AppData.BuchungList, not the entities
                    // loaded in this context.
                    AppData.BuchungList.Remove(vCurItem);
                }
                // The counter is recomputed after the rows are gone, so deleting the
                // highest-numbered expense lets its number be handed out again.
                SetAndSaveAusgabenNummber(vDal);
            }
        }

        /// <summary>
        /// Recomputes AppSettings.Ausgabennummer from the stored Ausgabe, AusgabeNeu and Auslagen
        /// bookings and saves it. If there are no such bookings, or none has a number, Max yields
        /// null and the counter restarts at 1.
        /// </summary>
        private static void SetAndSaveAusgabenNummber(DbDal pDal)
        {
            // The next number is derived from the highest number of all expense-type bookings,
            // including soft-deleted ones; the ordering has no effect on the maximum.
            var vAusgabentNummern = pDal.Buchungen
                .Where(vX => (vX.Typ == (int) BuchungTyp.Ausgabe ||
                                 vX.Typ == (int) BuchungTyp.AusgabeNeu ||
                                 vX.Typ == (int) BuchungTyp.Auslagen))
                .Select(pX => new
                {
                    pX.Datum,
                    pX.Nummer
                })
                .ToList()
                .OrderByDescending(pX => pX.Datum)
                .Max(pX => pX.Nummer) ?? 0
                ;
            
                // With a highest existing number of 5, the next number becomes 6, even if
                // existing numbers have gaps.
                AppSettings.Ausgabennummer = vAusgabentNummern + 1;
                AppSettings.Save();
        } 

        /// <summary>
        ///     Buchungen endgültig aus der Datenbank löschen
        /// </summary>
        /// <param name="pBuchung">Liste</param>
        public static async Task DeletePhysicallyAsync(IEnumerable<Buchung> pBuchung)
        {
            await Task.Run(() => DeletePhysically(pBuchung));
        }

        /// <summary>
        ///     Buchungen als gelöscht markieren
        /// </summary>
        /// <param name="pBuchungen">Liste</param>
        public static void Delete(IEnumerable<Buchung> pBuchungen)
        {
            // A null list is ignored; otherwise each booking is looked up again by ID, and IDs
            // missing from the database are skipped.
            if (pBuchungen == null) return;

            using (var vDal = new DbDal("DbDal"))
            {
                foreach (var vItem in pBuchungen)
                {
                    //  Buchung aus DB holen
                    var vBuchung = vDal.Buchungen.Include(pX => pX.Dokument)
                        .FirstOrDefault(pX => pX.ID == vItem.ID);

                    if (vBuchung != null)
                    {
                        //  Ist Buchung einem Dokument zugeordnet
                        var vDokument = vBuchung.Dokument;

                        // 200 marks the booking as deleted: ReadAusgabenAll filters it out and
                        // RestoreAsync sets it back to 1. The new LastDateChanged makes Read with
                        // a refresh date return the change.
                        vBuchung.Status = 200;
                        vBuchung.LastDateChanged = DateTime.Now;

                        // The document loaded by Include is recalculated, reopened and stamped,
                        // and it is saved with the bookings in one SaveChanges.
                        if (vDokument != null)
                        {
                            vDokument.CalcZahlungen();
                            vDokument.SetStatus(DokumentStatus.Offen );
                            vDokument.LastDateChanged = DateTime.Now;
                        }
                    }
                }

                //  Aktuallisieren
                vDal.SaveChanges();
            }
        }

        /// <summary>
        ///     Buchungen als gelöscht markieren
        /// </summary>
        /// <param name="pBuchung">Liste</param>
        public static async Task DeleteAsync(IEnumerable<Buchung> pBuchung)
        {
            await Task.Run(() => Delete(pBuchung));
        }

        /// <summary>
        /// Sets each booking's Status back to 1 and saves it through one shared context, then
        /// reloads the application data and recomputes the expense counter.
        /// </summary>
        public static async Task RestoreAsync(IEnumerable<Buchung> pBuchung)
        {
            await Task.Run(() =>
            {
                using (var vDal = new DbDal("DbDal"))
                {
                    vDal.Configuration.AutoDetectChangesEnabled = false;

                    // A list is used as is and any other sequence is copied once; the caller's
                    // objects themselves get Status 1.
                    foreach (var vItem in pBuchung as IList<Buchung> ?? pBuchung.ToList())
                    {
                        vItem.Status = 1; //  Neu
                        // Passing vDal makes Update save on this context and leave it open, so it
                        // stays usable for the final SaveChanges and the counter query.
                        Update(vItem, vDal);
                    }

                    vDal.SaveChanges();

                    // Blocks this thread-pool thread until RefreshAll has finished, so the counter
                    // below is recomputed after the refresh.
                    AppData.RefreshAll().Wait();

                    //  Ausgabennummer berechnen
                    SetAndSaveAusgabenNummber(vDal);
                }
            });
        }

        /// <summary>
        ///     Buchungen aus einer CSV-Datei importieren
        /// </summary>
        /// <param name="pTextLines">Datei CSV</param>
        /// <returns></returns>
        public static void ImportBuchungen(string[] pTextLines)
        {
            // All rows are written by the single SaveChanges at the end, so the parsed values
            // reach the database only after the whole file has been read.
            using (var vDbDal = new DbDal("DbDal"))
            {
                //  Jede Zeile einzeln
                for (var vI = 0; vI < pTextLines.Length; vI++)
                {
                    //  Erste Zeile ist bei Überschrift
                    if (vI == 0) continue;

                    var vZeilenAry = pTextLines[vI].Split(';');
                    // Lines with fewer than ten semicolon-separated fields are skipped silently,
                    // and fields beyond index 9 are ignored.
                    if (vZeilenAry.Count() < 10) continue;

                    // Field 9 holds the booking ID. A row whose ID is not in the database becomes
                    // a new booking with a fresh Guid, not the ID from the file.
                    var vId = Common.GetGuid(vZeilenAry[9]);

                    //  Buchung aus DB holen
                    var vBuchung = vDbDal.Buchungen
                        .FirstOrDefault(pX => pX.ID == vId);

                    //  Wenn Buchung nicht gefunden dann neu anlegen
                    if (vBuchung == null)
                    {
                        vBuchung = new Buchung
                        {
                            ID = Guid.NewGuid()
                        };

                        vDbDal.Buchungen.Add(vBuchung);
                    }
                    else
                    {
                        // Marking the found entity Modified makes SaveChanges write all of its
                        // columns, not only those set below.
                        vDbDal.Entry(vBuchung).State = System.Data.Entity.EntityState.Modified;
                    }

                    // Field order: 0 type, 1 date, 2 Konto, 3 GKonto, 4 net, 5 Ust, 6 text, 7
                    // Beleg, 8 Beleg date.
                    vBuchung.Typ = Common.GetInteger(vZeilenAry[0]);

                    vBuchung.Datum = vZeilenAry[1].ToDateTime();
                    vBuchung.Konto = vZeilenAry[2];
                    vBuchung.GKonto = vZeilenAry[3];

                    vBuchung.Netto = vZeilenAry[4].ToDecimal();
                    vBuchung.Ust = vZeilenAry[5].ToDecimal();
                    vBuchung.Text = vZeilenAry[6];
                    vBuchung.Beleg = vZeilenAry[7];

                    vBuchung.BelegDatum = vZeilenAry[8].ToDateTime();
                    vBuchung.LastDateChanged = DateTime.Now;
                }

                //  Aktuallisieren
                vDbDal.SaveChanges();
            } //  vDbDbal.dispose
        }

        /// <summary>
        ///     Konto und Gegenkonto einfach tauschen
        /// </summary>
        /// <param name="pBuchung"></param>
        public static async Task SwitchKonto(Buchung pBuchung)
        {
            // A null booking is ignored; otherwise Konto and GKonto are swapped on the passed
            // object itself and then saved through UpdateAsync.
            if (pBuchung == null)
            {
                return;
            }

            var vKonto = pBuchung.Konto;
            pBuchung.Konto = pBuchung.GKonto;
            pBuchung.GKonto = vKonto;

            await UpdateAsync(pBuchung);
        }

        public static void SwitchValue(Buchung pItem)
        {
            // Negates Netto on the stored copy found by ID, not on the passed object, so the
            // caller's instance keeps its old value until it is reloaded. Example: Netto 100
            // becomes -100, and a second call gives 100 again.
            var vNeg = -1;
            if (pItem == null)
            {
                return;
            }

  
            using (var vDal = new DbDal("DbDal"))
            {
                var vBuchung = vDal.Buchungen
                    .FirstOrDefault(pX => pX.ID == pItem.ID);

                if (vBuchung != null)
                {
                    vBuchung.Netto = (vBuchung.Netto * vNeg);

                    vDal.Entry(vBuchung).State = System.Data.Entity.EntityState.Modified;
                }

                // If the ID is not found nothing is changed, and SaveChanges has nothing to write.
                vDal.SaveChanges();
            }
        }
    }
}
