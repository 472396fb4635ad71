// Stand-in for DevExpress's report renderer: the bands of a report (margins, report header and
// footer, group headers and footers, detail, and detail reports over a data member). They hold
// controls and values; ReportRenderer decides from their kind where and how often each prints.
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace DevExpress.XtraReports.UI
{
    public enum XRColumnSortOrder
    {
        None,
        Ascending
    }

    /// <summary>A field that rows are grouped or sorted by.</summary>
    public class GroupField
    {
        public GroupField(string fieldName, XRColumnSortOrder sortOrder)
        {
            FieldName = fieldName;
            SortOrder = sortOrder;
        }

        public string FieldName { get; set; }
        public XRColumnSortOrder SortOrder { get; set; }

        public override string ToString() => FieldName;
    }

    public class GroupFieldCollection : Collection<GroupField>
    {
        public void AddRange(GroupField[] fields)
        {
            foreach (var field in fields)
                Add(field);
        }
    }

    public class Band : XRControl
    {
        public Band()
        {
            Controls = new XRControlCollection(this);
        }

        [Browsable(false)]
        public XRControlCollection Controls { get; }
        public float HeightF { get; set; }
        /// <summary>Whether the designer shows the band opened; printing ignores it.</summary>
        public bool Expanded { get; set; } = true;
    }

    public class DetailBand : Band
    {
        public GroupFieldCollection SortFields { get; } = new GroupFieldCollection();
    }

    /// <summary>Printed in the top margin of every page.</summary>
    public class TopMarginBand : Band
    {
    }

    /// <summary>Printed in the bottom margin of every page.</summary>
    public class BottomMarginBand : Band
    {
    }

    /// <summary>Printed once before the rows of its report or detail report.</summary>
    public class ReportHeaderBand : Band
    {
    }

    /// <summary>Printed once after the rows of its report or detail report.</summary>
    public class ReportFooterBand : Band
    {
    }

    /// <summary>
    /// Printed before each group of rows that share the values of GroupFields (without fields, once
    /// before all rows). A higher Level groups outside a lower one.
    /// </summary>
    public class GroupHeaderBand : Band
    {
        public GroupFieldCollection GroupFields { get; } = new GroupFieldCollection();
        public int Level { get; set; }
        /// <summary>Printed again at the top of each page that the group continues on.</summary>
        public bool RepeatEveryPage { get; set; }
    }

    /// <summary>Printed after each group of the GroupHeaderBand of the same Level.</summary>
    public class GroupFooterBand : Band
    {
        public int Level { get; set; }
    }

    public class BandCollection : Collection<Band>
    {
        private readonly XtraReportBase _owner;

        internal BandCollection(XtraReportBase pOwner)
        {
            _owner = pOwner;
        }

        public void AddRange(Band[] bands)
        {
            foreach (var band in bands)
                Add(band);
        }

        protected override void InsertItem(int index, Band item)
        {
            item.Parent = _owner;
            base.InsertItem(index, item);
        }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ReportPrintOptions
    {
        /// <summary>How often the detail band prints when the data member holds no rows.</summary>
        public int DetailCountOnEmptyDataSource { get; set; } = 1;
    }

    /// <summary>A report or detail report: bands printed over the rows of a data source.</summary>
    public class XtraReportBase : Band
    {
        public XtraReportBase()
        {
            Bands = new BandCollection(this);
        }

        [Browsable(false)]
        public BandCollection Bands { get; }
        [Browsable(false)]
        public object DataSource { get; set; }
        /// <summary>The property of the data row (or of the data source) whose rows this prints.</summary>
        public string DataMember { get; set; }
        public ReportPrintOptions ReportPrintOptions { get; } = new ReportPrintOptions();
    }

    /// <summary>Prints its bands after each detail row of its parent, over the row's DataMember.</summary>
    public class DetailReportBand : XtraReportBase
    {
        /// <summary>Order among the detail reports of the same parent.</summary>
        public int Level { get; set; }
    }
}
