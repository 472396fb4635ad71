using System;
using SelroLor.Datanorm.Enum;

namespace SelroLor.Datanorm.Satz
{
    /// <summary>
    /// The V lead record. On export only Datum, the three texts and Währung are written; the
    /// version is always written as 04.
    /// </summary>
    public class DataNormHeader : DataNormSatz
    {
        /// <summary>
        /// Versanddatum 01.01.2011
        /// </summary>
        public DateTime Datum { get; set; }

        /// <summary>
        /// Informationstext 1
        /// </summary>
        public string InformationsText1 { get; set; }

        /// <summary>
        /// Informationstext 2
        /// </summary>
        public string InformationsText2 { get; set; }

        /// <summary>
        /// Informationstext 3
        /// </summary>
        public string InformationsText3 { get; set; }

        /// <summary>
        /// Version Datanorm 04
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// ISO Währungscode
        /// </summary>
        public string Währung { get; set; }

        public override DataNormSatzArt Satzart { get { return DataNormSatzArt.Vorlaufsatz; } }
    }
}
