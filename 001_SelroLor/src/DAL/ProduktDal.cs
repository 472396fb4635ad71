/*
 * Provides data access and import routines for Produkt rows. The shared counter
 * AppSettings.Produktnummer holds the next product number: CreateDefault takes it and increments
 * it. Delete, restore, removal and the full reset set it again from the remaining products, or to
 * 1. Most methods accept an optional DbDal; when it is null they create one and dispose it.
 * Settings are often saved through the same context before SaveChanges. The import helpers work
 * with a BackgroundWorker and report progress as ImportState, or report errors as
 * DatanormUserState. Entries in the in-memory AppData.ProduktList are removed or reset after
 * physical deletes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Migrations;
using System.Data.Entity.SqlServer;
using System.Data.SqlServerCe;
using System.IO;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using SelroLor.AppDataSettings;
using SelroLor.Import;
using SelroLor.Konfig;

using ErikEJ.SqlCe;

namespace SelroLor.DAL
{
    public static class ProduktDal
    {
	    #region Read
	    /// <summary>
	    /// Returns all products, or only those changed at or after pLastDateRefreshed. On an
	    /// exception it logs the error and returns null.
	    /// </summary>
	    public static List<Produkt> Read(DateTime? pLastDateRefreshed, DbDal pCtx = null)
	    {
		    Common.Dbg("ProduktDal Read 1");
		    List<Produkt> vRetListe = null;
		    DbDal vDal = null;
		    try
		    {
			    vDal = pCtx ?? new DbDal();
			    // With proxies disabled, the returned entities are plain objects without lazy
			    // loading. The setting also stays on a caller-supplied context.
			    vDal.Configuration.ProxyCreationEnabled = false;
			    var vList = vDal.Produkte.AsQueryable();
			    if (pLastDateRefreshed != null)
			    {
				    vList = vList.Where(pX => pX.LastDateChanged >= pLastDateRefreshed);
			    }

			    vRetListe = vList.ToList();

		    }
		    catch (Exception e)
		    {
			    Common.LogException(e);
		    }
		    finally
		    {
			    if (pCtx == null)
			    {
				    vDal?.Dispose();
			    }
		    }

		    Common.Dbg("ProduktDal Read 2");
		    return vRetListe;
	    }


	    public static async Task<List<Produkt>> ReadAsync(DateTime? pLastDateRefreshed, DbDal pCtx = null)
		{
			return await Task.Run(() => Read(pLastDateRefreshed, pCtx));
		}
		#endregion

		#region Update
		/// <summary>
		/// Stamps LastDateChanged, inserts or updates the product by key, and saves at once. Unlike
		/// Read, it logs and then rethrows errors.
		/// </summary>
		public static void Update(Produkt pProdukt, DbDal pCtx = null)
		{
			Common.Dbg("ProduktDal Update 1");

			DbDal vDal = null;
			try
			{
				vDal = pCtx ?? new DbDal();
				pProdukt.LastDateChanged = DateTime.Now;
				vDal.Produkte.AddOrUpdate(pProdukt);
				
				vDal.SaveChanges();
			}
			catch (Exception e)
			{
				Common.LogException(e);
				throw;
			}
			finally
			{
				if (pCtx == null)
				{
					vDal?.Dispose();
				}
			}


			Common.Dbg("ProduktDal Update 2");
		}


		public static async Task UpdateAsync(Produkt pProdukt, DbDal pCtx = null)
		{
			await Task.Run(() => Update(pProdukt, pCtx));
		}
		#endregion

		#region Delete
		/// <summary>
		/// Soft delete: it sets Status to DELETED and saves through Update on the given context.
		/// </summary>
		public static void Delete(DbDal pCtx, Produkt pProdukt)
		{
			if (pProdukt.Nummer - 1 == AppSettings.Produktnummer)
			{
				AppSettings.Produktnummer--;
			}
			Common.Dbg("Delete 1");
			pProdukt.Status = (int) ModelBase<int>.ModelStatus.DELETED;
			Update(pProdukt, pCtx);
			Common.Dbg("Delete 2");
		}

		/// <summary>
		/// Saves each product's deletion one at a time on one shared context. It then sets the
		/// counter to the highest number in the filtered cache plus 1; for example, a maximum of 41
		/// gives 42, and an empty cache gives 1.
		/// </summary>
		public static async Task DeleteAsync(IEnumerable<Produkt> pProduktList)
		{
			await Task.Run(() =>
							{
								using (var vDal = new DbDal())
								{
									vDal.Configuration.AutoDetectChangesEnabled = false;
									foreach (Produkt vProdukt in pProduktList)
									{
										Delete(vDal, vProdukt);
									}

									vDal.SaveChanges();
									//Max nummer ermitteln
									AppSettings.Produktnummer = (AppData.ProduktListFilterd.OrderByDescending(pX => pX.Nummer).FirstOrDefault()?.Nummer ?? 0) + 1;
									AppSettings.Save(vDal);
								}
							});
		}

        public static async Task DeletePhysicalAsync(IEnumerable<Produkt> pProdukts)
        {
	        await Task.Run(() =>
	        {
		        using (var vDal = new DbDal())
		        {
			        // The input is materialized once, because it is enumerated twice: once for the
			        // database and once for the cache.
			        var vList = pProdukts as IList<Produkt> ?? pProdukts.ToList();
			        foreach (Produkt vProd in vList)
			        {
				        // Position and Lieferanten are loaded so that clearing them drops the
				        // relationships along with the product row.
				        Produkt vP = vDal.Produkte.Include(pX => pX.Position).Include(pX => pX.Lieferanten).FirstOrDefault(pX => pX.ID == vProd.ID);
				        if (vP != null)
				        {
					        vP.Position.Clear();
							vP.Lieferanten.Clear();
					        vDal.Produkte.Remove(vP);
				        }
			        }

			        vDal.SaveChanges();
			        foreach (Produkt vProdukt in vList)
			        {
				        // Cache entries are removed only after SaveChanges has succeeded.
				        AppData.ProduktList.Remove(vProdukt.ID);
			        }
		        }
	        });
        }


        /// <summary>
        /// Runs each line of the script file as a separate SQL command, then empties the cache and
        /// resets the counter to 1.
        /// </summary>
        public static void DeleteAllProdukts(IEnumerable<Produkt> pProdukts)
        {
	        var vCmdLines = File.ReadAllLines(Extensions.GetDatabasePath(@"deleteProduktScript.sql"));
	        using (var vDal = new DbDal())
	        {
		        foreach (var vCommand in vCmdLines)
		        {
			        vDal.Database.ExecuteSqlCommand(vCommand);
		        }
	        }

	        AppData.ProduktList.Load(new List<Produkt>());
	        AppSettings.Produktnummer = 1;
	        AppSettings.Save(null);
        }
        #endregion

        #region Create
        /// <summary>
        /// Inserts a default product and saves it together with the advanced counter.
        /// </summary>
        public static Produkt Create(DbDal pCtx = null)
		{
			Common.Dbg("ProduktDal Create 1");
			Produkt vProdukt = null;
			DbDal vDal = null;
			try
			{
				vDal = pCtx ?? new DbDal();
				vProdukt = CreateDefault();
				vDal.Produkte.Add(vProdukt);
				AppSettings.Save(vDal);
				vDal.SaveChanges();
			}
			catch (Exception e)
			{
				Common.LogException(e);
				// On failure the unsaved product is detached, so later saves on a shared context
				// do not retry it. The counter is stepped back by the number CreateDefault
				// consumed.
				if (vDal != null && vProdukt != null)
				{
					vDal.Entry(vProdukt).State = System.Data.Entity.EntityState.Detached;
					AppSettings.Produktnummer--;
				}
				throw;
			}
			finally
			{
				if (pCtx == null)
				{
					vDal?.Dispose();
				}
			}

			Common.Dbg("ProduktDal Create 2");
			return vProdukt;
		}

		public static async Task<Produkt> CreateAsync(DbDal pCtx = null)
		{
			return await Task.Run(() => Create(pCtx));
		}

		/// <summary>
		/// Takes the current counter value as Nummer and then increments it; a counter of 42 yields
		/// product 42 and leaves 43. The remaining fields come from settings defaults.
		/// </summary>
		public static Produkt CreateDefault()
		{
			Produkt vProdukt = new Produkt()
			{
				ID = Guid.NewGuid(),
				Nummer = AppSettings.Produktnummer++
			};
			var vNow = DateTime.Now;
			vProdukt.LastDateChanged = vNow;
			vProdukt.Registerdatum = vNow;
			vProdukt.Name = DalHelpers.MakeName(AppSettings.Produkttext, vProdukt.Nummer, DateTime.Now);
			vProdukt.Gesperrt = false;
			vProdukt.Ust = AppSettings.StandardUst;
			vProdukt.Lager = AppSettings.UsesLager;
			vProdukt.Bestand = AppSettings.BestandDefault;
			vProdukt.Minimalbestand = AppSettings.MinimalbestandDefault;
			vProdukt.Maximalbestand = AppSettings.MaximalbestandDefault;

			return vProdukt;
		}
		#endregion

		#region Restore
		/// <summary>
		/// Sets each non-null product back to NORMAL and saves it. After the cache refresh, the
		/// counter is recomputed from the highest cached number plus 1.
		/// </summary>
		public static async Task RestoreAsync(IEnumerable<Produkt> pProdukts)
		{
			await Task.Run(() =>
			{
				using (var vDal = new DbDal())
				{
					vDal.Configuration.AutoDetectChangesEnabled = false;
					foreach (Produkt vProdukt in pProdukts)
					{
						if (vProdukt != null)
						{
							vProdukt.Status = (int) Produkt.ModelStatus.NORMAL;
							Update(vProdukt, vDal);
						}
					}

					vDal.SaveChanges();
				}
			});

			await AppData.RefreshAsync(AppData.CacheToRefresh.Produkt);
			AppSettings.Produktnummer = (AppData.ProduktListFilterd.OrderByDescending(pX => pX.Nummer).FirstOrDefault()?.Nummer ?? 0) + 1;
			AppSettings.Save(null);
        }
		#endregion

		#region Copy

		/// <summary>
		/// Always saves a new product with a fresh number. With pCopyOnlyFieldsFromOrignial the
		/// name is copied as is and suppliers are skipped; otherwise the name gets the "Kopie von "
		/// prefix and the same supplier objects are linked. A null original saves a plain default
		/// product.
		/// </summary>
		public static Produkt Copy(Produkt pOriginal, bool pCopyOnlyFieldsFromOrignial = false)
		{
			var vProdukt = CreateDefault();
			if (pOriginal != null)
			{
				if (pCopyOnlyFieldsFromOrignial)
				{
					vProdukt.Name = pOriginal.Name;
				}
				else
				{
					vProdukt.Name = "Kopie von " + pOriginal.Name;
					pOriginal.Lieferanten.ToList().ForEach(pX => vProdukt.Lieferanten.Add(pX));
				}

				vProdukt.Kategorie = pOriginal.Kategorie;
				vProdukt.Einheit = pOriginal.Einheit;
				vProdukt.Nettopreis = pOriginal.Nettopreis;
				vProdukt.Ust = pOriginal.Ust;
				vProdukt.Barcode = pOriginal.Barcode;
				vProdukt.Kommentar = pOriginal.Kommentar;
				vProdukt.Beschreibung = pOriginal.Beschreibung;
				vProdukt.Lager = pOriginal.Lager;
				vProdukt.Bestand = pOriginal.Bestand;
                vProdukt.Minimalbestand = pOriginal.Minimalbestand;
                vProdukt.Maximalbestand = pOriginal.Maximalbestand;
				vProdukt.Minimalpreis = pOriginal.Minimalpreis;
				vProdukt.Maximalpreis = pOriginal.Maximalpreis;
				vProdukt.Maximalerrabatt = pOriginal.Maximalerrabatt;
				vProdukt.Einkaufspreis = pOriginal.Einkaufspreis;
				vProdukt.Feld1 = pOriginal.Feld1;
				vProdukt.Feld2 = pOriginal.Feld2;
				vProdukt.Feld3 = pOriginal.Feld3;
				vProdukt.Feld4 = pOriginal.Feld4;
				vProdukt.Feld5 = pOriginal.Feld5;
				vProdukt.Zahl1 = pOriginal.Zahl1;
				vProdukt.Zahl2 = pOriginal.Zahl2;
				vProdukt.Zahl3 = pOriginal.Zahl3;
				vProdukt.Zahl4 = pOriginal.Zahl4;
				vProdukt.Zahl5 = pOriginal.Zahl5;
				vProdukt.Bild = pOriginal.Bild;
				vProdukt.Artikelnummer = pOriginal.Artikelnummer;

				vProdukt.Anhang = pOriginal.Anhang;
				vProdukt.StueckListe = pOriginal.StueckListe;
				vProdukt.RtfText = pOriginal.RtfText;
			}

			using (var vDal = new DbDal())
			{
				// Suppliers come from another context. Attaching them marks them as existing, so
				// saving the copy does not insert them again.
				foreach (var vLieferant in vProdukt.Lieferanten)
				{
					vDal.Set<Kunde>().Attach(vLieferant);
				}
				vDal.Produkte.AddOrUpdate(vProdukt);
				AppSettings.Save(vDal);
				vDal.SaveChanges();
			}

			return vProdukt;
		}


		public static async Task<Produkt> CopyAsync(Produkt pProduktFrom)
		{
			return await Task.Run(() => Copy(pProduktFrom));
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Sets the counter to the highest number among the products that are not deleted, plus 1.
		/// With none left, Max yields null and the counter becomes 1. pSaveToDb false leaves the
		/// change in memory only.
		/// </summary>
		public static void UpdateProduktNummer(DbDal pCtx, bool pSaveToDb = true)
		{
			Common.Dbg("UpdateProduktNummer 1");
			DbDal vDal = null;
			try
			{
				vDal = pCtx ?? new DbDal();
				vDal.Configuration.AutoDetectChangesEnabled = false;

				var vList = Read(null, vDal)
					.Where(pX => pX.Status != (int) ModelBase<int>.ModelStatus.DELETED)
					.ToList();
				AppSettings.Produktnummer = (vList.Max(pX=>pX.Nummer) ?? 0)+1;
				if (pSaveToDb)
				{
					AppSettings.Save(vDal);

					vDal.SaveChanges();
				}

			}
			catch (Exception e)
			{
				Common.LogException(e);
			}
			finally
			{
				if (pCtx == null)
				{
					vDal?.Dispose();
				}
			}
			Common.Dbg("UpdateProduktNummer 2");

		}


		/// <summary>
		/// Returns the product's suppliers. An unknown product yields an empty list.
		/// </summary>
		public static List<Kunde> LoadProduktKunden(Produkt pProdukt)
		{

			using (var vDal = new DbDal())
			{
				var  vP = vDal.Produkte.Include(pX => pX.Lieferanten).FirstOrDefault(pX => pX.ID == pProdukt.ID);

				if (vP?.Lieferanten != null)
				{
					return vP.Lieferanten.ToList();
				}
                return new List<Kunde>();
			}
		}

        /// <summary>
        /// Bulk-inserts the table into Produkte, mapping each column to the database column with
        /// the same name, so column names must match. The handler fires every 100 rows. Errors go
        /// to the worker as a message instead of being thrown.
        /// </summary>
        public static void InsertProdukts(DataTable pTable, BackgroundWorker pWorker, EventHandler<SqlCeRowsCopiedEventArgs> pHandler)
        {
	        using (var vBulkCopy = new SqlCeBulkCopy(new EntityConnectionStringBuilder(DbHelpers.GetConnectionString()).ProviderConnectionString))
	        {
		        vBulkCopy.DestinationTableName = "Produkte";
		        foreach (DataColumn vColumn in pTable.Columns)
		        {
			        SqlCeBulkCopyColumnMapping vC = new SqlCeBulkCopyColumnMapping(vColumn.ColumnName, vColumn.ColumnName);
			        vBulkCopy.ColumnMappings.Add(vC);
		        }

		        vBulkCopy.RowsCopied += pHandler;
		        vBulkCopy.NotifyAfter = 100;


		        try
		        {
			        if (DbHelpers.RunSqlCompact) vBulkCopy.WriteToServer(pTable);
			        else DalHelpers.WriteToSqlServer(pTable, vBulkCopy.DestinationTableName, vBulkCopy.NotifyAfter, pHandler);
		        }
		        catch (Exception e)
		        {
			        pWorker.ReportProgress(0, new DatanormImportPage.DatanormUserState {Text = e.Message});
		        }
	        }
        }



        /// <summary>
        /// Removes every product and its Position and Lieferanten relationships, reports progress
        /// once per product, resets the counter to 1, and saves once at the end.
        /// </summary>
        public static void RemoveOldValues(BackgroundWorker pWorker)
        {
	        using (var vDal = new DbDal())
	        {
		        var vList = vDal.Produkte.ToList();
		        int vCount = 0;
		        int vTotal = vList.Count;
				foreach (var vP in vList)
				{
					vP.Position.Clear();
					vP.Lieferanten.Clear();
					vDal.Produkte.Remove(vP);
					vCount++;
					var vInfoText = $"{vCount} von {vTotal} Produkte wurden gelöscht.";
					pWorker.ReportProgress(0, new ImportState(vCount, vTotal, vInfoText));
				}

                AppSettings.Produktnummer = 1;
				vDal.SaveChanges();
				AppSettings.Save(vDal);
				pWorker.ReportProgress(0, new ImportState(0, 0, "Die Datensätze wurden erfolgreich gelöscht."));
			}
        }

        /// <summary>
        /// Imports rows one by one. When pUpdateOld is set and the "Nummer" mapping holds an
        /// integer, the matching product is updated. Otherwise Create adds a new product and saves
        /// it at once.
        /// </summary>
        public static void CreateAndUpdateProdukts(DoWorkEventArgs pE, DataTable pData, BackgroundWorker pWorker, bool pUpdateOld, List<ImportFieldsMappingItem> pMappingList, bool pIgnoreErrors)
        {
	        using (var vDal = new DbDal())
	        {
		        int vCount = 0;
		        int vTotal = pData.Rows.Count;
		        foreach (DataRow vRow in pData.Rows)
		        {
			        // On cancellation it returns early, and edits made since the last SaveChanges
			        // on this context are not written.
			        if (pWorker.CancellationPending)
			        {
				        pWorker.ReportProgress(0, new ImportState(0, 0, "Abbruch durch Benutzer."));
				        pE.Cancel = true;
				        return;
			        }

					Produkt vProdukt = null;
					if (pUpdateOld)
					{
						ImportFieldsMappingItem vMapping = pMappingList.FirstOrDefault(pX => pX.Name == "Nummer");
						if (vMapping != null && !string.IsNullOrEmpty(vMapping.Field) && vRow[vMapping.Field] != DBNull.Value && vRow[vMapping.Field].ToNullString() != string.Empty)
						{
							
							int vNummer;
							var vValue = vRow[vMapping.Field].ToNullString();
							if (int.TryParse(vValue, out vNummer))
							{
								vNummer = Convert.ToInt32(vRow[vMapping.Field]);
								vProdukt = vDal.Produkte.FirstOrDefault(pX => pX.Nummer == vNummer);
							}
							else if (!pIgnoreErrors)
							{
								// Non-numeric numbers stop the import unless pIgnoreErrors is set;
								// in that case the row becomes a new product.
								throw new Exception($"Der Text: {vValue} kann nicht in eine Nummer konvertiert werden.");
							}
							
						}
					}

					if (vProdukt == null)
					{
						vProdukt = Create(vDal);
					}

					vProdukt.LastDateChanged = DateTime.Now;
			        
			        bool vPreisImportiert = false;
			        foreach (var vMapping in pMappingList)
			        {
				        if (!string.IsNullOrEmpty(vMapping.Field) && vRow[vMapping.Field] != DBNull.Value  )
				        {
					        var vObject = vRow[vMapping.Field];
					        vPreisImportiert |= vMapping.Name == nameof(Produkt.Nettopreis);
							var vString = vObject.ToString();
					        // RTF values are stored as their plain text.
					        if (RtfHelpers.IsRtfText(vString))
					        {
						        vProdukt.SetPropertyWert(vMapping.Name, RtfHelpers.GetPlainTextFromRtf(vString), pIgnoreErrors);
					        }
					        else
					        {
								vProdukt.SetPropertyWert(vMapping.Name, vRow[vMapping.Field], pIgnoreErrors);
					        }
				        }
			        }

			        // Imported gross prices are converted to net: with Ust 0.19, a price of 119
			        // becomes 119 / 1.19 = 100.
			        if(AppSettings.PreiseSindBrutto && vPreisImportiert)
					vProdukt.Nettopreis = vProdukt.Nettopreis / (1 + (vProdukt.Ust ?? 0));
			        vCount++;

			        // Saves and reports every CommitRowCount rows. The final save after the loop
			        // covers the rest.
			        if (vCount%AppSettings.CommitRowCount == 0)
			        {
				        var vInfoText = $"Es wurden {vCount} von {vTotal} Datensätzen importiert.";
				        pWorker.ReportProgress(0, new ImportState(vCount, vTotal, vInfoText));
				        vDal.SaveChanges();
			        }
		        }
		        var vInfoText2 = $"Es wurden {vCount} von {vTotal} Datensätzen importiert.";
		        pWorker.ReportProgress(0, new ImportState(vCount, vTotal, vInfoText2));
		        vDal.SaveChanges();
	        }
        }

        #endregion
    }
}
