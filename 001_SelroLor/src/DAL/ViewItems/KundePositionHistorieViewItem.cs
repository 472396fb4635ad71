/*
 * Pairs one Dokument with one of its Positions as a row of a customer's position history. At
 * construction it resolves the Kunde and fixes the document type name and the status. Revenue
 * figures and the service date are computed on each read from the referenced Position and
 * Dokument.
 */
using SelroLor.Konfig;
using System;
using System.Collections.Generic;

namespace SelroLor.DAL.ViewItems
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{Dokument.Nummer} {Dokument.Name} {Dokument.ID}")]
    public class KundePositionHistorieViewItem
    {
        public KundePositionHistorieViewItem(Dokument pDokument, Position pPosition)
        {
            Dokument = pDokument;
            Position = pPosition;
            // If the navigation property is null, the customer is looked up in AppData.KundeList
            // by KundeID.
            Kunde    = pDokument.Kunde ?? AppDataSettings.AppData.KundeList.Get(pDokument.KundeID);

            // Runs only once, so later changes to Dokument do not update DokumentBezeichnung,
            // StatusText or Status.
            SetValue(Dokument);
        }

         public Dokument Dokument { get; set; }
         public Kunde    Kunde    { get; set; }
         /// <summary>
         /// Not assigned by the constructor, so it stays null unless a caller sets it.
         /// </summary>
         public Produkt  Produkt  { get; set; }
         public Position Position { get; set; }

         private void SetValue(Dokument pDokument)
         {
             if (pDokument.Typ.HasValue)
             {
                 DokumentBezeichnung = ((DokumentTyp)pDokument.Typ.Value).GetName();
             }

             if (pDokument.Status.HasValue)
             {
                 //*** Wenn Mahnung Bezeichnung tauschen
                 var statusNeu = Common.DokumentStatusToDokumentStatus((DokumentStatus)pDokument.Status.Value, pDokument.Nextmahnung);

                 StatusText = statusNeu.ToString();
                 Status     = (int)statusNeu;
             }
         }

         public string    DokumentBezeichnung { get; set; }
         public string    StatusText          { get; set; }
         public int?      Status              { get; set; }
         /// <summary>
         /// A null Menge counts as 1: Menge null with PreisRabattiert 50 gives 50, and Menge 3
         /// gives 150. A null price yields null.
         /// </summary>
         public decimal?  Umsatz              { get { return Position.Menge.GetValueOrDefault(1) * Position.PreisRabattiert; } }
         public decimal?  UmsatzNetto         { get { return Position.Menge.GetValueOrDefault(1) * Position.NettoRabattiert; } }
         public decimal?  UmsatzBrutto        { get { return Position.Menge.GetValueOrDefault(1) * Position.BruttoRabattiert; } }
         /// <summary>
         /// The first non-null value among Leistungsdatum, LeistungsdatumBis and Datum is used, and
         /// the result is null if Dokument is null.
         /// </summary>
         public DateTime? Leistungsdatum      { get { return Dokument?.Leistungsdatum ?? Dokument?.LeistungsdatumBis ?? Dokument?.Datum; } }
    }
}
