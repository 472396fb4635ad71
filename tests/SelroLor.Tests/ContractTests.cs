using System;
using System.Collections.Generic;
using System.Linq;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.DAL.ViewItems;
using SelroLor.Konfig;
using Xunit;

namespace SelroLor.Tests
{
    /// <summary>
    /// The logic under the contract screen: the search (Helpers.SearchInVerträge), the billing
    /// periods (WiederholungDal.AddInterval, VertragsDal.GetFaelligePositionen), billing a due
    /// contract into an invoice, and the price update's list. Creating and saving contracts end in
    /// the database, which these machines lack.
    /// </summary>
    [Collection("AppData")]
    public class ContractTests
    {
        private static VertragViewItem Vertrag(VertragAbbrechnungStatus pTyp, params VertragsPositionViewItem[] pPositionen)
        {
            var vVertrag = new VertragViewItem
            {
                ID = Guid.NewGuid(), Nummer = 1, Name = "Wartungsvertrag 1", Kunde = "Muster GmbH", Status = VertragStatus.Aktiv,
                VonDatum = new DateTime(2024, 1, 1), VerrechnungsTyp = pTyp, AutoWiederholung = true
            };
            foreach (var vPosition in pPositionen.DefaultIfEmpty(new VertragsPositionViewItem { ID = Guid.NewGuid(), Name = "Wartung", Menge = 1, Preis = 100 }))
            {
                vVertrag.VertragsPosition.Add(vPosition);
            }
            return vVertrag;
        }

        private static DateTime?[] Ends(VertragViewItem pVertrag, DateTime pStichtag) =>
            VertragsDal.GetFaelligePositionen(pVertrag, pStichtag).Select(pX => pX.LeistungszeitraumDate).ToArray();

        [Fact]
        public void SearchFindsContractsByNameNumberOrCustomerHighestNumberFirst()
        {
            var vVertraege = new List<VertragViewItem>
            {
                new VertragViewItem { Nummer = 1, Name = "Wartung", Kunde = "Muster GmbH" },
                new VertragViewItem { Nummer = 2, Name = "Hosting", Kunde = "Huber" },
                new VertragViewItem { Nummer = 3, Name = "Wartung Server", Kunde = "Huber" }
            };

            Assert.Equal(new int?[] { 3, 1 }, Helpers.SearchInVerträge("wartung", vVertraege).Select(pX => pX.Nummer));
            Assert.Equal(new int?[] { 3, 2 }, Helpers.SearchInVerträge("Huber", vVertraege).Select(pX => pX.Nummer));
            Assert.Empty(Helpers.SearchInVerträge("x", null));
        }

        [Fact]
        public void NextBillingDatesForEachIntervalKind()
        {
            var vStart = new DateTime(2024, 1, 31);
            Assert.Equal(new DateTime(2024, 2, 3), WiederholungDal.AddInterval(1, vStart, "Tag", 3));
            Assert.Equal(new DateTime(2024, 2, 14), WiederholungDal.AddInterval(2, vStart, "Woche", null));
            Assert.Equal(new DateTime(2024, 2, 29), WiederholungDal.AddInterval(1, vStart, "Monat", 1));
            Assert.Equal(new DateTime(2024, 7, 31), WiederholungDal.AddInterval(2, vStart, "Quartal", 1));
            Assert.Equal(new DateTime(2026, 1, 31), WiederholungDal.AddInterval(1, vStart, "Jahr", 2));
            Assert.Equal(vStart, WiederholungDal.AddInterval(1, vStart, "Dekade", 1));

            // Contracts from 1 January, billed on 15 March: due at a period's start or, Endfällig, at its end.
            var vStichtag = new DateTime(2024, 3, 15);
            Assert.Equal(new DateTime?[] { new DateTime(2024, 1, 31), new DateTime(2024, 2, 29), new DateTime(2024, 3, 31) },
                Ends(Vertrag(VertragAbbrechnungStatus.Monatsbeginn), vStichtag));
            Assert.Equal(new DateTime?[] { new DateTime(2024, 1, 31), new DateTime(2024, 2, 29) }, Ends(Vertrag(VertragAbbrechnungStatus.Monatsende), vStichtag));
            Assert.Equal(new DateTime?[] { new DateTime(2024, 12, 31) }, Ends(Vertrag(VertragAbbrechnungStatus.Jahresbeginn), vStichtag));
            Assert.Empty(Ends(Vertrag(VertragAbbrechnungStatus.Jahresende), vStichtag));

            var vIndividuell = Vertrag(VertragAbbrechnungStatus.Individuell);
            vIndividuell.Interval = 2;
            vIndividuell.IntervalTyp = "Woche";
            Assert.Equal(new DateTime(2024, 3, 24), Ends(vIndividuell, vStichtag).Last());
            Assert.Equal(6, Ends(vIndividuell, vStichtag).Length);
            vIndividuell.VerrechnungsTyp = VertragAbbrechnungStatus.IndividuellEnde;
            Assert.Equal(5, Ends(vIndividuell, vStichtag).Length);

            // The whole contract is one period, which needs its end.
            var vGanz = Vertrag(VertragAbbrechnungStatus.Vertragbeginn);
            Assert.Empty(Ends(vGanz, vStichtag));
            vGanz.BisDatum = new DateTime(2024, 6, 30);
            Assert.Equal(new DateTime?[] { new DateTime(2024, 6, 30) }, Ends(vGanz, vStichtag));
            vGanz.VerrechnungsTyp = VertragAbbrechnungStatus.Vertragsende;
            Assert.Empty(Ends(vGanz, vStichtag));

            // Without renewal a contract ends at Bis, its last period cut there.
            var vBefristet = Vertrag(VertragAbbrechnungStatus.Monatsbeginn);
            vBefristet.BisDatum = new DateTime(2024, 2, 10);
            vBefristet.AutoWiederholung = false;
            Assert.Equal(new DateTime?[] { new DateTime(2024, 1, 31), new DateTime(2024, 2, 10) }, Ends(vBefristet, vStichtag));

            // A new contract (VertragsDal.Create: WiederholungsTyp.Endlos) bills as the window shows it: monthly at the start.
            Assert.Equal(3, Ends(Vertrag((VertragAbbrechnungStatus)WiederholungsTyp.Endlos), vStichtag).Length);
        }

        [Fact]
        public void BillingADueContractGivesAnInvoiceOfItsPositionsOnce()
        {
            var vProduktId = Guid.NewGuid();
            var vVertrag = Vertrag(VertragAbbrechnungStatus.Monatsbeginn,
                new VertragsPositionViewItem { ID = Guid.NewGuid(), Name = "Wartung", Menge = 1, Preis = 100, Ustprozent = 0.2m, ProduktID = vProduktId },
                new VertragsPositionViewItem { ID = Guid.NewGuid(), Name = "Hosting", Menge = 2, Preis = 10, Ustprozent = 0.2m, Beschreibung = "Server" });

            var vZeilen = VertragsDal.GetFaelligePositionen(vVertrag, new DateTime(2024, 2, 15));
            Assert.Equal(4, vZeilen.Count);

            var vRechnung = new Dokument { ID = Guid.NewGuid(), Typ = (int)DokumentTyp.Rechnung };
            // the contract's customer, as the billing fills it in: their dates go to the customer date fields
            DokumentDal.InsertKundeValuesToDokument(new Kunde { ID = Guid.NewGuid(), Datum1 = new DateTime(2020, 4, 1) }, vRechnung);
            Assert.Equal((new DateTime(2020, 4, 1), (DateTime?)null), (vRechnung.KundeDatum1, vRechnung.Datum1));
            foreach (var vZeile in vZeilen)
            {
                vRechnung.Position.Add(VertragsDal.FillPosition(PositionDal.CreateDefault(vRechnung, vRechnung.Position.Count + 1), vZeile));
            }
            vRechnung.Calc();

            Assert.Equal(new[] { "Wartung", "Hosting", "Wartung", "Hosting" }, vRechnung.Position.OrderBy(pX => pX.Index).Select(pX => pX.Name));
            Assert.Equal(240m, vRechnung.Netto);
            Assert.Equal(288m, vRechnung.Brutto);
            var vHosting = vRechnung.Position.First(pX => pX.Name == "Hosting");
            Assert.StartsWith("Server" + Environment.NewLine, vHosting.Beschreibung);
            Assert.EndsWith(vZeilen[1].Leistungszeitraum, vHosting.Beschreibung);
            Assert.Equal(vProduktId, vRechnung.Position.First(pX => pX.Name == "Wartung").ProduktID);

            // VerrechnetBis moves to the end of February, two periods counted; Merge reads it back.
            var vWiederholung = new Wiederholung { LetzteBisAnzahl = 0 };
            VertragsDal.SetVerrechnet(vWiederholung, vZeilen);
            Assert.Equal(new DateTime(2024, 2, 29), vWiederholung.LetzteBisDatum);
            Assert.Equal(2, vWiederholung.LetzteBisAnzahl);
            vVertrag.VerrechnetBis = vWiederholung.LetzteBisDatum;

            Assert.Empty(VertragsDal.GetFaelligePositionen(vVertrag, new DateTime(2024, 2, 15)));
            Assert.Equal(new DateTime?[] { new DateTime(2024, 3, 31), new DateTime(2024, 3, 31) }, Ends(vVertrag, new DateTime(2024, 3, 1)));

            // Ended and cancelled contracts are not billed.
            vVertrag.Status = VertragStatus.Beendet;
            Assert.Empty(VertragsDal.GetFaelligePositionen(vVertrag, new DateTime(2024, 12, 31)));
        }

        [Fact]
        public void SavingAContractFromTheRecycleBinKeepsItThere()
        {
            // the recycle bin shows the deleted contract as Aktiv
            var vVertrag = Vertrag(VertragAbbrechnungStatus.Monatsbeginn);
            using (var vServer = new TestHelpers.NoServer())
            {
                vServer.Rows["[dbo].[Dokumente]"] = new object[] { new Dokument { ID = vVertrag.ID, Typ = (int)DokumentTyp.Vertrag, Status = (int)DokumentStatus.Deleted } };
                vServer.Rows["[dbo].[Wiederholungen]"] = new object[] { new Wiederholung { ID = Guid.NewGuid(), Dokument_ID = vVertrag.ID } };

                VertragsDal.Update(vVertrag);

                var vDokument = vServer.Writes.Single(pX => pX.Sql.StartsWith("UPDATE [dbo].[Dokumente]"));
                Assert.Contains((int)DokumentStatus.Deleted, vDokument.Values);
            }
        }

        [Fact]
        public void PriceUpdateListsThePositionsWhoseProductPriceChanged()
        {
            AppSettings.PreiseSindBrutto = false;
            var vTeurer = new Produkt { ID = Guid.NewGuid(), Name = "Wartung", Nettopreis = 120, Ust = 0.2m };
            var vGleich = new Produkt { ID = Guid.NewGuid(), Name = "Hosting", Nettopreis = 10, Ust = 0.2m };
            AppData.ProduktList.Load(new[] { vTeurer, vGleich });

            var vVertrag = Vertrag(VertragAbbrechnungStatus.Monatsbeginn,
                new VertragsPositionViewItem { Name = "Wartung", Preis = 100, ProduktID = vTeurer.ID },
                new VertragsPositionViewItem { Name = "Hosting", Preis = 10, ProduktID = vGleich.ID },
                new VertragsPositionViewItem { Name = "Anfahrt", Preis = 30 });

            var vAenderung = Assert.Single(VertragsDal.GetPreisAenderungen(new List<VertragViewItem> { vVertrag }));
            Assert.Same(vVertrag, vAenderung.Item1);
            Assert.Equal("Wartung", vAenderung.Item2.Name);
            Assert.Equal(120m, vAenderung.Item3);
        }
    }
}
