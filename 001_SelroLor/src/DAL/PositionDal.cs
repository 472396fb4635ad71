/*
 * Static data access for Position rows: reading, creating, updating, soft-deleting and renumbering
 * them, plus building a Registrierkasse receipt from semicolon-separated text lines. Most methods
 * open their own DbDal, stage changes with AddOrUpdate and commit with SaveChanges before
 * disposing it; Read and one UpdateBulk overload work on a context the caller passes in. Stock
 * bookings go through DokumentDal.MakeLager: Create subtracts, Delete adds back, Update and
 * RemoveProduktFromPosition renew. Read, Delete, UpdateBulk and Update log exceptions through
 * Common.LogException and do not rethrow, while Create, RemoveProduktFromPosition and
 * CreatePositionsFromArray let them propagate.
 */
using SelroLor.AppDataSettings;
using SelroLor.Konfig;
using System;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Threading.Tasks;

namespace SelroLor.DAL
{
    public static class PositionDal
    {
        /// <summary>
        /// Returns every position, or, when pLastDateRefreshed is set, only those changed at or
        /// after that moment. On an exception it logs and returns null, so callers must treat null
        /// as a failure and not as an empty result.
        /// </summary>
        public static List<Position> Read(DateTime? pLastDateRefreshed, DbDal pCtx = null)
        {
            List<Position> vPositions = null;
            Common.Dbg("PositionDal Read 1");
            DbDal vCtx = null;
            try
            {
                // A context passed in by the caller is used and left open; only a context created
                // here is disposed in finally.
                vCtx = pCtx ?? new DbDal("DbDal");
                var vQuery = vCtx.Positionen.AsQueryable();
                if (pLastDateRefreshed.HasValue)
                {
                    vQuery = vQuery.Where(pX => pX.LastDateChanged >= pLastDateRefreshed);
                }
                vPositions = vQuery.ToList();
            }
            catch (Exception e)
            {
                Common.LogException(e);
            }
            finally
            {
                if (pCtx == null)
                    vCtx?.Dispose();
            }
            Common.Dbg("PositionDal Read 2");

            return vPositions;
        }
        public static async Task<List<Position>> ReadAsync(DateTime? pLastDateRefreshed, DbDal pCtx = null)
        {
            // Runs the synchronous Read on a pool thread; a passed context is then used from that
            // thread.
            return await Task.Run(() => Read(pLastDateRefreshed, pCtx));
        }

        /// <summary>
        /// Stores a position at index pIdx of pDok, books its stock as a subtraction and commits
        /// both with one SaveChanges. With pCopyFromPosition the caller's own object is changed and
        /// returned, not a copy of it.
        /// </summary>
        public static Position Create(Dokument pDok, int pIdx, decimal? pUstProzent = null, Position pCopyFromPosition = null)
        {
            Position vPos;

            using (var vDal = new DbDal("DbDal"))
            {
                vPos = pCopyFromPosition ?? new Position();
                // A new key every time, so a position given as the copy source is inserted as a
                // new row and does not overwrite its source.
                vPos.ID = Guid.NewGuid();
                vPos.Index = pIdx;
                vPos.LastDateChanged = DateTime.Now;
                vPos.DokumentID = pDok.ID;
                // Without pUstProzent the standard rate is written, replacing any rate a copied
                // position already carried.
                vPos.Ustprozent = pUstProzent ?? AppSettings.StandardUst;

                vDal.Positionen.AddOrUpdate(vPos);
                DokumentDal.MakeLager(vPos, vDal, LagerMode.Subtract, pDok.DokumentTyp, pDok.DokumentTyp);

                // Settings are written through the same context, so they are committed by the
                // SaveChanges below.
                AppSettings.Save(vDal);
                vDal.SaveChanges();
            }
            return vPos;
        }

        public static async Task<Position> CreateAsync(Dokument pDok, int pIdx, decimal? pUst = null, Position pCopyFromPosition = null)
        {
            return await Task.Run(() => Create(pDok, pIdx, pUst, pCopyFromPosition));
        }

        /// <summary>
        /// Builds a position in memory only: nothing is attached or saved, and all fields except
        /// key, index, timestamp and document stay at their defaults.
        /// </summary>
        public static Position CreateDefault(Dokument pDok, int pIdx)
        {
            return new Position()
            {
                ID = Guid.NewGuid(),
                Index = pIdx,
                LastDateChanged = DateTime.Now,
                DokumentID = pDok.ID
            };
        }

        /// <summary>
        /// Setzt alle Positionen auf Status Deleted.
        /// </summary>
        /// <param name="pPositions">Liste der löschenden Positionen</param>
        /// <param name="pDok">aktuelles Dokument aus dem die Positioen gehören</param>
        public static void Delete(List<Position> pPositions, Dokument pDok)
        {
            Common.Dbg("PositionDelete Start");
            try
            {
                using (var vDal = new DbDal("DbDal"))
                {
                    foreach (Position vPos in pPositions)
                    {
                        // A soft delete: the row keeps existing with status Deleted, and MakeLager
                        // with LagerMode.Add returns its quantity to stock.
                        vPos.Status = (int)PositionStatus.Deleted;
                        vPos.LastDateChanged = DateTime.Now;
                        vDal.Positionen.AddOrUpdate(vPos);
                        DokumentDal.MakeLager(vPos, vDal, LagerMode.Add, pDok.DokumentTyp, pDok.DokumentTyp);
                    }

                    // Renumbers from pDok.PositionList, so the caller's document must already list
                    // the positions in the wanted order.
                    ReIndexPositions(vDal, pDok);

                    vDal.SaveChanges();
                }
            }
            catch (Exception e)
            {
                Common.LogException(e);
            }

            Common.Dbg("PositionDelete End");
        }

        private static void ReIndexPositions(DbDal pDal, Dokument pDok)
        {
            // Indices here start at 1: a list holding indices 1, 3 and 7 ends up as 1, 2 and 3.
            var vList = pDok.PositionList.ToArray();
            for (int i = 0; i < vList.Length; i++)
            {
                Position vPos = vList[i];
                vPos.Index = i + 1;
                vPos.LastDateChanged = DateTime.Now;
            }
            // UpdateBulk calls SaveChanges on pDal, so changes already staged there (in Delete,
            // the status changes and stock bookings) are committed at this point.
            UpdateBulk(vList, pDal);
        }

        /// <summary>
        /// Opens and disposes its own context around the context-taking overload.
        /// </summary>
        internal static void UpdateBulk(ICollection<Position> pOsition)
        {
            using (var vDal = new DbDal("DbDal"))
            {
                UpdateBulk(pOsition, vDal);
            }
        }

        public static void UpdateBulk(IEnumerable<Position> pDokumentPosition, DbDal pCtx)
        {
            Common.Dbg("PositionDal UpdateBulk Start");
            try
            {
                // An array is used as is; any other sequence is enumerated once, so the timestamps
                // set below land on the same objects that are staged.
                var vElements = pDokumentPosition as Position[] ?? pDokumentPosition.ToArray();
                foreach (var vElem in vElements)
                {
                    vElem.LastDateChanged = DateTime.Now;
                }
                // AddOrUpdate matches by key, inserting new rows and updating known ones, and the
                // whole batch is committed by a single SaveChanges; a failure is only logged.
                pCtx.Positionen.AddOrUpdate(vElements);
                pCtx.SaveChanges();
            }
            catch (Exception e)
            {
                Common.LogException(e);
            }
            Common.Dbg("PositionDal UpdateBulk End");
        }
        public static async Task UpdateBulkAsync(IEnumerable<Position> pDokumentPosition)
        {
            await Task.Run(() =>
            {
                using (var vDal = new DbDal("DbDal"))
                {
                    UpdateBulk(pDokumentPosition, vDal);
                }
            });
        }
        /// <summary>
        /// pNeedStockHandling false stores the position without touching stock; otherwise the stock
        /// is renewed before the position is staged.
        /// </summary>
        public static void Update(Position pDokumentPosition, DokumentTyp pCurrentDokumentTyp, bool pNeedStockHandling = true)
        {
            Common.Dbg("PositionDal Update Start");
            try
            {
                using (var vDal = new DbDal("DbDal"))
                {
                    pDokumentPosition.LastDateChanged = DateTime.Now;
                    if (pNeedStockHandling)
                        DokumentDal.MakeLager(pDokumentPosition, vDal, LagerMode.Renew, pCurrentDokumentTyp, pCurrentDokumentTyp);
                    vDal.Positionen.AddOrUpdate(pDokumentPosition);
                    vDal.SaveChanges();
                }
            }
            catch (Exception e)
            {
                Common.LogException(e);
            }
            Common.Dbg("PositionDal Update End");
        }

        public static async Task UpdateAsync(Position pDokumentPosition, DokumentTyp pCurrentDokumentTyp)
        {
            // Always uses stock handling, since the flag is not passed on.
            await Task.Run(() => Update(pDokumentPosition, pCurrentDokumentTyp));
        }

        public static async Task RemoveProduktFromPosition(Position pPosition, Dokument pCurrentItem)
        {
            await Task.Run(() =>
            {
                using (var vDal = new DbDal("DbDal"))
                {
                    // Attaches the caller's position to a new context; product reference and
                    // foreign key are both cleared so neither restores the link.
                    var vPosition = vDal.Positionen.Attach(pPosition);
                    vPosition.Produkt = null;
                    vPosition.ProduktID = null;
                    DokumentDal.MakeLager(vPosition, vDal, LagerMode.Renew, pCurrentItem.DokumentTyp, pCurrentItem.DokumentTyp);
                    // The document is recalculated without the product and then saved through the
                    // same context, so position, stock and document are committed together.
                    pCurrentItem.Calc(false);
                    pCurrentItem.LastDateChanged = DateTime.Now;
                    DokumentDal.Update(new List<Dokument>{ pCurrentItem }, vDal);
                    vDal.SaveChanges();
                }
            });
        }

        /// <summary>
        /// Each line holds Name;Menge;Brutto;Rabattprozent;Ustprozent;Beschreibung, and trailing
        /// fields may be missing. For example, "Tee;2;4" sets name, quantity 2 and gross price 4,
        /// leaving discount, rate and description unset. Indices follow the line number starting at
        /// 0.
        /// </summary>
        internal static void CreatePositionsFromArray(string[] pLines)
        {
            using (var vDal = new DbDal("DbDal"))
            {
                var vDoc = DokumentDal.CreateDefault(DokumentTyp.Registrierkasse);
                // CreateDefault does not save the receipt, so it is added and inserted with its
                // positions.
                vDal.Dokumente.Add(vDoc);
                for (int i = 0; i < pLines.Length; i++)
                {
                    var l = pLines[i].Split(';');
                    var vPos = CreateDefault(vDoc, i);
                    if (l.Length > 0) vPos.Name = l[0].ToNullString();
                    if (l.Length > 1) vPos.Menge = l[1].ToNullString().ToDecimal();
                    if (l.Length > 2) vPos.Brutto = l[2].ToNullString().ToDecimal();
                    // Set for every line, so the third field is always read as a gross price.
                    vPos.IstPreisBrutto = true;
                    if (l.Length > 3) vPos.Rabattprozent = Common.GetDecimalFromPercent(l[3].ToNullString());
                    if (l.Length > 4) vPos.Ustprozent = Common.GetDecimalFromPercent(l[4].ToNullString());
                    if (l.Length > 5) vPos.Beschreibung = l[5].ToNullString();

                    vPos.LastDateChanged = DateTime.Now;
                    vDoc.Position.Add(vPos);
                }
                // Run after the loop so the totals, payments and tax list cover every line.
                vDoc.Calc();
                vDoc.CalcZahlungen();
                vDoc.CalcUStItemList(false);

                // CreateDefault raised the receipt counter; it is saved with the receipt, so the next
                // receipt does not reuse its number.
                AppSettings.Save(vDal);
                vDal.SaveChanges();
            }
        }
    }
}
