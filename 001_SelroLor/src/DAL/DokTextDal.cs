/*
 * Reads, creates, updates, deletes and marks as standard the DokText rows held in DbDal.DokTexte.
 * Most methods accept an optional DbDal context and dispose it only when they created it
 * themselves, so callers can chain several operations on one context. Every write goes through
 * Update, which stamps LastDateChanged, so Read can fetch only the rows changed since a given
 * time. Create and PhysicalDelete also consult or change the in-memory AppData.DokTextList. The
 * Async variants run the matching synchronous method on the thread pool.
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
    public static class DokTextDal
    {
        /// <summary>
        /// With a null pLastDateRefreshed every row is returned. Otherwise the comparison is
        /// inclusive, so a row changed exactly at the last refresh time is read again. If any
        /// exception occurs, it is logged and null is returned instead of a list.
        /// </summary>
        public static List<DokText> Read(DateTime? pLastDateRefreshed, DbDal pCtx = null)
        {
            Common.Dbg("DokTextDal Read 1");
            List<DokText> vResult = null;
            DbDal vDbDal = null;
            try
            {
                vDbDal = pCtx ?? new DbDal("DbDal");
                var vData = vDbDal.DokTexte.AsQueryable();
                if (pLastDateRefreshed != null)
                {
                    vData = vData.Where(pX => pX.LastDateChanged >= pLastDateRefreshed);
                }

                vResult = vData.ToList();
            }
            catch (Exception pException)
            {
                Common.LogException(pException);
            }
            finally
            {
                // A caller-supplied context belongs to the caller and is left open.
                if (pCtx == null) vDbDal?.Dispose();
            }

            Common.Dbg("DokTextDal Read 2");
            return vResult;
        }

        public static async Task<List<DokText>> ReadAsync(DateTime? pLastDateRefreshed, DbDal vCtx = null)
        {
            return await Task.Run(() => Read(pLastDateRefreshed, vCtx));
        }

        /// <summary>
        /// The uniqueness and standard checks use AppData.DokTextList rather than the database. The
        /// new row is not added to that list here.
        /// </summary>
        public static DokText Create(string pTextName, DokumentTyp pDokumentTyp, DokumentTextTyp pDokTextTyp, string pText)
        {
            DokText vResult = CreateDefault(pDokumentTyp, pDokTextTyp);
            using (DbDal vDbDal = new DbDal("DbDal"))
            {
                vResult.Name = pTextName;
                vResult.LastDateChanged = DateTime.Now;

                var vListExisting = AppData.DokTextList.Where(x =>
                    x.DokumentTyp == (int)pDokumentTyp && x.TextTyp == (int)pDokTextTyp).ToList();
                vResult.Standard = false;
                // Every existing name that starts with the requested one is counted. For example,
                // with "Brief" and "Brief(2)" already present, the count is 2 and the new name
                // becomes "Brief(3)".
                var vNameCount = vListExisting.Count(x => x.Name.StartsWith(vResult.Name));
                if (vNameCount >= 1)
                {
                    vResult.Name = string.Format("{0}({1})", vResult.Name, vNameCount + 1);
                }
                // The first text of a given document and text type becomes the standard.
                if (!vListExisting.Any())
                    vResult.Standard = true;

                vResult.Text = pText;
                vDbDal.DokTexte.AddOrUpdate(vResult);
                vDbDal.SaveChanges();
            }



            return vResult;
        }

        private static DokText CreateDefault(DokumentTyp pDokumentTyp, DokumentTextTyp pTextTyp)
        {
            DokText vResult = new DokText();
            vResult.DokumentTyp = (int)pDokumentTyp;
            vResult.TextTyp = (int)pTextTyp;
            vResult.ID = Guid.NewGuid();
            return vResult;
        }

        public static async Task<DokText> CreateAsync(string pTextName, DokumentTyp pDokumentTyp, DokumentTextTyp pDokTextTyp, string pText)
        {
            return await Task.Run(() => Create(pTextName, pDokumentTyp, pDokTextTyp, pText));
        }

        /// <summary>
        /// Each text gets the same-call timestamp and is upserted by key, and all of them are saved
        /// in one SaveChanges. Any exception is logged and not rethrown.
        /// </summary>
        public static void Update(IEnumerable<DokText> pDokTexts, DbDal vCtx = null)
        {
            Common.Dbg("DokTextDAL Update 1");
            DbDal vDbDal = null;
            try
            {
                vDbDal = vCtx ?? new DbDal("DbDal");
                foreach (DokText vNaechster in pDokTexts)
                {
                    vNaechster.LastDateChanged = DateTime.Now;
                    vDbDal.DokTexte.AddOrUpdate(vNaechster);
                }
                vDbDal.SaveChanges();
            }
            catch (Exception pException)
            {
                Common.LogException(pException);
            }
            finally
            {
                if (vCtx == null) vDbDal?.Dispose();
            }

            Common.Dbg("DokTextDAL Update 2");
        }

        public static void Update(DokText pDokText, DbDal vCtx = null)
        {
            Update(new List<DokText> { pDokText }, vCtx);
        }

        public static async Task UpdateAsync(DokText pDokText, DbDal vCtx = null)
        {
            await Task.Run(() => Update(new List<DokText> { pDokText }, vCtx));
        }

        public static void PhysicalDelete(List<DokText> pDokTexts)
        {
            Common.Dbg("DokTexte Delete Start");
            using (DbDal vDbDAl = new DbDal("DbDal"))
            {
                foreach (DokText vDokText in pDokTexts)
                {
                    // The row is looked up by ID in this context, because the passed object may be
                    // tracked by another context or by none.
                    DokText vDelete = vDbDAl.DokTexte.FirstOrDefault(pX => pX.ID == vDokText.ID);
                    if (vDelete != null)
                    {
                        vDbDAl.DokTexte.Remove(vDelete);
                        // The cached entry is removed only when the database row existed.
                        AppData.DokTextList.Remove(vDokText);
                    }
                }
                vDbDAl.SaveChanges();
            }

            Common.Dbg("DokTexte Delete End");
        }

        public static async Task DeleteAsync(List<DokText> pDokTexts)
        {
            await Task.Run(() => PhysicalDelete(pDokTexts));
        }


        /// <summary>
        /// The inner Update receives this method's context, so it does not dispose it; the using
        /// block does. SetDefault then opens its own context afterwards. Passing false only clears
        /// the flag on this text and leaves the other texts unchanged.
        /// </summary>
        public static void Update(DokText pDokText, string pNewName, string pNewText, bool pSetAsStandard, DokumentTyp pDokumentTyp, DokumentTextTyp pDokumentTextTyp)
        {
            using (DbDal vDbDal = new DbDal("DbDal"))
            {
                pDokText.Name = pNewName;
                pDokText.Text = pNewText;
                pDokText.Standard = pSetAsStandard;
                DokTextDal.Update(pDokText, vDbDal);
            }
            if (pSetAsStandard)
                DokTextDal.SetDefault(pDokText, pDokumentTyp, pDokumentTextTyp);
        }

        public static async Task UpdateAsync(DokText pDokText, string pNewName, string pNewText, bool pSetAsStandard,
            DokumentTyp pDokumentTyp, DokumentTextTyp pDokumentTextTyp)
        {
            await Task.Run(() => Update(pDokText, pNewName, pNewText, pSetAsStandard, pDokumentTyp, pDokumentTextTyp));
        }

        /// <summary>
        /// SaveChanges runs even when no matching row exists; in that case nothing is written.
        /// </summary>
        public static void SetVersionDokText(string text)
        {
            using (DbDal vDbDAl = new DbDal("DbDal"))
            {
                // The version row is identified by DokumentTyp 99 together with the name
                // "UpdateDBVersion".
                DokText Vresult = vDbDAl.DokTexte.Where(x => x.DokumentTyp == 99 && x.Name == "UpdateDBVersion").FirstOrDefault();
                if (Vresult != null)
                {
                    Vresult.Text = text;
                }
                vDbDAl.SaveChanges();
            }
        }

        public static DokText GetVersionDokText()
        {
            DokText Vresult;
            using (DbDal vDbDAl = new DbDal("DbDal"))
            {
                // Returns null when no such row exists. The entity is returned after its context
                // has been disposed.
                Vresult = vDbDAl.DokTexte.Where(x => x.DokumentTyp == 99 && x.Name == "UpdateDBVersion").FirstOrDefault();
            }
            return Vresult;
        }

        /// <summary>
        /// Makes pDokText the only standard text among those with the same document and text type.
        /// The other texts of that type are loaded with Standard cleared, and all of them are saved
        /// together through Update. A null pDokText does nothing.
        /// </summary>
        public static void SetDefault(DokText pDokText, DokumentTyp pDokumentTyp, DokumentTextTyp pDokumentTextTyp, DbDal pCtx = null)
        {
            if (pDokText != null)
            {
                DbDal vDbDal = null;
                try
                {
                    vDbDal = pCtx ?? new DbDal("DbDal");
                    DokText vSelectedDokText =
                        vDbDal.DokTexte.FirstOrDefault(x => x.ID == pDokText.ID);
                    List<DokText> vList =
                        vDbDal.DokTexte.Where(x =>
                            x.DokumentTyp == (int)pDokumentTyp && x.TextTyp == (int)pDokumentTextTyp &&
                            x.ID != pDokText.ID).ToList();
                    foreach (DokText vDokText in vList)
                    {
                        vDokText.Standard = false;
                    }

                    if (vSelectedDokText != null) vSelectedDokText.Standard = true;
                    // Union merges the selected text with the others, which already exclude its
                    // ID, so each row is upserted once.
                    DokTextDal.Update(new List<DokText> { vSelectedDokText }.Union(vList), vDbDal);
                }
                catch (Exception pException)
                {
                    Common.LogException(pException);
                }
                finally
                {
                    if (pCtx == null) vDbDal?.Dispose();
                }
            }
        }
    }
}
