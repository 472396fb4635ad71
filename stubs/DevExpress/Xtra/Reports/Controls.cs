// Stand-in for DevExpress's report renderer: the controls a report band holds (label, rich text,
// picture, line) with the properties the program's report code sets. They only hold values;
// ReportRenderer lays them out over the data rows and the exports draw the result.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public enum ValueSuppressType
    {
        Leave,
        SuppressAndShrink
    }

    public enum SummaryRunning
    {
        None,
        Group
    }

    /// <summary>
    /// Binds a control property ("Text", "Rtf", "Visible", "ForeColor", "Font.Size", ...) to an
    /// expression over the data row, evaluated when the control is printed.
    /// </summary>
    public class ExpressionBinding
    {
        /// <summary>The event is always printing ("BeforePrint").</summary>
        public ExpressionBinding(string eventName, string propertyName, string expression)
        {
            PropertyName = propertyName;
            Expression = expression;
        }

        public string PropertyName { get; set; }
        public string Expression { get; set; }

        public override string ToString() => PropertyName + ": " + Expression;
    }

    public class ExpressionBindingCollection : Collection<ExpressionBinding>
    {
        public void AddRange(ExpressionBinding[] bindings)
        {
            foreach (var binding in bindings)
                Add(binding);
        }
    }

    /// <summary>Which of a control's own style values win over its style sheet; only stored.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class StylePriority
    {
        public bool UseFont { get; set; } = true;
        public bool UseBackColor { get; set; } = true;
        public bool UsePadding { get; set; } = true;
        public bool UseTextAlignment { get; set; } = true;
    }

    /// <summary>Names of script handlers; report scripts are not run by this stand-in.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class XRControlScripts
    {
        public string OnPrintOnPage { get; set; }
    }

    /// <summary>Makes a label's aggregate functions (sumSum, ...) run over the rows of its group.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class XRSummary
    {
        public SummaryRunning Running { get; set; }
    }

    public class XRControlCollection : Collection<XRControl>
    {
        private readonly XRControl _owner;

        internal XRControlCollection(XRControl pOwner)
        {
            _owner = pOwner;
        }

        public void AddRange(XRControl[] controls)
        {
            foreach (var control in controls)
                Add(control);
        }

        protected override void InsertItem(int index, XRControl item)
        {
            item.Parent = _owner;
            base.InsertItem(index, item);
        }
    }

    public class XRControl : IDisposable, ISupportInitialize
    {
        public string Name { get; set; }
        /// <summary>Report units per inch that the control's location, size and padding are in.</summary>
        public float Dpi { get; set; }
        /// <summary>The control's own font; null takes the parent's.</summary>
        public Font Font { get; set; }
        public Color BackColor { get; set; }
        public PaddingInfo Padding { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public bool KeepTogether { get; set; }
        public bool CanGrow { get; set; } = true;
        public bool CanShrink { get; set; }
        public bool Visible { get; set; } = true;
        public PointFloat LocationFloat { get; set; }
        public SizeF SizeF { get; set; }
        public object Tag { get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public StylePriority StylePriority { get; } = new StylePriority();
        public ExpressionBindingCollection ExpressionBindings { get; } = new ExpressionBindingCollection();
        [Browsable(false)]
        public XRControl Parent { get; internal set; }

        /// <summary>The font in effect: the control's own, else the nearest parent's.</summary>
        internal Font EffectiveFont => Font ?? Parent?.EffectiveFont;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        public override string ToString() => Name ?? GetType().Name;
    }

    public class XRLabel : XRControl
    {
        public string Text { get; set; }
        /// <summary>A composite format such as "{0:c2}" for the bound value.</summary>
        public string TextFormatString { get; set; }
        public bool Multiline { get; set; }
        public bool WordWrap { get; set; } = true;
        public ValueSuppressType ProcessNullValues { get; set; }
        public XRSummary Summary { get; set; }
        public XRControlScripts Scripts { get; } = new XRControlScripts();
    }

    public class XRRichText : XRControl
    {
        /// <summary>The RTF text (the "Rtf" binding replaces it when printed).</summary>
        public string SerializableRtfString { get; set; }
    }

    public class XRPictureBox : XRControl
    {
        public Image Image { get; set; }
        public ImageSizeMode Sizing { get; set; }
    }

    public class XRLine : XRControl
    {
        public float LineWidth { get; set; } = 1F;
    }
}
