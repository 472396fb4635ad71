using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.Utils;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using PdfSharp.Pdf.IO;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.DAL.ViewItems;
using SelroLor.Konfig;
using SelroLor.Reports;
using SelroLor.Reports.DataSources;
using Xunit;

namespace SelroLor.Tests
{
    /// <summary>
    /// Reports and statistics: the report data sources built from the cached documents,
    /// positions and customers as the reports screen builds them, and the figures the monthly
    /// statistics show; the report templates, saved and shipped, rendered to PDF.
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

        /// <summary>
        /// A report class built as the program's RechnungReport is (which needs GDI+ for its fonts
        /// and logo and can't be made on Linux): its constructor lays it out, its SetData fills a
        /// control it holds in a field and the settings' parameters.
        /// </summary>
        public class BriefReport : XtraReport, IReportSetData
        {
            private XRLabel Absender = new XRLabel { Name = "Absender", SizeF = new SizeF(300, 20) };

            public BriefReport()
            {
                var vDetail = new DetailBand { Name = "Detail", HeightF = 40 };
                vDetail.Controls.Add(Absender);
                vDetail.Controls.Add(new XRLabel { Name = "Fuss", LocationFloat = new PointFloat(0, 20), SizeF = new SizeF(300, 20), Text = "[Parameters.Fusszeile]" });
                Bands.Add(vDetail);
                Parameters.Add(new Parameter { Name = "Fusszeile", Visible = false });
            }

            public void SetData(Dokument pDokument) => SetData();

            public void SetData()
            {
                Absender.Text = AppSettings.MandantName;
                ReportHelper.SetParameters(Parameters);
            }
        }

        /// <summary>The texts that the PDF's pages draw, a line each.</summary>
        private static string PdfText(string pPath)
        {
            var vText = new StringBuilder();
            using (var vPdf = PdfReader.Open(pPath, PdfDocumentOpenMode.Import))
            {
                foreach (var vPage in vPdf.Pages)
                {
                    for (var vI = 0; vI < vPage.Contents.Elements.Count; vI++)
                    {
                        var vContent = Encoding.Latin1.GetString(vPage.Contents.Elements.GetDictionary(vI).Stream.UnfilteredValue);
                        foreach (Match vMatch in Regex.Matches(vContent, @"\(((?:\\.|[^\\)])*)\) Tj"))
                            vText.AppendLine(Regex.Replace(vMatch.Groups[1].Value, @"\\(.)", "$1"));
                    }
                }
            }
            File.Delete(pPath);
            return vText.ToString();
        }

        /// <summary>The template laid out over the data, as the tabs' previews do, and exported.</summary>
        private static string Render(XtraReport pReport, object pDataSource)
        {
            var vPdf = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            pReport.DataSource = pDataSource;
            ReportHelper.SetParameters(pReport, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
            pReport.ExportToPdf(vPdf);
            return PdfText(vPdf);
        }

        [Fact]
        public void TemplateSavedInTheDesignerKeepsItsReportClassAndRendersThroughItsSetData()
        {
            AppSettings.MandantName = "Muster Handel";
            AppSettings.Fusszeile = "Bank Muster";
            var vReport = new BriefReport();
            // what the designer adds before it saves
            vReport.Bands[0].Controls.Add(new XRLabel { Name = "Neu", LocationFloat = new PointFloat(300, 0), SizeF = new SizeF(200, 20), Text = "Im Designer" });
            var vFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".repx");
            vReport.SaveLayout(vFile);

            var vRead = XtraReport.FromFile(vFile, true);
            File.Delete(vFile);
            // as ReportHelper.ReadReport does for a report class that sets its own data
            Assert.IsType<BriefReport>(vRead);
            ((IReportSetData)vRead).SetData();
            var vText = Render(vRead, null);

            Assert.Single(Regex.Matches(vText, "Muster Handel"));
            Assert.Contains("Bank Muster", vText);
            Assert.Contains("Im Designer", vText);
        }

        [Fact]
        public void ShippedDocumentAndStatementTemplatesRenderTheirTabsData()
        {
            string Read(string pName) => Path.Combine(AppContext.BaseDirectory, "Vorlagen", pName);
            // the document screen's Reports tab: the listed documents' print data
            _rechnung.Name = "RE-3";
            _rechnung.Firma = "Kunde AG";
            var vDokumente = new ReportDokumentDataSource();
            foreach (var vDok in AppData.DokumentList)
            {
                vDok.CalcAll();
                vDokumente.Add(vDok.GenerateReportDokument());
            }
            var vText = Render(XtraReport.FromFile(Read("ReportsDokument-Dokumente.repx"), true), vDokumente);
            Assert.Contains("RE-3", vText);
            Assert.Contains("Kunde AG", vText);
            // 24 + 12 gross
            Assert.Contains(36m.ToString("n2"), vText);

            // the expenses screen's statement and its debit/credit lines (ReportEaDataSource, nested in
            // the WPF screen, can't be named here: its rows are the bookings, expenses negated)
            var vBuchungen = new[]
            {
                new Buchung { ID = Guid.NewGuid(), Typ = (int)BuchungTyp.Einnahme, Datum = new DateTime(2024, 2, 1), Text = "Beratung", Konto = "4000", GKonto = "2800", Netto = 100m, UstBetrag = 20m },
                new Buchung { ID = Guid.NewGuid(), Typ = (int)BuchungTyp.Ausgabe, Datum = new DateTime(2024, 2, 2), Text = "Papier", Konto = "7600", GKonto = "2800", Netto = 30m, UstBetrag = 6m }
            };
            var vAusgabe = vBuchungen[1].CopyValuesInNewBuchung();
            vAusgabe.Netto = -30m;
            vAusgabe.UstBetrag = -6m;
            vText = Render(XtraReport.FromFile(Read("EA-Einnahmen-Ausgaben.repx"), true), new List<Buchung> { vBuchungen[0], vAusgabe });
            Assert.Contains("Papier", vText);
            Assert.Contains((-36m).ToString("n2"), vText);
            // 120 - 36
            Assert.Contains(84m.ToString("n2"), vText);
            vText = Render(XtraReport.FromFile(Read("EA-Soll-Haben.repx"), true), SollHabenViewItem.FromBuchungen(vBuchungen, true).ToList());
            Assert.Contains("Beratung", vText);
            // each side sums to 120 + 36
            Assert.Equal(2, Regex.Matches(vText, Regex.Escape(156m.ToString("n2"))).Count);
        }
    }
}
