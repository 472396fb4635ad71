using System;
using System.Collections.Generic;
using System.Linq;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.DAL.ViewItems;
using SelroLor.Konfig;
using SelroLor.Reports.DataSources;
using Xunit;

namespace SelroLor.Tests
{
    /// <summary>
    /// Reports and statistics (#12): the report data sources built from the cached documents,
    /// positions and customers as the reports screen builds them, and the figures the monthly
    /// statistics show.
    /// </summary>
    [Collection("AppData")]
    public class ReportTests
    {
        private readonly Kunde _kunde = new Kunde { ID = Guid.NewGuid(), Nummer = 7, Firma = "Muster GmbH" };
        private readonly Produkt _produkt = new Produkt { ID = Guid.NewGuid(), Nummer = 11, Name = "Schraube" };
        private readonly Dokument _rechnung;
        private readonly Dokument _angebot;

        public ReportTests()
        {
            AppSettings.PreiseSindBrutto = false;
            AppSettings.RappenRundung = false;
            _rechnung = NewDokument(DokumentTyp.Rechnung, new DateTime(2024, 3, 5), 3);
            _angebot = NewDokument(DokumentTyp.Angebot, new DateTime(2024, 1, 10), 1);
            AppData.KundeList.Load(new[] { _kunde });
            AppData.ProduktList.Load(new[] { _produkt });
            AppData.DokumentList.Load(new[] { _rechnung, _angebot });
            AppData.PositionList.Load(new[] { NewPosition(_rechnung, 10, 2m), NewPosition(_angebot, 4, 2.5m) });
            AppData.BuchungList.Load(new Buchung[0]);
        }

        private Dokument NewDokument(DokumentTyp pTyp, DateTime pDatum, int pNummer)
        {
            return new Dokument { ID = Guid.NewGuid(), KundeID = _kunde.ID, Typ = (int)pTyp, Nummer = pNummer, Datum = pDatum, Status = (int)DokumentStatus.Offen };
        }

        private Position NewPosition(Dokument pDokument, decimal pMenge, decimal pNetto)
        {
            return new Position { ID = Guid.NewGuid(), DokumentID = pDokument.ID, ProduktID = _produkt.ID, Index = 1, Name = "Schraube M4", Menge = pMenge, Netto = pNetto, Ustprozent = 0.2m };
        }

        [Fact]
        public void DokumentDataSourceHoldsEachDocumentsPrintDataAndItsDateRange()
        {
            var vSource = new DokumentDataSource();
            Assert.Null(vSource.GetMinDate());

            foreach (var vDok in AppData.DokumentList)
            {
                // calculated as AppData loads them
                vDok.CalcAll();
                var vItem = new DokumentReportDataSourceItem(vDok.GenerateReportDokument(true), AppData.KundeList.Get(vDok.KundeID));
                vItem.SetValue(vDok);
                vSource.Add(vItem);
            }

            Assert.Equal(new DateTime(2024, 1, 10), vSource.GetMinDate());
            Assert.Equal(new DateTime(2024, 3, 5), vSource.GetMaxDate());
            var vRechnung = vSource.Single(pX => pX.ID == _rechnung.ID);
            Assert.Equal("Rechnung", vRechnung.Typ);
            Assert.Equal("Offen", vRechnung.Status);
            Assert.Equal(20m, vRechnung.Netto);
            Assert.Equal(24m, vRechnung.Brutto);
            Assert.Equal(24m, vRechnung.Offen);
            Assert.Same(_kunde, vRechnung.Kunde);
            Assert.Equal(3, vRechnung.Dokument.Nummer);
            Assert.Equal(24m, vRechnung.Summen.GesamtBruttoBetrag);
        }

        [Fact]
        public void PositionDataSourceHoldsTheProductsPositionsWithTheirDocuments()
        {
            var vSource = new PositionDataSource();
            foreach (var vPos in AppData.PositionList.GetAll().Where(pX => pX.ProduktID == _produkt.ID))
                vSource.Add(new ProduktPositionHistorieViewItem(vPos, vSource.Count + 1, _produkt));

            var vRow = vSource.Single(pX => pX.DokumentNummer == 3);
            Assert.Equal(new DateTime(2024, 3, 5), vRow.DokumentDatum);
            Assert.Equal("Rechnung", vRow.Typ);
            Assert.Equal(11, vRow.ProduktNummer);
            Assert.Equal(20m, vRow.Umsatz);
            Assert.Same(_kunde, vRow.Kunde);
        }

        [Fact]
        public void KundeReportDataSourceHoldsTheCustomersWithTheirDocumentsPositions()
        {
            var vSource = new KundeReportDataSource();
            _kunde.Dokumente = AppData.DokumentList.Where(pX => pX.KundeID == _kunde.ID && pX.Datum >= new DateTime(2024, 3, 1)).ToList();
            _kunde.Positionen = _kunde.Dokumente.SelectMany(pX => AppData.PositionList[pX.ID])
                .Select((pX, pI) => new ProduktPositionHistorieViewItem(pX, pI + 1)).ToList();
            vSource.Add(_kunde);

            var vPosition = Assert.Single(Assert.Single(vSource).Positionen);
            Assert.Equal(3, vPosition.DokumentNummer);
            Assert.Equal("Schraube", vPosition.ProduktName);
            Assert.Equal(10m, vPosition.Menge);
        }

        [Fact]
        public void MonthlyFiguresOfAYearOfTheCustomersDocuments()
        {
            // A year of invoices, one a month with month x 10 net, plus a deleted one and one of
            // the year before; the statistics take Kunde.DokumentListe and sum by month.
            var vDokumente = Enumerable.Range(1, 12).Select(pM => NewDokument(DokumentTyp.Rechnung, new DateTime(2024, pM, 15), pM)).ToList();
            var vGeloescht = NewDokument(DokumentTyp.Rechnung, new DateTime(2024, 5, 1), 99);
            vGeloescht.Status = (int)DokumentStatus.Deleted;
            var vVorjahr = NewDokument(DokumentTyp.Rechnung, new DateTime(2023, 5, 1), 98);
            var vAlle = vDokumente.Concat(new[] { vGeloescht, vVorjahr }).ToList();
            AppData.DokumentList.Load(vAlle);
            AppData.PositionList.Load(vAlle.Select(pX => NewPosition(pX, 1, pX.Datum.Value.Month * 10m)).ToList());
            vAlle.ForEach(pX => pX.CalcAll());

            var vMonate = _kunde.DokumentListe
                .Where(pX => pX.Typ == (int)DokumentTyp.Rechnung && pX.Datum?.Year == 2024)
                .GroupBy(pX => pX.Datum.Value.Month)
                .ToDictionary(pG => pG.Key, pG => (Anzahl: pG.Count(), Netto: pG.Sum(pX => pX.GesamtPreisNetto ?? 0), Brutto: pG.Sum(pX => pX.GesamtPreisBrutto ?? 0)));

            Assert.Equal(Enumerable.Range(1, 12), vMonate.Keys.OrderBy(pX => pX));
            Assert.Equal((1, 50m, 60m), vMonate[5]);
            Assert.Equal(780m, vMonate.Values.Sum(pX => pX.Netto));
        }
    }
}
