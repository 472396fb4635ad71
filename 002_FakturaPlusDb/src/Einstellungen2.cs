/*
 * Stores one setting per record as a Name with a string Value, plus an optional SortOrder and a
 * change timestamp.
 */
using System;

namespace FakturaPlusDb
{
    public class Einstellungen2
    {
        public System.Guid ID { get; set; }
        public string Name { get; set; }
        public Nullable<int> SortOrder { get; set; }
        public string Value { get; set; }
        public Nullable<System.DateTime> LastDateChanged { get; set; }
    }
}
