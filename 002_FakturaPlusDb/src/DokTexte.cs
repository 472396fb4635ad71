/*
 * Holds one named text block, keyed by a document type and a text type, with a nullable Standard
 * flag and a change timestamp.
 */
using System;

namespace SelroLor.DAL
{
    public class DokText
    {
        public System.Guid ID { get; set; }
        public int DokumentTyp { get; set; }
        public int TextTyp { get; set; }
        public string Text { get; set; }
        public string Name { get; set; }
        public Nullable<bool> Standard { get; set; }
        public Nullable<System.DateTime> LastDateChanged { get; set; }
    }
}
