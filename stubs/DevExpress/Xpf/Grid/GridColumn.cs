// Stand-in for DevExpress: DevExpress.Xpf.Grid columns, total summaries and the grid's enums.
// A GridColumn describes one column (bound field, header, width, visibility, cell template,
// display settings); the GridControl turns it into a WPF DataGrid column.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    public enum AutoGenerateColumnsMode
    {
        None,
        AddNew
    }

    public enum MultiSelectMode
    {
        None,
        Row
    }

    public enum SummaryItemType
    {
        None,
        Sum,
        Count
    }

    public enum EditorShowMode
    {
        Default,
        MouseUp
    }

    public enum GridViewNavigationStyle
    {
        Row,
        Cell,
        None
    }

    public enum NewItemRowPosition
    {
        None,
        Top,
        Bottom
    }

    public enum RowAnimationKind
    {
        Default,
        None
    }

    public enum ShowFilterPanelMode
    {
        Default,
        Never
    }

    public class GridColumn : FrameworkContentElement
    {
        public static readonly DependencyProperty FieldNameProperty = DependencyProperty.Register(
            "FieldName", typeof(string), typeof(GridColumn), new PropertyMetadata(null, Rebuild));

        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header", typeof(object), typeof(GridColumn));

        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register(
            "Visible", typeof(bool), typeof(GridColumn), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register(
            "Width", typeof(DataGridLength), typeof(GridColumn), new FrameworkPropertyMetadata(DataGridLength.Auto, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty CellTemplateProperty = DependencyProperty.Register(
            "CellTemplate", typeof(DataTemplate), typeof(GridColumn), new PropertyMetadata(null, Rebuild));

        public static readonly DependencyProperty EditSettingsProperty = DependencyProperty.Register(
            "EditSettings", typeof(BaseEditSettings), typeof(GridColumn), new PropertyMetadata(null, Rebuild));

        internal GridControl Owner { get; set; }

        public string FieldName
        {
            get => (string)GetValue(FieldNameProperty);
            set => SetValue(FieldNameProperty, value);
        }

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public bool Visible
        {
            get => (bool)GetValue(VisibleProperty);
            set => SetValue(VisibleProperty, value);
        }

        public DataGridLength Width
        {
            get => (DataGridLength)GetValue(WidthProperty);
            set => SetValue(WidthProperty, value);
        }

        /// <summary>Whether the user may filter by this column (kept; the stand-in has no filter UI).</summary>
        public bool AllowColumnFiltering { get; set; }

        /// <summary>Template of a cell; its DataContext has Row, the row's object.</summary>
        public DataTemplate CellTemplate
        {
            get => (DataTemplate)GetValue(CellTemplateProperty);
            set => SetValue(CellTemplateProperty, value);
        }

        public BaseEditSettings EditSettings
        {
            get => (BaseEditSettings)GetValue(EditSettingsProperty);
            set => SetValue(EditSettingsProperty, value);
        }

        /// <summary>The header shown: Header, else the field name.</summary>
        internal string Caption => Header?.ToString() ?? FieldName;

        /// <summary>The cell value as the column shows it.</summary>
        internal string FormatValue(object value) =>
            EditSettings != null ? EditSettings.Format(value) : CriteriaEvaluator.Format(value, null);

        private static void Rebuild(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((GridColumn)d).Owner?.RebuildColumns();
    }

    /// <summary>The grid's columns; also found by field name.</summary>
    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
    }

    /// <summary>A total shown in the grid's footer: the sum or count of a field.</summary>
    public class GridSummaryItem : FrameworkContentElement
    {
        public static readonly DependencyProperty FieldNameProperty = DependencyProperty.Register(
            "FieldName", typeof(string), typeof(GridSummaryItem));

        public static readonly DependencyProperty SummaryTypeProperty = DependencyProperty.Register(
            "SummaryType", typeof(SummaryItemType), typeof(GridSummaryItem), new PropertyMetadata(SummaryItemType.None));

        public static readonly DependencyProperty DisplayFormatProperty = DependencyProperty.Register(
            "DisplayFormat", typeof(string), typeof(GridSummaryItem));

        public string FieldName
        {
            get => (string)GetValue(FieldNameProperty);
            set => SetValue(FieldNameProperty, value);
        }

        public SummaryItemType SummaryType
        {
            get => (SummaryItemType)GetValue(SummaryTypeProperty);
            set => SetValue(SummaryTypeProperty, value);
        }

        public string DisplayFormat
        {
            get => (string)GetValue(DisplayFormatProperty);
            set => SetValue(DisplayFormatProperty, value);
        }
    }

    public class GridSelectionChangedEventArgs : RoutedEventArgs
    {
        public GridSelectionChangedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
        }
    }

    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);

    /// <summary>The DataContext of a cell made from a column's CellTemplate.</summary>
    public class GridCellData
    {
        internal GridCellData(object row)
        {
            Row = row;
        }

        public object Row { get; }
    }
}
