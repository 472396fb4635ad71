using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using SelroLor.UserControls;
using Xunit;

namespace SelroLor.Tests
{
    /// <summary>
    /// The document screen through the logic under it: a new document of a kind, copying
    /// into another kind, status, position prices and order, undo/redo of a position edit and the
    /// stock each kind books. The screen itself is WPF; the database is not reached.
    /// </summary>
    [Collection("AppData")]
    public class DocumentTests
    {
        [Fact]
        public void NewDocumentOfAKindTakesItsNumberNameAndStandardTexts()
        {
            AppSettings.Angebotnummer = 41;
            AppSettings.Angebottext = "AN-{0}";
            AppSettings.BetreffAngebot = "{0} {2}";
            AppData.DokTextList.Load(new[]
            {
                new DokText { ID = Guid.NewGuid(), Name = "Kopf", Text = "Wir bieten an", Standard = true, DokumentTyp = (int)DokumentTyp.Angebot, TextTyp = (int)DokumentTextTyp.Kopftext },
                new DokText { ID = Guid.NewGuid(), Name = "Kopf R", Text = "Wir verrechnen", Standard = true, DokumentTyp = (int)DokumentTyp.Rechnung, TextTyp = (int)DokumentTextTyp.Kopftext },
                // no main text of its own: the one for all kinds is taken
                new DokText { ID = Guid.NewGuid(), Name = "Haupt", Text = "Danke", Standard = true, DokumentTyp = (int)DokumentTyp.Alle, TextTyp = (int)DokumentTextTyp.Haupttext },
                new DokText { ID = Guid.NewGuid(), Name = "14 Tage netto", Text = "Zahlbar in 14 Tagen", Standard = true, DokumentTyp = (int)DokumentTyp.Angebot, TextTyp = (int)DokumentTextTyp.Extratext },
            });

            var vDokument = DokumentDal.CreateDefault(DokumentTyp.Angebot);

            Assert.Equal((int)DokumentTyp.Angebot, vDokument.Typ);
            Assert.Equal(41, vDokument.Nummer);
            Assert.Equal("AN-41", vDokument.Name);
            Assert.Equal("Angebot 41", vDokument.Betreff);
            Assert.Equal("Wir bieten an", vDokument.Kopftext);
            Assert.Equal("Danke", vDokument.Haupttext);
            Assert.Equal("Zahlbar in 14 Tagen", vDokument.Extratext);
            Assert.Equal(string.Empty, vDokument.Schlusstext);
            Assert.Equal(DateTime.Now.Date.AddDays(14), vDokument.Nextmahnung);
            Assert.Equal((int)DokumentStatus.Offen, vDokument.Status);
            Assert.Equal(42, AppSettings.Angebotnummer);

            // a preview takes the number without using it up
            DokumentDal.CreateDefault(DokumentTyp.Angebot, pSaveToDb: false);
            Assert.Equal(42, AppSettings.Angebotnummer);
        }

        [Fact]
        public void CopyIntoAnotherKindTakesCustomerFieldsAndDiscountsAndACancellationNegatesTheSurcharges()
        {
            var vAngebot = new Dokument
            {
                ID = Guid.NewGuid(), Typ = (int)DokumentTyp.Angebot, KundeID = Guid.NewGuid(), Firma = "Kunde AG", AdrOrt = "Graz",
                Feld1 = "Projekt 7", Leistungsdatum = new DateTime(2024, 5, 2), Betreff = "Angebot 41", Kopftext = "Wir bieten an",
                ZuAbSchlagBetrag1 = -0.1m, ZuAbSchlagText1 = "Rabatt", ZuAbSchlagBetrag2 = 25m, ZuAbSchlagBetrag4 = 3m
            };
            var vRechnung = new Dokument { ID = Guid.NewGuid(), Typ = (int)DokumentTyp.Rechnung, Betreff = "Rechnung 17", Kopftext = "Wir verrechnen" };

            // as the copy menu does it: customer, fields and discounts; the invoice keeps its texts
            DokumentDal.CopyDokPlain(vAngebot, vRechnung, DokumentTyp.Rechnung, true, false, false, false, true);

            Assert.Equal((int)DokumentTyp.Rechnung, vRechnung.Typ);
            Assert.Equal(vAngebot.KundeID, vRechnung.KundeID);
            Assert.Equal("Kunde AG", vRechnung.Firma);
            Assert.Equal("Graz", vRechnung.AdrOrt);
            Assert.Equal("Projekt 7", vRechnung.Feld1);
            Assert.Equal(new DateTime(2024, 5, 2), vRechnung.Leistungsdatum);
            Assert.Equal(-0.1m, vRechnung.ZuAbSchlagBetrag1);
            Assert.Equal("Rabatt", vRechnung.ZuAbSchlagText1);
            Assert.Equal("Rechnung 17", vRechnung.Betreff);
            Assert.Equal("Wir verrechnen", vRechnung.Kopftext);

            // a cancellation of the same kind: texts and subject too, the fixed surcharges turned round
            var vStorno = new Dokument { ID = Guid.NewGuid(), Typ = (int)DokumentTyp.Angebot };
            DokumentDal.CopyDokPlain(vAngebot, vStorno, DokumentTyp.Angebot, true, true, true, false, true, pDokumentIsStorno: true);
            Assert.Equal("Wir bieten an", vStorno.Kopftext);
            Assert.Equal("Angebot 41", vStorno.Betreff);
            Assert.Equal(-0.1m, vStorno.ZuAbSchlagBetrag1);
            Assert.Equal(-25m, vStorno.ZuAbSchlagBetrag2);
            Assert.Equal(-3m, vStorno.ZuAbSchlagBetrag4);
        }

        [Fact]
        public void StatusChangesKeepALockedDocumentLockedAndPaidLeavesNothingOpen()
        {
            var vDokument = new Dokument { ID = Guid.NewGuid(), Typ = (int)DokumentTyp.Rechnung, Status = (int)DokumentStatus.Offen, Brutto = 120m, Offen = 20m };
            Assert.Equal(100m, vDokument.OffenerBetrag);

            vDokument.SetStatus(DokumentStatus.Bezahlt);
            Assert.Equal((int)DokumentStatus.Bezahlt, vDokument.Status);
            Assert.Equal(0m, vDokument.OffenerBetrag);
            Assert.Contains("Status: von Offen auf Bezahlt", vDokument.Historie);

            // the GoB lock: the status moves to its locked form and stays locked on later changes
            vDokument.SetGesperrt();
            Assert.True(vDokument.IstGesperrt);
            Assert.Equal((int)DokumentStatus.GesperrtBezahlt, vDokument.Status);
            Assert.NotNull(vDokument.GoBGeperrt);
            vDokument.SetStatus(DokumentStatus.Storniert);
            Assert.Equal((int)DokumentStatus.GesperrtStorniert, vDokument.Status);
            Assert.Equal(vDokument.StatusText, new Dokument { Status = (int)DokumentStatus.Storniert }.StatusText);

            // a document stored without a status takes one
            var vOhneStatus = new Dokument { ID = Guid.NewGuid(), Typ = (int)DokumentTyp.Rechnung };
            vOhneStatus.SetStatus(DokumentStatus.Offen);
            Assert.Equal((int)DokumentStatus.Offen, vOhneStatus.Status);
        }

        [Fact]
        public void PositionPricesFollowTheEnteredPriceAndTheListKeepsTheirOrder()
        {
            var vNetto = new Position { Netto = 100m, Ustprozent = 0.2m, Menge = 2, Rabattprozent = 0.1m, IstPreisBrutto = false, Einkaufspreis = 60m }.RenewPreise();
            Assert.Equal(120m, vNetto.Brutto);
            Assert.Equal(180m, vNetto.NettoGesamt);
            Assert.Equal(216m, vNetto.BruttoGesamt);
            Assert.Equal(36m, vNetto.UstGesamt);
            Assert.Equal(180m, vNetto.GesamtPreis);
            Assert.Equal(60m, vNetto.Deckungsbeitrag);

            var vBrutto = new Position { Brutto = 11.9m, Ustprozent = 0.19m, Menge = 3, IstPreisBrutto = true }.RenewPreise();
            Assert.Equal(10m, vBrutto.Netto);
            Assert.Equal(35.70m, vBrutto.GesamtPreis);
            Assert.Null(vBrutto.Deckungsbeitrag);

            // the list is in Index order, numbered 1..n again, without deleted positions
            var vDokument = new Dokument { ID = Guid.NewGuid() };
            AppData.PositionList.Load(new[]
            {
                new Position { ID = Guid.NewGuid(), DokumentID = vDokument.ID, Name = "C", Index = 9 },
                new Position { ID = Guid.NewGuid(), DokumentID = vDokument.ID, Name = "A", Index = 3 },
                new Position { ID = Guid.NewGuid(), DokumentID = vDokument.ID, Name = "weg", Index = 5, Status = (int)PositionStatus.Deleted },
                new Position { ID = Guid.NewGuid(), DokumentID = vDokument.ID, Name = "B", Index = 7 },
            });
            var vList = vDokument.PositionList;
            Assert.Equal(new[] { "A", "B", "C" }, vList.Select(pX => pX.Name));
            Assert.Equal(new[] { 1, 2, 3 }, vList.Select(pX => pX.Index));
        }

        [Fact]
        public void UndoAndRedoOfAPositionEdit()
        {
            var vPosition = new Position { ID = Guid.NewGuid(), Name = "Tisch", Menge = 1, Netto = 100m };
            var vPositions = new List<Position> { vPosition };
            var vManager = new PositionCommandManager();
            Assert.Null(vManager.Undo(vPositions));

            vManager.Queue(vPosition);
            vPosition.Name = "Stuhl";
            vPosition.Menge = 4;

            Assert.Same(vPosition, vManager.Undo(vPositions));
            Assert.Equal("Tisch", vPosition.Name);
            Assert.Equal(1, vPosition.Menge);
            Assert.False(vManager.CanUndo);

            Assert.Same(vPosition, vManager.Redo(vPositions));
            Assert.Equal("Stuhl", vPosition.Name);
            Assert.Equal(4, vPosition.Menge);

            // a new edit starts a new line: what was undone before can't be redone
            vManager.Undo(vPositions);
            vManager.Queue(vPosition);
            Assert.False(vManager.CanRedo);

            // a position no longer in the document is not set back
            Assert.Null(vManager.Undo(new List<Position>()));
        }

        [Fact]
        public void StockFollowsTheDocumentKind()
        {
            AppSettings.LagerRechnung = true;
            AppSettings.LagerWareneingang = true;
            AppSettings.LagerAuftrag = true;
            AppSettings.LagerAngebot = false;
            var vProdukt = new Produkt { ID = Guid.NewGuid(), Name = "Schraube", Lager = true, Bestand = 10m };
            AppData.ProduktList.Load(new[] { vProdukt });
            var vPosition = new Position { ID = Guid.NewGuid(), ProduktID = vProdukt.ID, Menge = 3m };
            var vDal = new StockDal(vProdukt, new Position { ID = vPosition.ID, ProduktID = vProdukt.ID, Menge = 5m });

            // an invoice takes goods out, goods received bring them in
            DokumentDal.MakeLager(vPosition, vDal, LagerMode.Subtract, DokumentTyp.Rechnung, DokumentTyp.Rechnung);
            Assert.Equal(7m, vProdukt.Bestand);
            DokumentDal.MakeLager(vPosition, vDal, LagerMode.Subtract, DokumentTyp.Wareneingang, DokumentTyp.Wareneingang);
            Assert.Equal(10m, vProdukt.Bestand);

            // an offer books nothing while its setting is off; an invoice copied from an order
            // books nothing, the order already did
            DokumentDal.MakeLager(vPosition, vDal, LagerMode.Subtract, DokumentTyp.Angebot, DokumentTyp.Angebot);
            DokumentDal.MakeLager(vPosition, vDal, LagerMode.Subtract, DokumentTyp.Rechnung, DokumentTyp.Auftragsbestätigung);
            Assert.Equal(10m, vProdukt.Bestand);

            // an edited position books the difference to the stored one: 5 became 3, 2 come back
            DokumentDal.MakeLager(vPosition, vDal, LagerMode.Renew, DokumentTyp.Rechnung, DokumentTyp.Rechnung);
            Assert.Equal(12m, vProdukt.Bestand);
        }

        [Fact]
        public void TableImportStoresEachInvoicesNumberAndItsPositionsValues()
        {
            var vData = new DataTable();
            for (var i = 0; i < 14; i++) vData.Columns.Add();
            vData.Rows.Add("4711", "2024-03-05", "", "Herr", "Huber", "Gasse 1", "Wien", "1010", "", "Beratung", "20", "", "", "100");

            using (var vServer = new TestHelpers.NoServer())
            {
                DokumentDal.ImportDataFormDataTable(vData);

                // PositionDal.Create inserts the position; the import's save updates it and the invoice
                Assert.Single(vServer.Writes, pX => pX.Sql.StartsWith("INSERT [dbo].[Positionen]"));
                Assert.Contains(vServer.Writes, pX => pX.Sql.StartsWith("UPDATE [dbo].[Dokumente]") && pX.Values.Contains(4711) && pX.Values.Contains("Huber"));
                Assert.Contains(vServer.Writes, pX => pX.Sql.StartsWith("UPDATE [dbo].[Positionen]") && pX.Values.Contains("Beratung") && pX.Values.Contains(120m));
            }
        }

        /// <summary>
        /// The context MakeLager books through, with its products and stored positions in memory.
        /// </summary>
        private class StockDal : DbDal
        {
            private readonly DbSet<Produkt> _produkte;
            private readonly DbSet<Position> _positionen;

            public StockDal(Produkt pProdukt, params Position[] pStored) : base(TestHelpers.ConnectionString, true)
            {
                _produkte = new ListSet<Produkt>(pProdukt);
                _positionen = new ListSet<Position>(pStored);
            }

            public override DbSet<Produkt> Produkte { get => _produkte; set { } }

            public override DbSet<Position> Positionen { get => _positionen; set { } }
        }

        private class ListSet<T> : DbSet<T>, IQueryable<T> where T : class
        {
            private readonly IQueryable<T> _items;

            public ListSet(params T[] pItems)
            {
                _items = pItems.ToList().AsQueryable();
            }

            Type IQueryable.ElementType => _items.ElementType;

            Expression IQueryable.Expression => _items.Expression;

            IQueryProvider IQueryable.Provider => _items.Provider;

            IEnumerator<T> IEnumerable<T>.GetEnumerator() => _items.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
        }
    }
}
