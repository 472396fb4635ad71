/*
 * Reads, creates, changes, copies, soft-deletes, restores and physically removes customer (Kunde)
 * records through the DbDal context, and imports them in bulk from a DataTable. Most public
 * methods either borrow a caller's context or open their own, and dispose only the one they
 * opened. AppSettings.Kundennummer is the next customer number: CreateDefault hands it out, and
 * the delete, restore, renumber and import paths recompute it. Import runs on a BackgroundWorker
 * and updates existing customers through the context in batches. It collects new customers in a
 * list and bulk-copies them at the end, with progress counters kept in static fields that the
 * row-copied handler reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Documents;
using SelroLor.AppDataSettings;
using SelroLor.Konfig;
using SelroLor.Import;
using ErikEJ.SqlCe;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Migrations;
using System.Data.SqlClient;
using System.Data.SqlServerCe;


namespace SelroLor.DAL
{
    public static class KundeDal
    {

        #region Read

        /// <summary>
        /// Loads customers, or only those changed at or after pLastDateRefreshed when it is given;
        /// null loads all. Errors are logged and an empty list is returned, because vList is
        /// replaced only after ToList succeeds.
        /// </summary>
        public static List<Kunde> Read(DateTime? pLastDateRefreshed, DbDal pCtx = null)
        {
            Common.Dbg("KundeDal Read 1");

            List<Kunde> vList = new List<Kunde>();
            DbDal vDal        = null;
            try
            {
                vDal                          = pCtx ?? new DbDal("DbDal");
                // With proxy creation off, the returned entities are plain Kunde objects rather
                // than EF proxies, so they do not lazy-load after the context is gone.
                vDal.Configuration.ProxyCreationEnabled = false;
                var vQuery = vDal.Kunden as IQueryable<Kunde>;

                if (pLastDateRefreshed != null)
                {
                    vQuery = vQuery.Where(pX => pX.LastDateChanged >= pLastDateRefreshed);
                }

                vList = vQuery.ToList();
            }
            catch (Exception vEx)
            {
                Common.LogException(vEx);
            }
            finally
            {
                // A context passed in by the caller belongs to the caller and stays open; only a
                // context created here is disposed.
                if (pCtx == null)
                {
                    vDal?.Dispose();
                }
            }

            Common.Dbg("KundeDal Read 2");

            return vList;
        }

        /// <summary>
        /// The parameter is named vCtx but is used the same way as pCtx in Read.
        /// </summary>
        public static async Task<List<Kunde>> ReadAsync(DateTime? pLastDateRefreshed, DbDal vCtx = null)
        {
            return await Task.Run(() => Read(pLastDateRefreshed, vCtx));
        }

        #endregion

        #region Update

        /// <summary>
        /// Inserts or updates one customer by key, stamps LastDateChanged so incremental Read calls
        /// pick it up, and saves at once. Unlike Read and Create, it rethrows after logging.
        /// </summary>
        public static void Update(Kunde pKunde, DbDal pCtx = null)
        {
            Common.Dbg("KundeDAL Update 1");

            DbDal vDal = null;
            try
            {
                vDal                   = pCtx ?? new DbDal("DbDal");
                pKunde.LastDateChanged = DateTime.Now;
                vDal.Kunden.AddOrUpdate(pKunde);
                // The settings are given the same context before SaveChanges, so any pending
                // settings change goes out with this save.
                AppSettings.Save(vDal);
                vDal.SaveChanges();
            }
            catch (Exception vEx)
            {
                Common.LogException(vEx);
                throw;
            }
            finally
            {
                if (pCtx == null)
                {
                    vDal?.Dispose();
                }
            }

            Common.Dbg("KundeDAL Update 2");
        }

        /// <summary>
        /// Always opens its own context, since no context is passed through to Update.
        /// </summary>
        public static async Task UpdateAsync(Kunde pKunde)
        {
            await Task.Run(() => { Update(pKunde);});
        }

        #endregion


        #region Delete

        /// <summary>
        /// Soft-deletes the customers by setting Status to 200. Each one goes through Update, so
        /// each is saved separately in the shared context before the final save.
        /// </summary>
        public static async Task DeleteAsync(IEnumerable<Kunde> pKundeList)
        {
            await Task.Run(() =>
            {
                using (var vDal = new DbDal("DbDal"))
                {
                    vDal.Configuration.AutoDetectChangesEnabled = false;
                    foreach (Kunde vKunde in pKundeList)
                    {
                        Delete(vDal, vKunde);
                    }

                    // Refresh kundennr!
                    int? vMaxNummer = AppData.KundeListFilterd.OrderByDescending(pX => pX.Nummer).FirstOrDefault()?.Nummer;
                    AppSettings.Kundennummer = (vMaxNummer ?? 0) + 1;
                    AppSettings.Save(vDal);

                    vDal.SaveChanges();
                }
            });
        }

        /// <summary>
        /// If the deleted customer holds the same number as the counter, the counter is
        /// decremented, e.g. Kundennummer 10 with Nummer 10 becomes 9. Status 200 is the
        /// soft-delete mark that the number queries and the import exclude.
        /// </summary>
        private static void Delete(DbDal pCtx, Kunde pKunde)
        {
            if (pKunde.Nummer == AppSettings.Kundennummer)
            {
                AppSettings.Kundennummer--;
            }

            pKunde.Status = 200;
            Update(pKunde, pCtx);
        }

        /// <summary>
        /// Removes customers from the database for good and then drops them from the in-memory
        /// cache by ID.
        /// </summary>
        public static async Task DeletePhysicalAsync(IEnumerable<Kunde> pKundeList)
        {
            await Task.Run(() =>
            {
                using (var vDal = new DbDal("DbDal"))
                {
                    // The input is enumerated twice (remove, then cache cleanup), so it is
                    // materialized once unless it already is a list.
                    IList<Kunde> vKundenList = pKundeList as IList<Kunde> ?? pKundeList.ToList();
                    foreach (Kunde vKunde in vKundenList)
                    {
                        // Documents and products are loaded with the customer so their collections
                        // can be cleared, which removes the customer's links to them in the same
                        // SaveChanges as the customer row.
                        Kunde vFromDb = vDal.Kunden.Include(x => x.Dokument).Include(x => x.Produkte).FirstOrDefault(x => x.ID == vKunde.ID);
                        if (vFromDb != null)
                        {
                            vFromDb.Dokument.Clear();
                            vFromDb.Produkte.Clear();

                            vDal.Kunden.Remove(vFromDb);
                        }
                    }

                    vDal.SaveChanges();

                    // The cache is changed only after SaveChanges returns, so a failed save leaves
                    // the cache as it was.
                    foreach (Kunde vKunde in vKundenList)
                    {
                        AppData.KundeList.Remove(vKunde.ID);
                    }
                }
            });
        }

        #endregion


        #region Create - CreateDefault

        /// <summary>
        /// Create new Kunde and safe
        /// </summary>
        /// <returns></returns>
        public static Kunde Create(DbDal dal = null)
        {
            // If CreateDefault succeeds but saving fails, the error is logged and the unsaved
            // customer is still returned; if CreateDefault itself throws, null is returned.
            Common.Dbg("KundeDal Create 1");

            Kunde vKunde  = null;
            DbDal vDal = null;
            try
            {
                vDal       = dal ?? new DbDal("DbDal");
                vKunde = CreateDefault();
                vDal.Kunden.AddOrUpdate(vKunde);
                AppSettings.Save(vDal);
                vDal.SaveChanges();
            }
            catch (Exception vEx)
            {
                Common.LogException(vEx);
            }
            finally
            {
                if (dal == null)
                {
                    vDal?.Dispose();
                }
            }

            Common.Dbg("KundeDal Create 2");

            return vKunde;
        }

        public static async Task<Kunde> CreateAsync(DbDal dal = null)
        {
            return await Task.Run(() => Create(dal));
        }

        /// <summary>
        /// Create new Kunde with default values
        /// </summary>
        /// <returns></returns>
        public static Kunde CreateDefault()
        {
            // Nummer takes the counter before it is incremented. With Kundennummer 42, the
            // customer gets 42 and the setting becomes 43, even if the customer is never saved.
            var vKunde = new Kunde
            {
                ID = Guid.NewGuid(),
                Nummer = AppSettings.Kundennummer++
            };
            DateTime vNow = DateTime.Now;
            vKunde.LastDateChanged = vNow;
            vKunde.Registerdatum = vNow;
            // The display name is built from the configured customer text, the new number and the
            // current time.
            vKunde.Name = DalHelpers.MakeName(AppSettings.Kundetext, vKunde.Nummer, DateTime.Now);
            vKunde.LiefIstAdr = false;
            vKunde.Typ = Enum.GetName(typeof (KundeTyp), KundeTyp.Firma);
            vKunde.Status = DokumentStatus.Offen.ToInt();
            return vKunde;
        }

        #endregion


        #region Restore

        /// <summary>
        /// Restore List of Kunde
        /// </summary>
        /// <param name="pKundeList">List to restore</param>
        /// <returns>async Task</returns>
        public static async Task RestoreAsync(IEnumerable<Kunde> pKundeList)
        {
            //Set Status property of all element of pKundeList from Deleted to Open
            await Task.Run(() =>
            {
                // Sets Status back to 1 and saves each customer through Update, then refreshes the
                // customer cache so the recomputed number sees the restored customers.
                using (var vDal = new DbDal("DbDal"))
                {
                    vDal.Configuration.AutoDetectChangesEnabled = false;
                    foreach (Kunde vKunde in pKundeList)
                    {
                        vKunde.Status = 1;
                        Update(vKunde, vDal);
                    }

                    vDal.SaveChanges();
                }
            });

            //AppData refresh
            await AppData.RefreshAsync(AppData.CacheToRefresh.Kunde);

            //Kunden Nr in Settings anpassen
            int? vMaxNr              = AppData.KundeListFilterd.OrderByDescending(pX => pX.Nummer).FirstOrDefault()?.Nummer;
            // Highest number in the refreshed list plus one, or 1 when the list is empty.
            // Save(null) is given no context, unlike the other calls in this class.
            AppSettings.Kundennummer = (vMaxNr??0) + 1;
            AppSettings.Save(null);
        }


        #endregion

        #region Copy

        /// <summary>
        /// Copy Kunde
        /// </summary>
        /// <param name="pFrom">Kunde to be copied from</param>
        /// <returns>New Kunde copy_ of input</returns>
        public static Kunde Copy(Kunde pFrom)
        {
            // The copy starts from CreateDefault, so it gets a fresh ID, the next number and
            // current dates; only the name and the fields in CopyFields come from the source. A
            // null source still creates and saves a default customer.
            Kunde vTo    = CreateDefault();
            if (pFrom != null)
            {
                vTo.Name = "Kopie von " + pFrom.Name;
                // false keeps the new number and the "Kopie von" name instead of the source's.
                CopyFields(pFrom, vTo, false);
                foreach (var vProdukt in pFrom.Produkte)
                {
                    // The same product entities are shared, not duplicated: the copy links to the
                    // source's products.
                    vTo.Produkte.Add(vProdukt);
                }
            }

            using (var vDal = new DbDal("DbDal"))
            {
                foreach (var vProdukt in vTo.Produkte)
                {
                    // Attaching marks the products as existing rows in this new context, so
                    // SaveChanges inserts only the new customer and its product links, not new
                    // products.
                    vDal.Produkte.Attach(vProdukt);
                }
                vDal.Kunden.Add(vTo);
                AppSettings.Save(vDal);
                vDal.SaveChanges();
            }

            return vTo;
        }

        /// <summary>
        /// Copies the customer's data fields from pFrom onto pTo; if either is null nothing
        /// happens. ID, dates, status and the product and document collections are not touched, and
        /// name and number are copied only when pCopyNameAndNummer is true.
        /// </summary>
        internal static void CopyFields(Kunde pFrom, Kunde pTo, bool pCopyNameAndNummer)
        {
            if (pFrom == null)
            {                
                return;
            }

            if (pTo == null)
            {                
                return;
            }

            pTo.Typ                = pFrom.Typ;

            if (pCopyNameAndNummer)
            {                
                pTo.Name        = pFrom.Name;
                pTo.Nummer      = pFrom.Nummer;
            }

            // KUNDE

            pTo.Ansprechpartner = pFrom.Ansprechpartner;
            pTo.Gruppe          = pFrom.Gruppe;
            pTo.Firma           = pFrom.Firma;
            pTo.Abteilung       = pFrom.Abteilung;
            pTo.KeineUSt        = pFrom.KeineUSt;
            pTo.Uid             = pFrom.Uid;
            pTo.Kundenreferenz  = pFrom.Kundenreferenz;
            pTo.Steuernummer    = pFrom.Steuernummer;
            pTo.RabattProzent   = pFrom.RabattProzent;
            pTo.Anrede          = pFrom.Anrede;
            pTo.Vorname         = pFrom.Vorname;
            pTo.Nachname        = pFrom.Nachname;
            pTo.Titel           = pFrom.Titel;
            pTo.Email           = pFrom.Email;
            pTo.Email2          = pFrom.Email2;
            pTo.Telefon         = pFrom.Telefon;
            pTo.Mobil           = pFrom.Mobil;
            pTo.Fax             = pFrom.Fax;
            pTo.Uid             = pFrom.Uid;
            pTo.Homepage        = pFrom.Homepage;

            pTo.LiefIstAdr      = pFrom.LiefIstAdr;
            pTo.Steuernummer    = pFrom.Steuernummer;
            pTo.RabattProzent   = pFrom.RabattProzent;
            pTo.KeineUSt        = pFrom.KeineUSt;

            pTo.Gruppe          = pFrom.Gruppe;
            // RECHNUNG ADRESSE

            pTo.AdrStrasse      = pFrom.AdrStrasse;
            pTo.AdrPostfach     = pFrom.AdrPostfach;
            pTo.AdrPlz          = pFrom.AdrPlz;
            pTo.AdrOrt          = pFrom.AdrOrt;
            pTo.AdrLand         = pFrom.AdrLand;

            // LIEFERANSCHRIFT

            pTo.LiefStrasse     = pFrom.LiefStrasse;
            pTo.LiefPostfach    = pFrom.LiefPostfach;
            pTo.LiefPlz         = pFrom.LiefPlz;
            pTo.LiefOrt         = pFrom.LiefOrt;
            pTo.LiefLand        = pFrom.LiefLand;

            pTo.Kommentar       = pFrom.Kommentar;

            pTo.Feld1           = pFrom.Feld1;
            pTo.Feld2           = pFrom.Feld2;
            pTo.Feld3           = pFrom.Feld3;
            pTo.Feld4           = pFrom.Feld4;
            pTo.Feld5           = pFrom.Feld5;
            pTo.Feld6           = pFrom.Feld6;
            pTo.Feld7           = pFrom.Feld7;
            pTo.Feld8           = pFrom.Feld8;

            pTo.Zahl1           = pFrom.Zahl1;
            pTo.Zahl2           = pFrom.Zahl2;
            pTo.Zahl3           = pFrom.Zahl3;
            pTo.Zahl4           = pFrom.Zahl4;
            pTo.Zahl5           = pFrom.Zahl5;

            pTo.Datum1          = pFrom.Datum1;
            pTo.Datum2          = pFrom.Datum2;
            pTo.Datum3          = pFrom.Datum3;

            pTo.Iban            = pFrom.Iban;
            pTo.Bic             = pFrom.Bic;
            pTo.Zahlungsziel    = pFrom.Zahlungsziel;

            pTo.Wiedervorlagedatum       = pFrom.Wiedervorlagedatum;
            pTo.Wiedervorlagetext        = pFrom.Wiedervorlagetext;

        }

        public static async Task<Kunde> CopyAsync(Kunde pKundeFrom)
        {
            return await Task.Run(() => Copy(pKundeFrom));
        }
        #endregion


        #region AddMethods ProdukteList

        /// <summary>
        /// Links a product to a customer in a fresh context, using the IDs to load both. If either
        /// is missing, or the link already exists, nothing is saved.
        /// </summary>
        public static void AddProduktToLieferant(Kunde pKunde, Produkt pSelectedProdukt)
        {
            using (var vDal = new DbDal("DbDal"))
            {
                Kunde vKunde = vDal.Kunden.FirstOrDefault(x => x.ID == pKunde.ID);
                Produkt vSelectedProdukt = vDal.Produkte.FirstOrDefault(x => x.ID == pSelectedProdukt.ID);
                if (vKunde != null && vSelectedProdukt != null && !vKunde.Produkte.Contains(vSelectedProdukt))
                {
                    vKunde.Produkte.Add(vSelectedProdukt);

                    // Both timestamps are updated so that incremental reads of customers and of
                    // products see the changed link.
                    vSelectedProdukt.LastDateChanged = DateTime.Now;
                    vKunde.LastDateChanged = DateTime.Now;
                    vDal.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Unlinks the product from the customer. When both exist, the timestamps are updated and
        /// saved even if no link was there to remove.
        /// </summary>
        public static void RemoveProduktFromLieferant(Kunde pKunde, Produkt pSelectedProdukt)
        {
            using (var vDal = new DbDal("DbDal"))
            {
                Kunde vKunde = vDal.Kunden.FirstOrDefault(x => x.ID == pKunde.ID);
                Produkt vSelectedProdukt = vDal.Produkte.FirstOrDefault(x => x.ID == pSelectedProdukt.ID);
                if (vSelectedProdukt != null && vKunde != null)
                {
                    vKunde.Produkte.Remove(vSelectedProdukt);

                    vSelectedProdukt.LastDateChanged = DateTime.Now;
                    vKunde.LastDateChanged = DateTime.Now;
                    vDal.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Does the same as AddProduktToLieferant from the product side, adding the customer to the
        /// product's Lieferanten collection.
        /// </summary>
        public static void AddLieferantToProdukt(Kunde pKunde, Produkt pSelectedProdukt)
        {
            using (var vDal = new DbDal("DbDal"))
            {
                Produkt vProdukt = vDal.Produkte.FirstOrDefault(pX => pX.ID == pSelectedProdukt.ID);
                Kunde vKunde = vDal.Kunden.FirstOrDefault(pX => pX.ID == pKunde.ID);

                if (vKunde != null && vProdukt != null && !vProdukt.Lieferanten.Contains(vKunde))
                {
                    vProdukt.Lieferanten.Add(vKunde);

                    vProdukt.LastDateChanged = DateTime.Now;
                    vKunde.LastDateChanged = DateTime.Now;
                    vDal.SaveChanges();
                }
            }
        }
        #endregion

        #region LoadMethods


        /// <summary>
        /// Loads the customer's products eagerly and copies them to a new list, so the result stays
        /// usable after the context is disposed. An unknown customer gives an empty list.
        /// </summary>
        public static List<Produkt> LoadKundeProdukt(Kunde pKunde)
        {
            using (var vDal = new DbDal("DbDal"))
            {
                Kunde vKunde = vDal.Kunden.Include(pX => pX.Produkte).FirstOrDefault(pX => pX.ID == pKunde.ID);
                return vKunde?.Produkte != null 
                    ? vKunde.Produkte.ToList()
                    : new List<Produkt>();
            }
        }
        #endregion

        /// <summary>
        /// Kundennummer neu berechnen. (höchste vorhandene + 1)
        /// </summary>
        /// <param name="pCtx">Datenbankzugriff</param>
        /// <param name="pSaveToDb">kundennummer wird in Datenbank gespeichert</param>
        public static void UpdateKundenNummer(DbDal pCtx, bool pSaveToDb = true)
        {
            // On error the counter keeps its old value and the exception is only logged.
            Common.Dbg("UpdateKundenNummer 1");

            DbDal vDal = null;
            try
            {
                vDal                                         = pCtx ?? new DbDal("DbDal");
                vDal.Configuration.AutoDetectChangesEnabled  = false;

                // The maximum is taken in the database query. Max over int? ignores nulls and
                // returns null when there are no customers, which gives a next number of 1.
                var vMaxNummer = vDal.Kunden.Where(pX => pX.Status != 200).Max(pX => pX.Nummer);
                // Soft-deleted customers are left out, so their numbers can be handed out again.
                // With pSaveToDb false, only the in-memory setting changes.
                AppSettings.Kundennummer = (vMaxNummer ?? 0) + 1;

                if (pSaveToDb)
                {
                    AppSettings.Save(vDal);
                    vDal.SaveChanges();
                }
            }
            catch (Exception vEx)
            {
                Common.LogException(vEx);
            }
            finally
            {
                if (pCtx == null)
                {
                    vDal?.Dispose();
                }
            }

            Common.Dbg("UpdateKundenNummer 2");
        }

        #region Import

        /// <summary>
        /// Daten der Importierten Tabelle in die Datenbank Kunden schreiben
        /// </summary>
        /// <param name="pData">Datentabelle die Importiert werden soll</param>
        /// <param name="pWorker">BackgroundWorker Thread</param>
        /// <param name="pUpdateOld">Alte Einträge sollen upgedated werden</param>
        /// <param name="pMappingList">Liste mit der Mappingbeschreibung des Datentableimports</param>
        /// <param name="pIgnoreErrors">Fehler ignorieren</param>
        public static void CreateAndUpdateKunden(System.ComponentModel.DoWorkEventArgs pE, DataTable pData, BackgroundWorker pWorker, bool pUpdateOld,
            List<ImportFieldsMappingItem> pMappingList, bool pIgnoreErrors, bool pClearOld)
        {
            // Import flow per row: check for cancel, optionally find an existing customer by the
            // mapped Nummer, otherwise create a default one, copy the mapped fields, then either
            // leave it tracked by the context (existing) or queue it for the bulk copy (new).
            // Tracked changes are saved in batches; queued customers are bulk-inserted after the
            // loop.
            var swReflection = new Stopwatch();
            var swNew        = new Stopwatch();
            var vToBulkList  = new List<Kunde>();
            bool vIsNew      = false;

            // These static counters are shared with OnSqlToCeRowsCopied, which has no worker
            // parameter; that is why the worker is also kept in a static field.
            _importedRowCount     = 0;
            _bulkImportedRowCount = 0;
            _totalRowCount   = pData.Rows.Count;
            Worker                = pWorker;

            using (var vDal = new DbDal("DbDal"))
            {
                var swA0 = new Stopwatch();
                swA0.Start();

                // Numbers of all customers that are not soft-deleted, loaded once so each row is
                // checked in memory rather than by a query. Nummer.Value throws if a customer in
                // this set has no number.
                HashSet<int> vNumbers = new HashSet<int>(vDal.Kunden.Where(pX => pX.Status != 200).Select(pX => pX.Nummer.Value).ToList());

                foreach (DataRow vRow in pData.Rows)
                {
                    //BackgroundWorker unterbrochen
                    if (pWorker.CancellationPending)
                    {
                        // Cancelling returns before the bulk copy and before the settings are
                        // saved. Batches already written by SaveChanges stay in the database.
                        pWorker.ReportProgress(0, new ImportState(0, 0, "Abbruch durch Benutzer."));
                        pE.Cancel = true;
                        return;
                    }

                    Kunde vKunde = null;
                    // Alte Kunden Einträge updaten


                    if (pUpdateOld)
                    {
                        //suche passender Kunde
                        var vMapItem = pMappingList.FirstOrDefault(pX => pX.Name == "Nummer");
                        if (vMapItem != null && !string.IsNullOrEmpty(vMapItem.Field) && vRow[vMapItem.Field] != DBNull.Value &&
                            vRow[vMapItem.Field].ToNullString() != string.Empty)
                        {
                            int vNummer;
                            string vNummerString = vRow[vMapItem.Field].ToNullString();
                            if (int.TryParse(vNummerString, out vNummer))
                            {
                                vNummer = Convert.ToInt32(vRow[vMapItem.Field]);
                                if (vNumbers.Contains( vNummer))
                                {
                                    // The set holds only numbers of customers that are not
                                    // soft-deleted (Status 200), and this query uses the same
                                    // status filter.
                                    vKunde = vDal.Kunden.FirstOrDefault(pX => pX.Nummer == vNummer && pX.Status != 200)
                                             ?? vToBulkList.FirstOrDefault(pX => pX.Nummer == vNummer);
                                }
                                else
                                {
                                    // The number is reserved here so that a later row with the
                                    // same number in the same import finds it in the set. That row
                                    // then finds the first row's customer in the pending bulk list.
                                    vNumbers.Add(vNummer);
                                }
                            }
                            else
                            {
                                if (!pIgnoreErrors)
                                {
                                    // Without pIgnoreErrors, one unparsable number aborts the
                                    // whole import with this exception; with it, the row is
                                    // imported as a new customer.
                                    throw new Exception("Der Text: " + vNummerString + " kann nicht in eine Nummer konvertiert werden.");
                                }
                            }
                        }
                    }

                    swNew.Start();
                    if (vKunde == null)
                    {
                        // The number assigned here is replaced by the row's own value when Nummer
                        // is mapped, since SetProperties runs afterwards.
                        vKunde = CreateDefault();
                        vIsNew = true;
                    }

                    swNew.Stop();

                    SetProperties(pMappingList, pIgnoreErrors, swReflection, vRow, vKunde);

                    // The increment is undone for new customers, so _importedRowCount counts only
                    // updated existing customers. The rows bulk-copied later are counted in
                    // _bulkImportedRowCount.
                    _importedRowCount++;

                    if (vIsNew)
                    {
                        vToBulkList.Add(vKunde);
                        vIsNew = false;
                        _importedRowCount--;
                    }

                    // A save and progress message follow whenever the count of updated customers
                    // is a multiple of CommitRowCount, e.g. after 100, 200, ... with a value of
                    // 100. A CommitRowCount of 0 makes the modulo throw.
                    if (_importedRowCount % AppSettings.CommitRowCount == 0)
                    {
                        string vMessage = $"{_importedRowCount} von {_totalRowCount} Kunden wurden importiert.";
                        PrintMessage(pWorker, _importedRowCount, _totalRowCount, vMessage);

                        vDal.SaveChanges();
                    }

                }

                if (vToBulkList.Any())
                {
                    BulkInsertKunde(CreateDataTable(vToBulkList, pMappingList), pWorker, OnSqlToCeRowsCopied);
                }


                if (pClearOld)
                {
                    // After clearing, the counter becomes the number of customer rows plus one,
                    // soft-deleted rows included. For example, 300 imported rows give 301.
                    AppSettings.Kundennummer = vDal.Kunden.Count() + 1;
                }

                AppSettings.Save(vDal);


                int vTotalSaved = _importedRowCount + _bulkImportedRowCount;
                string vMessage2 = $"{vTotalSaved} von {_totalRowCount} Kunden erfolgreich importiert.";
                PrintMessage(pWorker, vTotalSaved, _totalRowCount, vMessage2);
            }
        }


        /// <summary>
        /// Removes every customer, with progress reports, and clears each one's document and
        /// product links. Cancelling returns before SaveChanges, so on cancel nothing is removed.
        /// </summary>
        public static void RemoveOldValues(BackgroundWorker pWorker, DoWorkEventArgs pDoWorkEventArgs)
        {
            using (var vDal = new DbDal("DbDal"))
            {
                List<Kunde> vOldKunden = vDal.Kunden.ToList();

                int vDeleteCount = 0;
                int vTotalCount = vOldKunden.Count;
                foreach (Kunde vOldKunde in vOldKunden)
                {
                    if (pWorker.CancellationPending)
                    {
                        pWorker.ReportProgress(0, new ImportState(0, 0,
                                    "Abbruch durch Benutzer."));
                        pDoWorkEventArgs.Cancel = true;
                        return;
                    }

                    vOldKunde.Dokument.Clear();
                    vOldKunde.Produkte.Clear();
                    vDal.Kunden.Remove(vOldKunde);
                    string vMessage = $"{++vDeleteCount} von {vTotalCount} Kunden wurden gelöscht.";
                    pWorker.ReportProgress(0, new ImportState(vDeleteCount, vTotalCount, vMessage));


                }
                // Only the in-memory counter is reset here; this method does not call
                // AppSettings.Save.
                AppSettings.Kundennummer = 1;

                vDal.SaveChanges();
                pWorker.ReportProgress(0, new ImportState(0, 0,
                            "Die Datensätze wurden erfolgreich gelöscht."));
            }
        }

        #region prvate Methods

        /// <summary>
        /// State for one running import at a time. It is reset at the start of
        /// CreateAndUpdateKunden and read by OnSqlToCeRowsCopied during the bulk copy.
        /// </summary>
        private static BackgroundWorker Worker;
        private static int _importedRowCount;
        private static int _bulkImportedRowCount;
        private static int _totalRowCount;

        private static void PrintMessage(BackgroundWorker pWorker, int vImportRowCount, int vTotalRowCount, string pMessage)
        {
            pWorker.ReportProgress(0, new ImportState(vImportRowCount, vTotalRowCount, pMessage));
        }

        /// <summary>
        /// Builds the DataTable for the bulk copy. It has one column per mapping item that names a
        /// Kunde property, followed by four fixed columns that are always filled from the entity.
        /// </summary>
        public static DataTable CreateDataTable(IEnumerable<Kunde> pList, List<ImportFieldsMappingItem> pMappingList)
        {
            PropertyInfo[] vPropertienInfos = typeof(Kunde).GetProperties();

            var vTable                                   = new DataTable();
            //für import spalten in Datatable einfügen
            foreach (ImportFieldsMappingItem vItem in pMappingList)
            {
                PropertyInfo vFound = vPropertienInfos.FirstOrDefault(x => x.Name == vItem.Name);
                if (vFound != null)
                {
                    // DataTable columns cannot have a Nullable type, so for example int? becomes
                    // an int column; null values are stored as DBNull.
                    vTable.Columns.Add(new DataColumn(vItem.Name, Nullable.GetUnderlyingType(vFound.PropertyType) ?? vFound.PropertyType));
                }
            }

            // To avoid overwrite
            vTable.Columns.Add(new DataColumn("LastDateChanged", typeof(DateTime)));
            vTable.Columns.Add(new DataColumn("KeineUSt", typeof(bool)));
            vTable.Columns.Add(new DataColumn("ID", typeof(Guid)));
            vTable.Columns.Add(new DataColumn("Registerdatum", typeof(DateTime)));

            foreach (Kunde vKunde in pList)
            {
                //neue Datenreihe erstellen
                var vNewRow = new object[vTable.Columns.Count];
                for (int i = 0; i < pMappingList.Count; i++)
                {
                    ImportFieldsMappingItem vItem = pMappingList[i];
                    // Unmapped items are skipped, except Nummer, so a new customer keeps the
                    // number from CreateDefault when Nummer has no source column. Columns that are
                    // not filled stay null.
                    if (string.IsNullOrEmpty(vItem.Field) && vItem.Name != "Nummer")
                    {
                        continue;
                    }

                    PropertyInfo vFound = vPropertienInfos.FirstOrDefault(x => x.Name == vItem.Name);
                    if (vFound != null)
                    {
                        // The value is written at the index of the table column with the same name.
                        vNewRow[vTable.Columns.IndexOf(vItem.Name)] = vFound.GetValue(vKunde);
                    }
                }

                vNewRow[vTable.Columns.Count - 4] = vKunde.LastDateChanged;
                vNewRow[vTable.Columns.Count - 3] = vKunde.KeineUSt;
                vNewRow[vTable.Columns.Count - 2] = vKunde.ID;
                vNewRow[vTable.Columns.Count - 1] = vKunde.Registerdatum;

                vTable.Rows.Add(vNewRow);


            }

            return vTable;
        }

        /// <summary>
        /// Copies each mapped, non-DBNull source value onto the customer through SetPropertyWert.
        /// Errors in converting a value are passed on to that method through pIgnoreErrors.
        /// </summary>
        private static void SetProperties(List<ImportFieldsMappingItem> pMappingList,
            bool pIgnoreErrors, Stopwatch swReflection, DataRow vRow, Kunde vKunde)
        {
            // datatable -> kunde
            swReflection.Start();
            foreach (ImportFieldsMappingItem vItem in pMappingList)
            {
                if (!String.IsNullOrEmpty(vItem.Field) && vRow[vItem.Field] != DBNull.Value)
                {
                    vKunde.SetPropertyWert(vItem.Name, vRow[vItem.Field], pIgnoreErrors);
                }
            }
            swReflection.Stop();



            vKunde.LastDateChanged = DateTime.Now;
            vKunde.KeineUSt = vKunde.KeineUSt;

            // When no type was imported, a customer with no Firma becomes Privat and one with a
            // Firma becomes Firma.
            if (string.IsNullOrEmpty(vKunde.Typ))
            {
                vKunde.Typ = Enum.GetName(typeof (KundeTyp),
                    (String.IsNullOrEmpty(vKunde.Firma) ? KundeTyp.Privat : KundeTyp.Firma));
            }

        }

        /// <summary>
        /// In die Datenbank Kunden mit ErikEJ.SqlCe40.SqlCeBulkCopy effizient einfügen (SQL Server: SqlBulkCopy)
        /// </summary>
        /// <param name="pTable">DataTable mit den Kundenwerten</param>
        /// <param name="pWorker">BackgroundWorker Thread</param>
        /// <param name="pHandler">Handler der den Fortschritt meldet.</param>
        public static void BulkInsertKunde(DataTable pTable, BackgroundWorker pWorker, EventHandler<SqlCeRowsCopiedEventArgs> pHandler)
        {
            // SqlCeBulkCopy needs the plain provider connection string, so it is taken out of the
            // Entity Framework connection string.
            using (var vBulk = new SqlCeBulkCopy(new EntityConnectionStringBuilder(DbHelpers.GetConnectionString()).ProviderConnectionString))
            {
                vBulk.DestinationTableName = "Kunden";
                

                foreach (DataColumn column in pTable.Columns)
                {
                    // Source and destination columns are mapped by the same name, so each
                    // DataTable column name must be a column of the Kunden table.
                    var vMapping = new SqlCeBulkCopyColumnMapping(column.ColumnName, column.ColumnName);

                    vBulk.ColumnMappings.Add(vMapping);
                }


                vBulk.RowsCopied += pHandler;
                // The handler runs after every 500 copied rows, e.g. at 500, 1000 and 1500 for
                // 1700 rows; the last 200 are not reported by it.
                vBulk.NotifyAfter = 500;

                try
                {
                    if (DbHelpers.RunSqlCompact) vBulk.WriteToServer(pTable);
                    else DalHelpers.WriteToSqlServer(pTable, vBulk.DestinationTableName, vBulk.NotifyAfter, pHandler);
                    // On success, the bulk count is set to every row, which also covers the rows
                    // after the last notification.
                    _bulkImportedRowCount = pTable.Rows.Count;
                }
                catch (Exception vEx)
                {
                    // A failed bulk copy is reported as progress text and not rethrown, so the
                    // import goes on to save the settings. The bulk count then keeps the last
                    // value the handler set.
                    pWorker.ReportProgress(0,
                        new DatanormImportPage.DatanormUserState()
                        {
                            Text = vEx.Message
                        });
                }
            }
        }

        private static void OnSqlToCeRowsCopied(object sender, SqlCeRowsCopiedEventArgs e)
        {
            // Progress counts updated customers plus the rows copied so far, e.g. 120 updated and
            // 500 copied give 620 of the total rows.
            int vTotalSaved = _importedRowCount + (int)e.RowsCopied;
            _bulkImportedRowCount = (int)e.RowsCopied;
            string vMessage = $"{vTotalSaved} von {_totalRowCount} Kunden wurden importiert.";
            PrintMessage(Worker, vTotalSaved, _totalRowCount, vMessage);
        }
        #endregion

        #endregion
    }
}
