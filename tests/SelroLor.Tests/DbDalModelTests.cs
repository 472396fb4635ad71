using System;
using System.Data.Entity;
using System.Linq;
using SelroLor.DAL;
using Xunit;

namespace SelroLor.Tests
{
    /// <summary>
    /// The shipped model: EF6 loads DAL.DbDal.csdl/.ssdl/.msl from the program and translates the
    /// DAL's queries to SQL for SQL Server; no connection is opened.
    /// </summary>
    public class DbDalModelTests
    {
        [Fact]
        public void EveryEntitySetAndNavigationTranslatesToSql()
        {
            using (var vDal = TestHelpers.ModelOnly())
            {
                // the query of the Read methods: rows changed since the last refresh
                var vSince = new DateTime(2024, 1, 1);
                var vSql = vDal.Dokumente.Where(pX => pX.LastDateChanged >= vSince && pX.Typ == 1)
                    .Include(pX => pX.Position.Select(pP => pP.Produkt.Lieferanten))
                    .Include(pX => pX.Buchung).Include(pX => pX.Kunde).Include(pX => pX.Wiederholungen).ToString();

                Assert.Contains("[dbo].[Dokumente]", vSql);
                Assert.Contains("[dbo].[Positionen]", vSql);
                Assert.Contains("[dbo].[ProduktKunde]", vSql);
                Assert.Contains("[Kunden_ID]", vSql);
                Assert.Contains("[dbo].[Buchungen]", vSql);
                Assert.Contains("[dbo].[Wiederholungen]", vSql);
                Assert.Contains("[LastDateChanged] >= @p__linq__0", vSql);

                Assert.Contains("[dbo].[Dokumente]", vDal.Kunden.Include(pX => pX.Dokument).Include(pX => pX.Produkte).ToString());
                Assert.Contains("99 = [Extent1].[DokumentTyp]", vDal.DokTexte.Where(pX => pX.DokumentTyp == 99 && pX.Name == "UpdateDBVersion").ToString());
                Assert.Contains("[dbo].[Einstellungen]", vDal.Einstellungen.ToString());
                Assert.Contains("[Gesperrt]", vDal.Produkte.Include(pX => pX.Position).ToString());
                Assert.Contains("[Dokument_ID]", vDal.Buchungen.Include(pX => pX.Dokument).ToString());
                Assert.Contains("[dbo].[Dokumente]", vDal.Wiederholungen.Include(pX => pX.Dokument).ToString());
                Assert.Contains("[dbo].[Dokumente]", vDal.Positionen.Include(pX => pX.Dokument).ToString());
            }
        }
    }
}
