/*
 * Serializable, nullable totals for one report: article sums, up to four surcharge or discount
 * lines, overall sums and two parallel per-rate tax families. Every value is set from outside; the
 * only logic is ExtraAusweisUSt, which reads three of the per-rate amounts.
 */
using System;

namespace SelroLor.Reports
{
    [Serializable]
    public class ReportSummen
    {
        /// <summary>
        /// The Artikel and Gesamt sets are independent properties; nothing in this class computes
        /// one from the other or checks that they agree.
        /// </summary>
        public decimal? ArtikelNettoBetrag { get; set; }
        public decimal? ArtikelRabattBetrag { get; set; }
        public decimal? ArtikelRabattBetragNetto { get; set; }
        public decimal? ArtikelRabattBetragBrutto { get; set; }
        public decimal? ArtikelRabattProzent { get; set; }

        public decimal? ArtikelMwStBetrag { get; set; }

        public decimal? ArtikelBruttoBetrag { get; set; }

        /// <summary>
        /// The four surcharge slots do not have the same members: slot 1 carries two percent values
        /// and tax amounts 1, 3 and 4, slot 2 its own tax amount, slots 3 and 4 only text and
        /// amount.
        /// </summary>
        public string ZuAbschlagSummeText { get; set; }
        public decimal? ZuAbschlagSummeBetrag { get; set; }
        public string ZuAbschlagText1 { get; set; }
        public decimal? ZuAbschlagBetrag1 { get; set; }
        public decimal? ZuAbschlagProzent1 { get; set; }
        public decimal? ZuAbschlagProzent2 { get; set; }
        public decimal? ZuAbschlagUStBetrag1 { get; set; }
        public decimal? ZuAbschlagUStBetrag3 { get; set; }
        public decimal? ZuAbschlagUStBetrag4 { get; set; }

        public string ZuAbschlagText2 { get; set; }
        public decimal? ZuAbschlagBetrag2 { get; set; }
        public decimal? ZuAbschlagUStBetrag2 { get; set; }

        public string ZuAbschlagText3 { get; set; }
        public decimal? ZuAbschlagBetrag3 { get; set; }

        public string ZuAbschlagText4 { get; set; }
        public decimal? ZuAbschlagBetrag4 { get; set; }

        /// <summary>
        /// OffenBetrag and OffeneSumme are separate properties with no link between them.
        /// </summary>
        public decimal? OffenBetrag { get; set; }
        public decimal? OffeneSumme { get; set; }

        public decimal? GesamtNettoBetrag { get; set; }

        public decimal? GesamtRabattBetrag { get; set; }
        public decimal? GesamtRabattBetragNetto { get; set; }
        public decimal? GesamtRabattBetragBrutto { get; set; }
        public decimal? GesamtRabattProzent { get; set; }

        public decimal? GesamtMwStSumme { get; set; }
        public decimal? GesamtMwStBetrag { get; set; }
        public decimal? GesamtMwStProzent { get; set; }

        public decimal? GesamtBruttoBetrag { get; set; }

        /// <summary>
        /// GesamtMwSt1 to 3 and USt1 to 3 each hold sum, percent and amount per tax rate; the two
        /// families are set independently.
        /// </summary>
        public decimal? GesamtMwSt1Betrag { get; set; }
        public decimal? GesamtMwSt2Betrag { get; set; }
        public decimal? GesamtMwSt3Betrag { get; set; }

        public decimal? GesamtMwSt1Summe { get; set; }
        public decimal? GesamtMwSt2Summe { get; set; }
        public decimal? GesamtMwSt3Summe { get; set; }

        public decimal? GesamtMwSt1Prozent { get; set; }
        public decimal? GesamtMwSt2Prozent { get; set; }
        public decimal? GesamtMwSt3Prozent { get; set; }

        public decimal? USt1Summe { get; set; }
        public decimal? USt1Prozent { get; set; }
        public decimal? USt1Betrag { get; set; }

        public decimal? USt2Summe { get; set; }
        public decimal? USt2Prozent { get; set; }
        public decimal? USt2Betrag { get; set; }

        public decimal? USt3Summe { get; set; }
        public decimal? USt3Prozent { get; set; }
        public decimal? USt3Betrag { get; set; }

        /// <summary>
        /// Checks only for null, so a GesamtMwSt2Betrag of 0 still makes this true; the Summe,
        /// Prozent and USt properties are not considered.
        /// </summary>
        public bool ExtraAusweisUSt { get { return GesamtMwSt1Betrag != null || GesamtMwSt2Betrag != null || GesamtMwSt3Betrag != null; } }

    }// Class
}// Namespace
