/*
 * Reads Einstellung rows from a DbDal context, either all of them or only those changed since a
 * given time, and deletes extra rows that share a Name. Read uses a context passed in by the
 * caller, or else opens and disposes its own. ReadAsync only wraps Read in a task. The duplicate
 * cleanup keeps the newest row for each name and removes the rest in one save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Data.Entity;
using SelroLor.Konfig;

namespace SelroLor.DAL
{
    public static class EinstellungDal
    {
        /*************************************************************************************************
        * Settings
        *************************************************************************************************/
        public static List<Einstellung> Read(DateTime? pLastDateRefreshed, DbDal vCtx = null)
        {
            Common.Dbg("EinstellungDal Read 1");
            List<Einstellung> vRetVal = null;
            DbDal vMyCtx = null;
            try
            {
                // A context passed in by the caller is used as is; only a context opened here is
                // disposed below.
                vMyCtx = vCtx ?? new DbDal("DbDal");
                IQueryable<Einstellung> vLst = vMyCtx.Einstellungen;
                // The filter includes its boundary (>=), so a row changed exactly at the refresh
                // time is returned again; null returns all rows.
                if(pLastDateRefreshed.HasValue)
                    vLst = vLst.Where(pX => pX.LastDateChanged >= pLastDateRefreshed);
                vRetVal = vLst.ToList();
            }
            catch(Exception vEx)
            {
                // Errors are logged and swallowed, so the caller gets null instead of an
                // exception.
                Common.LogException(vEx);
            }
            finally
            {
                if (vCtx == null)
                    vMyCtx?.Dispose();
            }

            Common.Dbg("EinstellungDAL Read 2");
            return vRetVal;
        }

        public static async Task<List<Einstellung>> ReadAsync(DateTime? pLastDateRefreshed, DbDal vCtx = null)
        {
            // Read runs on the thread pool, so a context the caller passes in is used from that
            // thread.
            return await Task.Run(() => Read(pLastDateRefreshed, vCtx));
        }

        /// <summary>
        /// recently introduced duplicates in property Einstellungen may need to be deleted
        /// </summary>
        public static void DeleteDuplicateEinstellungenKeys()
        {
            using(var vCtx = new DbDal("DbDal"))
            {
                //see StackO: How to delete duplicates but one
                var vQuery = vCtx.Einstellungen.GroupBy(a => new { a.Name }).Where(a => a.Count() > 1).SelectMany(x => x.ToList()).OrderBy(z => z.Name).ToList();
                // vQuery holds every row whose Name occurs more than once, oldest and newest
                // alike.
                if(vQuery.Any())
                {
                    var vGroupList = from tmpEinst in vCtx.Einstellungen
                         group tmpEinst by tmpEinst.Name
                            into grp
                         where grp.Count() > 1
                         select
                             new {
                                 // For each duplicated name, the row with the latest
                                 // LastDateChanged is chosen to stay.
                                 Key=grp.Key,
                                 Item=(from y in grp
                                       orderby y.LastDateChanged descending
                                      select y).FirstOrDefault()
                         };

                    var vStay = vGroupList.Select(z => z.Item).ToList();
                    // For example, three rows named A dated 1, 2 and 3 keep the row dated 3 and
                    // delete those dated 1 and 2.
                    var vToDelete = vQuery.Except(vStay).ToList();
                    if(vToDelete.Any())
                    {
                        foreach(var vX in vToDelete)
                        {
                            vCtx.Einstellungen.Remove(vX);
                        }
                        vCtx.SaveChanges();
                    }
                }
            }
        }
    }
}
