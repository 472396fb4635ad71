/*
 * Builds one flat, serializable row that describes a single document position for a product
 * history view. The constructor renews the position's prices and takes the product that was passed
 * in or looks it up by ProduktID. It then finds the owning document and its customer in the global
 * AppData lists and copies position, product and document values into plain properties. If no
 * document matches the position's DokumentID, only Produkt, Dokument (null) and Kunde are set and
 * every other property keeps its default. Revenue, margin and service date are computed on each
 * read from the copied values.
 */
using System;
using System.Diagnostics;
using System.Linq;
using SelroLor.AppDataSettings;
using SelroLor.Konfig;

namespace SelroLor.DAL.ViewItems
{
    [Serializable]
    [DebuggerDisplay("{Position} {DokumentNummer} {DokumentDatum}")]
    public class ProduktPositionHistorieViewItem
    {
        /// <summary>
        /// Passes a null product, so the product is looked up from the position's ProduktID.
        /// </summary>
        public ProduktPositionHistorieViewItem(Position pPosition, int pSortId) : this(pPosition, pSortId, null)
        {
        }

        public ProduktPositionHistorieViewItem(Position pPosition, int pSortId, Produkt pProdukt)
        {

            // Prices are renewed before BruttoRabattiert, NettoRabattiert and Ustbetrag are read
            // below.
            pPosition.RenewPreise();
            if (pProdukt == null)
            {
                pProdukt = AppData.ProduktList.Get(pPosition.ProduktID);
            }

            Produkt = pProdukt;
            Dokument = AppData.DokumentList.FirstOrDefault(pX => pX.ID == pPosition.DokumentID);
            // With no matching document, Dokument?.KundeID hands null to Get as the key.
            Kunde = AppData.KundeList.Get(Dokument?.KundeID);

            // All copying below needs the document; without it the row stays mostly empty.
            if (Dokument != null)
            {
                Name = pPosition.Name;
                // Name keeps the raw position text, while Position holds the CleanUp result.
                Position = pPosition.Name.CleanUp();
                SortId = pSortId;
                // A missing quantity counts as one, so a position with Menge null and a price of
                // 12.50 gives Umsatz 12.50.
                Menge = pPosition.Menge ?? 1m;
                // Preis follows the app setting, gross if prices are configured as gross and net
                // otherwise. PreisBrutto and PreisNetto always hold both.
                if (AppSettings.PreiseSindBrutto)
                    Preis = pPosition.BruttoRabattiert;
                else
                    Preis = pPosition.NettoRabattiert;


                PreisBrutto = pPosition.BruttoRabattiert;
                PreisNetto = pPosition.NettoRabattiert;

                Ust = pPosition.Ustbetrag;
                Index = pPosition.Index;
                Kategorie = pPosition.Kategorie;
                Subkategorie = pPosition.Subkategorie;

                // Without a resolved product these fields stay null, and so Deckungsbeitrag is
                // null too.
                if (Produkt != null)
                {
                    ProduktNummer = Produkt.Nummer;
                    ProduktArtikelnummer = Produkt.Artikelnummer;
                    ProduktName = Produkt.Name;
                    ProduktKategorie = Produkt.Kategorie;
                    Einkaufspreis = Produkt.Einkaufspreis;

                }

                var d = AppData.DokumentList.FirstOrDefault(pX => pX.ID == pPosition.DokumentID);
                Dokument = d;

                if (d != null)
                {
                    if (Dokument.Status != null)
                    {
                        // The stored status number is cast to DokumentStatus and combined with
                        // Nextmahnung. StatusText gets the enum name of the result and StatusWert
                        // its integer value.
                        var i = Common.DokumentStatusToDokumentStatus((DokumentStatus)Dokument.Status.Value, Dokument.Nextmahnung);
                        StatusText = i.ToString();
                        StatusWert = (int)i;
                    }
                    DokumentStatus = d.Status;
                    // A missing document date falls back to 1 January 1990, and the time of day is
                    // dropped.
                    DokumentDatum = d.Datum.GetValueOrDefault(new DateTime(1990, 1, 1)).Date;
                    DokumentNummer = d.Nummer;
                    DokumentName = d.Name;
                    DokumentBetreff = d.Betreff;
                    DokumentTyp = d.Typ;
                    // DokumentBezeichnung and Typ both get the display name derived from the type
                    // number.
                    DokumentBezeichnung = d.Typ.GetDokumentName();
                    Typ = d.Typ.GetDokumentName();
                    DokumentKunde = d.KundenBezeichnung;
                }

                Feld1 = pPosition.Feld1;
                Feld2 = pPosition.Feld2;
                Feld3 = pPosition.Feld3;
                Feld4 = pPosition.Feld4;
                Feld5 = pPosition.Feld5;
                Feld6 = pPosition.Feld6;
                Feld7 = pPosition.Feld7;
                Feld8 = pPosition.Feld8;

                Zahl1 = pPosition.Zahl1;
                Zahl2 = pPosition.Zahl2;
                Zahl3 = pPosition.Zahl3;
                Zahl4 = pPosition.Zahl4;
                Zahl5 = pPosition.Zahl5;

                Datum1 = pPosition.Datum1;
                Datum2 = pPosition.Datum2;
                Datum3 = pPosition.Datum3;
            }
        }

        public string DokumentBezeichnung { get; set; }

        public int? DokumentStatus { get; set; }
        public string StatusText { get; set; }
        public int? StatusWert { get; set; }

        public int? DokumentNummer { get; set; }
        public string DokumentBetreff { get; set; }
        public string DokumentName { get; set; }
        public int? DokumentTyp { get; set; }
        public DateTime? DokumentDatum { get; set; }
        public string DokumentKunde { get; set; }
        public int SortId { get; set; }
        public string Typ { get; set; }
        public int? Index { get; set; }

        public Dokument Dokument { get; set; }

        public Kunde Kunde { get; set; }

        public Produkt Produkt { get; set; }
        public int? ProduktNummer { get; set; }
        public string ProduktArtikelnummer { get; set; }
        public string ProduktName { get; set; }
        public string ProduktKategorie { get; set; }
        public string ProduktSubKategorie { get; set; }


        public string Name { get; set; }
        public decimal? Menge { get; set; }
        public decimal? Preis { get; set; }
        public decimal? Einkaufspreis { get; set; }
        public decimal? PreisBrutto { get; set; }
        public decimal? PreisNetto { get; set; }
        public decimal? Ust { get; set; }
        /// <summary>
        /// Margin per unit, e.g. Preis 10 and Einkaufspreis 6 give 4; null if either value is null.
        /// </summary>
        public decimal? Deckungsbeitrag => Preis - Einkaufspreis;
        /// <summary>
        /// E.g. Menge 3 and Preis 2.50 give 7.50; null when Preis is null.
        /// </summary>
        public decimal? Umsatz => (Menge ?? 1m) * Preis;
        public decimal? UmsatzNetto => (Menge ?? 1m) * PreisNetto;
        public decimal? UmsatzBrutto => (Menge ?? 1m) * PreisBrutto;
        /// <summary>
        /// Takes the document's Leistungsdatum first, then LeistungsdatumBis, then its raw Datum
        /// without the 1990 fallback. It is null when no document is set.
        /// </summary>
        public DateTime? Leistungsdatum => Dokument?.Leistungsdatum ?? Dokument?.LeistungsdatumBis ?? Dokument?.Datum;

        public string Position { get; set; }
        public string Kategorie { get; set; }
        public string Subkategorie { get; set; }

        public string Feld1 { get; set; }
        public string Feld2 { get; set; }
        public string Feld3 { get; set; }
        public string Feld4 { get; set; }
        public string Feld5 { get; set; }
        public string Feld6 { get; set; }
        public string Feld7 { get; set; }
        public string Feld8 { get; set; }

        public decimal? Zahl1 { get; set; }
        public decimal? Zahl2 { get; set; }
        public decimal? Zahl3 { get; set; }
        public decimal? Zahl4 { get; set; }
        public decimal? Zahl5 { get; set; }

        public DateTime? Datum1 { get; set; }
        public DateTime? Datum2 { get; set; }
        public DateTime? Datum3 { get; set; }
    }
}
