/*
 * Holds one D record: processing flag, article number, text and line numbers, Unterkennzeichen,
 * one text line and Einfügetextbausteinnummer. Every field except Verarbeitung is kept as a raw
 * string, and Satzart always reports Dimensionssatz.
 */
using System.Diagnostics;
using SelroLor.Datanorm.Enum;

namespace SelroLor.Datanorm.Satz
{
    [DebuggerDisplay("{ArtikelNummer} {Dimensionstextnummer} {Zeilennummer} {Unterkennzeichen} {Textzeile} {Einfügetextbausteinnummer}")]
    public class DataNormDimensionsSatz : DataNormSatz
    {
        public override DataNormSatzArt Satzart { get { return DataNormSatzArt.Dimensionssatz; } }

        public DataNormVerarbeitung Verarbeitung { get; set; }
        public string ArtikelNummer { get; set; }
        public string Dimensionstextnummer { get; set; }
        public string Zeilennummer { get; set; }
        public string Unterkennzeichen { get; set; }
        public string Textzeile { get; set; }
        public string Einfügetextbausteinnummer { get; set; }
    }
}
