/*
 * Serializable data about the issuing tenant, from contact and bank details to identifiers, with
 * one computed property that joins the address parts into a single line.
 */
using System;

namespace SelroLor.Reports
{
    [Serializable]
    public class ReportMandant
    {
        public string Name { get; set; }
        public string Uid { get; set; }
        public string Anschrift { get; set; }
        public string Postfach { get; set; }
        public string Ort { get; set; }
        public string Plz { get; set; }
        public string Land { get; set; }
        public string Telefon { get; set; }
        public string Email { get; set; }
        public string Kontakt { get; set; }
        public string Kontoinhaber { get; set; }
        public string Iban { get; set; }
        public string Bic { get; set; }
        public string Lieferantennummer { get; set; }
        public string Steuernummer { get; set; }
        public string Kuerzel { get; set; }
        /// <summary>
        /// Joins five parts with single spaces; a null part formats as empty, so with Postfach null
        /// the text has two adjacent spaces between Anschrift and Plz before CleanUp.
        /// </summary>
        public string Adresse
        {
            get
            {
                return string.Format("{0} {1} {2} {3} {4}", Anschrift, Postfach, Plz, Ort, Land).CleanUp();
            }
        }

    }// Class
}// Namespace
