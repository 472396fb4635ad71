/*
 * Bundles everything one report needs: header data, customer, totals, dunning values, tenant, text
 * blocks and the lists of lines, payments and tax items. The constructor gives each non-string
 * property an empty instance, so templates can read nested members without null checks, while the
 * four text blocks stay null until set.
 */
using CyriVel.Reports;
using SelroLor.DAL;
using System;
using System.Collections.Generic;

namespace SelroLor.Reports
{
    [Serializable]
    public class ReportDokument
    {
        public ReportDaten Dokument { get; set; }
        public Kunde Kunde { get; set; }
        public ReportSummen Summen { get; set; }
        public ReportMahnung Mahnung { get; set; }
        public ReportMandant Mandant { get; set; }

        public string Kopftext { get; set; }
        public string Haupttext { get; set; }
        public string Extratext { get; set; }
        public string Schlusstext { get; set; }

        public List<ReportPositionen> ArtikelPositionen { get; set; }
        public List<Buchung> Zahlungen { get; set; }
        public List<UStItem> UStListe { get; set; }

        /// <summary>
        /// True as soon as Dokument.Gedruckt has any value; throws NullReferenceException if
        /// Dokument has been replaced with null.
        /// </summary>
        public bool IstKopie
        {
            get
            {
                return Dokument.Gedruckt != null;
            }
        }

        /// <summary>
        /// Kopftext, Haupttext, Extratext and Schlusstext are not initialized here and remain null.
        /// </summary>
        public ReportDokument()
        {
            ArtikelPositionen = new List<ReportPositionen>();
            Kunde = new Kunde();
            Dokument = new ReportDaten();
            Summen = new ReportSummen();
            Mahnung = new ReportMahnung();
            Zahlungen = new List<Buchung>();
            UStListe = new List<UStItem>();
            Mandant = new ReportMandant();
        }

    }// Class
}// Namespace
