/*
 * Defines the stored recurrence entity, which is linked to one Dokument, and its static
 * data-access helpers. Read and Update use the caller's DbDal when one is given; otherwise they
 * create a context and dispose it themselves. Create and PhysicalDelete always open their own
 * context. Delete only marks the row as deleted through Update. AddInterval is pure date
 * arithmetic over the interval names stored in IntervalTyp. The Async variants run the matching
 * synchronous method on the thread pool.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Threading.Tasks;
using SelroLor.AppDataSettings;
using SelroLor.Konfig;

namespace SelroLor.DAL
{
	/// <summary>
	/// Entity for one recurrence definition. IntervalTyp holds the enum name as text, which
	/// AddInterval matches against.
	/// </summary>
	public class Wiederholung
	{
		#region Properties
		public Guid ID { get; set; }
		public DateTime? LastDateChanged { get; set; }
		public DateTime? Von { get; set; }
		public DateTime? BisDatum { get; set; }
		public int? BisAnzahl { get; set; }
		public int? Interval { get; set; }
		public string IntervalTyp { get; set; }
		public DateTime? LetzteBisDatum { get; set; }
		public int? LetzteBisAnzahl { get; set; }
		public string KundenGruppe { get; set; }
		public bool IstAktiv { get; set; }
		public string Betreff { get; set; }
		public int? Typ { get; set; }
		public Guid Dokument_ID { get; set; }
		public int? Status { get; set; }
		#endregion

		#region Navigationen
		public virtual Dokument Dokument { get; set; }
		#endregion
	}

	public static class WiederholungDal
	{
		#region Read


		/// <summary>
		/// Returns all rows, or only those changed at or after pLastDateRefreshed. Exceptions are
		/// logged and not rethrown, so a failed read returns null rather than a list.
		/// </summary>
		public static List<Wiederholung> Read(DateTime? pLastDateRefreshed, DbDal pCtx = null)
		{
			Common.Dbg("BuchungDal Read 1");

			List<Wiederholung> vBuchungen = null;
			DbDal vDal = null;
			try
			{
				vDal = pCtx ?? new DbDal();
				var vList = vDal.Wiederholungen.AsQueryable();
				if (pLastDateRefreshed != null)
				{
					vList = vList.Where(pX => pX.LastDateChanged >= pLastDateRefreshed);
				}

				vBuchungen = vList.ToList();

			}
			catch (Exception e)
			{
				Common.LogException(e);
			}
			finally
			{
				// A context passed in by the caller stays open, since the caller owns it.
				if (pCtx == null)
				{
					vDal?.Dispose();
				}
			}

			Common.Dbg("BuchungDal Read 2");
			return vBuchungen;
		}


		public static async Task<List<Wiederholung>> ReadAsync(DateTime? pLastDateRefreshed, DbDal vCtx = null)
		{
			return await Task.Run(() => Read(pLastDateRefreshed, vCtx));
		}
		#endregion



		#region Create
		/// <summary>
		/// Builds a default recurrence, optionally links it to the given document, and saves it in
		/// a context of its own.
		/// </summary>
		public static Wiederholung Create(Dokument pDokument = null)
		{
			Wiederholung vWiederholung;
			using (var vDal = new DbDal())
			{
				vWiederholung = CreateDefault();
				if (pDokument != null)
				{
					// The document is loaded through this same context, so Add treats it as an
					// existing row instead of inserting a second copy.
					var vDok = vDal.Dokumente.FirstOrDefault(x => x.ID == pDokument.ID);
					if (vDok != null)
					{
						vWiederholung.Dokument = vDok;
						vWiederholung.Betreff = vDok.Betreff;
					}
				}

				vDal.Wiederholungen.Add(vWiederholung);
				// Settings are handed the same context before SaveChanges, so they are written in
				// the same save.
				AppSettings.Save(vDal);
				vDal.SaveChanges();
			}

			return vWiederholung;
		}

		public static async Task<Wiederholung> CreateAsync()
		{
			return await Task.Run(() => Create());
		}


		/// <summary>
		/// The default is a monthly interval of 1 that starts today at midnight, with BisAnzahl 1
		/// and LetzteBisAnzahl 0.
		/// </summary>
		public static Wiederholung CreateDefault(bool pIsActive = true)
		{
			return new Wiederholung
			{
				ID = Guid.NewGuid(),
				IstAktiv = pIsActive,
				LastDateChanged = DateTime.Now,
				Von = DateTime.Now.Date,
				LetzteBisAnzahl = 0,
				BisAnzahl = 1,
				Typ = 1,
				IntervalTyp = Enum.GetName(typeof(WiederholungIntervalTyp), WiederholungIntervalTyp.Monat),
				Interval = 1,
			};
		}
		#endregion



		#region Update
		/// <summary>
		/// Stamps LastDateChanged so incremental Read calls pick up the row, then inserts or
		/// updates it by key. Failures are logged only.
		/// </summary>
		public static void Update(Wiederholung pWiederholung, DbDal pCtx = null)
		{
			Common.Dbg("WiederholungDal Update 1");

			DbDal vDal = null;
			try
			{
				vDal = pCtx ?? new DbDal();
				pWiederholung.LastDateChanged = DateTime.Now;
				vDal.Wiederholungen.AddOrUpdate(pWiederholung);
				vDal.SaveChanges();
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


			Common.Dbg("WiederholungDal Update 2");
		}


		public static async Task UpdateAsync(Wiederholung pBuchung, DbDal pDal)
		{
			await Task.Run(() => Update(pBuchung, pDal));
		}
		#endregion

		#region Delete

		public static void PhysicalDelete(Wiederholung pWiederholung)
		{
			using (var vDal = new DbDal())
			{
				var vWiederholung = vDal.Wiederholungen.FirstOrDefault(pX => pX.ID == pWiederholung.ID);
				if (vWiederholung != null)
				{
					vDal.Wiederholungen.Remove(vWiederholung);
				}

				vDal.SaveChanges();
			}
		}

		/// <summary>
		/// Soft delete: the row stays in the table with Status set to DELETED. Without a context,
		/// Update opens its own.
		/// </summary>
		public static void Delete(Wiederholung pWiederholung, DbDal pCtx = null)
		{
			Common.Dbg("Delete Wiederholung 1");
			pWiederholung.Status = (int) ModelBase<int>.ModelStatus.DELETED;
			Update(pWiederholung, pCtx);
			Common.Dbg("Delete Wiederholung 2");
		}

		public static async Task PhysicalDeleteAsync(Wiederholung pBuchung)
		{
			await Task.Run(() => PhysicalDelete(pBuchung));
		}

		public static async Task DeleteAsync(Wiederholung pBuchung)
		{
			await Task.Run(() => Delete(pBuchung));
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Moves pStartDate by pMulitplier times pInterval units, and a null interval counts as 1.
		/// Example: multiplier 2, interval 3, "Woche" gives 2*3*7 = 42 days. "Monat" from Jan 31
		/// lands on the last day of February, because AddMonths clamps the day. An unknown type
		/// returns the start date unchanged.
		/// </summary>
		public static DateTime AddInterval(int pMulitplier, DateTime pStartDate, string pIntervalTyp, int? pInterval)
		{
			var vDatum = pStartDate;

			var vMultiplicationFactor = pMulitplier * (pInterval ?? 1);

			switch (pIntervalTyp)
			{
				case "Tag":
					vDatum = pStartDate.AddDays(vMultiplicationFactor);
					break;
				case "Woche":
					vDatum = pStartDate.AddDays(vMultiplicationFactor * 7);
					break;
				case "Monat":
					vDatum = pStartDate.AddMonths(vMultiplicationFactor);
					break;
				case "Quartal":
					vDatum = pStartDate.AddMonths(vMultiplicationFactor * 3);
					break;
				case "Jahr":
					vDatum = pStartDate.AddYears(vMultiplicationFactor);
					break;
			}

			return vDatum;
		}
		#endregion
	}
}
