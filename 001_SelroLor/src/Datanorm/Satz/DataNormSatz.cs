/*
 * Base of every record type; Satzart tells parsed records apart.
 */
using SelroLor.Datanorm.Enum;

namespace SelroLor.Datanorm.Satz
{
    public abstract class DataNormSatz
    {
        public abstract DataNormSatzArt Satzart { get; }
    }
}
