/*
 * Holds one contract row for display, with customer, period, status and billing mode. Its position
 * rows are kept in a list that the constructor creates empty. The billing text is built on each
 * read from VerrechnungsTyp, Interval and IntervalTyp.
 */
using System;
using System.Collections.Generic;

namespace SelroLor.DAL.ViewItems
{
    [System.Diagnostics.DebuggerDisplay("{Nummer} {Kunde}")]
    public class VertragViewItem
    {
        public VertragViewItem()
        {
            // The list starts empty rather than null, so callers can add rows at once.
            VertragsPosition = new List<VertragsPositionViewItem>();
        }

        public Guid                 ID                { get; set; }
        public int?                 Nummer            { get; set; }
        public VertragStatus        Status            { get; set; }
        public string               StatusText        { get; set; }
        public int?                 StatusWert        { get; set; }
        public DateTime?            Datum             { get; set; }
        public string               Name              { get; set; }
        public string               Kunde             { get; set; }
        public Guid?                KundeId           { get; set; }
        public DateTime?            VonDatum          { get; set; }
        public DateTime?            BisDatum          { get; set; }
        public bool?                AutoWiederholung  { get; set; }
        public DateTime?            VerrechnetBis     { get; set; }
        public VertragAbbrechnungStatus VerrechnungsTyp   { get; set; }
        public string               VerrechnungsTypText 
        {
            get 
            {
                // For Individuell, Interval 3 and IntervalTyp "Monate", the result is "3 Monate".
                // IndividuellEnde appends " E" and gives "3 Monate E". Every other value returns
                // its enum name. A null Interval or IntervalTyp formats as an empty string.
                switch (VerrechnungsTyp) 
                {
                    case VertragAbbrechnungStatus.Individuell:
                        return string.Format("{0} {1}", Interval, IntervalTyp);
                    case VertragAbbrechnungStatus.IndividuellEnde:
                        return string.Format("{0} {1} E", Interval, IntervalTyp);
                    default:
                        return Enum.GetName(typeof(VertragAbbrechnungStatus), VerrechnungsTyp);
                }
            }
        }

        public int?                 Interval          { get; set; }
        public string               IntervalTyp       { get; set; }

        public IList<VertragsPositionViewItem> VertragsPosition { get; set; }
    }
}
