/*
 * Holds one Warengruppe record: Hauptwarengruppe, Warengruppe, Bezeichnung and the processing
 * flag. Equals and GetHashCode both use only the three text fields. As a result, two records that
 * differ only in Verarbeitung count as the same entry.
 */
using System;
using System.Diagnostics;
using SelroLor.Datanorm.Enum;

namespace SelroLor.Datanorm.Satz
{
    [DebuggerDisplay("{Hauptwarengruppe} {Warengruppe} {Bezeichnung}")]
    public class DataNormWarengruppeSatz : DataNormSatz, IEquatable<DataNormWarengruppeSatz>
    {
        public override DataNormSatzArt Satzart { get { return DataNormSatzArt.Warengruppe; } }

        /// <summary>
        /// Gibt die Hautpwarengruppe an. PFlichtangabe -> https://www.datec.at/fileadmin/user/Service/Datanorm/doc_files/downloads/datanorm_401_abs.pdf.
        /// </summary>
        public string Hauptwarengruppe { get; set; }

        /// <summary>
        /// Gibt die Warengruppe an. Pflichtangabe -> https://www.datec.at/fileadmin/user/Service/Datanorm/doc_files/downloads/datanorm_401_abs.pdf.
        /// </summary>
        public string Warengruppe { get; set; }

        /// <summary>
        /// Verarbeitungkennzeichen -> https://www.datec.at/fileadmin/user/Service/Datanorm/doc_files/downloads/datanorm_401_abs.pdf.
        /// </summary>
        public DataNormVerarbeitung Verarbeitung { get; set; }

        /// <summary>
        /// Die Bezeichnungdef Warengruppen. Pflichtangabe -> https://www.datec.at/fileadmin/user/Service/Datanorm/doc_files/downloads/datanorm_401_abs.pdf.
        /// </summary>
        public string Bezeichnung { get; set; }

        /// <summary>
        /// Ordinal comparison of the three text fields. Verarbeitung is left out on purpose of the
        /// key.
        /// </summary>
        public bool Equals(DataNormWarengruppeSatz other)
        {
            return this.Hauptwarengruppe == other.Hauptwarengruppe && this.Warengruppe == other.Warengruppe && this.Bezeichnung == other.Bezeichnung;
        }

        public override int GetHashCode()
        {
            // XOR ignores field order, so swapping the values of Hauptwarengruppe and Warengruppe
            // gives the same hash; Equals still tells those records apart.
            return this.Hauptwarengruppe.GetHashCode() ^ this.Warengruppe.GetHashCode() ^ this.Bezeichnung.GetHashCode();
        }
    }
}
