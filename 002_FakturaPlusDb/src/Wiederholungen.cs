/*
 * Holds a repetition entry for one document. It has Von, BisDatum and BisAnzahl limits, an
 * Interval with its IntervalTyp, the LetzteBisDatum and LetzteBisAnzahl values, an IstAktiv flag,
 * a KundenGruppe and a Betreff.
 */
using System;

namespace FakturaPlusDb
{
    public class Wiederholungen
    {
        public System.Guid ID { get; set; }
        public Nullable<System.DateTime> Von { get; set; }
        public Nullable<System.DateTime> BisDatum { get; set; }
        public Nullable<int> BisAnzahl { get; set; }
        public Nullable<int> Interval { get; set; }
        public string IntervalTyp { get; set; }
        public Nullable<System.DateTime> LetzteBisDatum { get; set; }
        public Nullable<int> LetzteBisAnzahl { get; set; }
        public string KundenGruppe { get; set; }
        public bool IstAktiv { get; set; }
        public string Betreff { get; set; }
        public Nullable<int> Typ { get; set; }
        /// <summary>
        /// Unlike Buchungen, this key is not nullable, so each entry must carry a document key.
        /// </summary>
        public System.Guid Dokument_ID { get; set; }
        public Nullable<System.DateTime> LastDateChanged { get; set; }
    
        public virtual Dokumente Dokumente { get; set; }
    }
}
