/*
 * Serializable postal address for reports, whose two read-only properties build one-line address
 * strings from the stored parts.
 */
using System;

namespace SelroLor.Reports
{
    [Serializable]
    public class ReportAdresse
    {
        public string Strasse { get; set; }
        public string Postfach { get; set; }
        public string Plz { get; set; }
        public string Ort { get; set; }
        public string Land { get; set; }

        /// <summary>
        /// Null parts format as empty text, so Plz "1010" with Ort null gives "1010 " before
        /// CleanUp; PlzOrtLand builds on this result and passes it through CleanUp again.
        /// </summary>
        public string PlzOrt { get { return string.Format("{0} {1}", Plz, Ort).CleanUp(); } }
        public string PlzOrtLand { get { return string.Format("{0} {1}", PlzOrt, Land).CleanUp(); } }

    }// Class
}// Namespace
