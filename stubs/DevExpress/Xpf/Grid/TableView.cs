// Stand-in for DevExpress: DevExpress.Xpf.Grid.DataViewBase and TableView, the settings of how a
// GridControl shows its rows (editing, column widths, grid lines, row indicator, check-box
// selector column, total summary, row colours through CustomRowAppearance), and the grid's print
// preview: the pages of its PDF export in a window that can print them and save them as PDF or Excel.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Printing;

namespace DevExpress.Xpf.Grid
{
    public class CustomRowAppearanceEventArgs : RoutedEventArgs
    {
        public CustomRowAppearanceEventArgs(RoutedEvent routedEvent, object source, object row) : base(routedEvent, source)
        {
            Row = row;
        }

        /// <summary>The row's object.</summary>
        public object Row { get; }

        /// <summary>Set by a handler to colour the row.</summary>
        public Brush Background { get; set; }

        /// <summary>Set by a handler to colour the row's text.</summary>
        public Brush Foreground { get; set; }
    }

    public delegate void CustomRowAppearanceEventHandler(object sender, CustomRowAppearanceEventArgs e);

    public abstract partial class DataViewBase : FrameworkContentElement
    {
        public static readonly DependencyProperty ShowCheckBoxSelectorColumnProperty = Register("ShowCheckBoxSelectorColumn", false, true);

        internal GridControl Grid { get; set; }

        /// <summary>Adds a first column of check boxes that select their rows.</summary>
        public bool ShowCheckBoxSelectorColumn
        {
            get => (bool)GetValue(ShowCheckBoxSelectorColumnProperty);
            set => SetValue(ShowCheckBoxSelectorColumnProperty, value);
        }

        /// <summary>The hidden columns (those the user could show again).</summary>
        public IList<GridColumn> ColumnChooserColumns =>
            Grid?.Columns.Where(c => !c.Visible).ToList() ?? new List<GridColumn>();

        /// <summary>Shows the grid's visible rows as a table in a window that can print them and export them.</summary>
        public void ShowPrintPreview(Window owner)
        {
            if (Grid != null) ReportPages.ShowPreview(owner, ReportPages.ToFixedDocument(CreatePages()), this);
        }

        /// <summary>Applies the view's settings to the grid's DataGrid.</summary>
        internal virtual void Apply(DataGrid grid)
        {
        }

        internal virtual void OnLoadingRow(DataGridRow row)
        {
        }

        /// <summary>Registers a setting; when it changes the grid applies it again (and rebuilds its columns if asked).</summary>
        protected static DependencyProperty Register<T>(string name, T defaultValue, bool rebuildColumns = false, Type owner = null) =>
            DependencyProperty.Register(name, typeof(T), owner ?? typeof(DataViewBase), new PropertyMetadata(defaultValue, (d, e) =>
            {
                var grid = ((DataViewBase)d).Grid;
                if (grid == null) return;
                grid.ApplyView();
                if (rebuildColumns) grid.RebuildColumns();
            }));
    }

    public class TableView : DataViewBase
    {
        public static readonly DependencyProperty AllowEditingProperty = Register("AllowEditing", true, owner: typeof(TableView));
        public static readonly DependencyProperty AllowPerPixelScrollingProperty = Register("AllowPerPixelScrolling", false, owner: typeof(TableView));
        public static readonly DependencyProperty AutoWidthProperty = Register("AutoWidth", false, true, typeof(TableView));
        public static readonly DependencyProperty NavigationStyleProperty = Register("NavigationStyle", GridViewNavigationStyle.Cell, owner: typeof(TableView));
        public static readonly DependencyProperty NewItemRowPositionProperty = Register("NewItemRowPosition", NewItemRowPosition.None, owner: typeof(TableView));
        public static readonly DependencyProperty RowMinHeightProperty = Register("RowMinHeight", 0.0, owner: typeof(TableView));
        public static readonly DependencyProperty ShowHorizontalLinesProperty = Register("ShowHorizontalLines", true, owner: typeof(TableView));
        public static readonly DependencyProperty ShowIndicatorProperty = Register("ShowIndicator", true, owner: typeof(TableView));
        public static readonly DependencyProperty ShowTotalSummaryProperty = Register("ShowTotalSummary", false, owner: typeof(TableView));
        public static readonly DependencyProperty ShowVerticalLinesProperty = Register("ShowVerticalLines", true, owner: typeof(TableView));

        public static readonly RoutedEvent CustomRowAppearanceEvent = EventManager.RegisterRoutedEvent(
            "CustomRowAppearance", RoutingStrategy.Direct, typeof(CustomRowAppearanceEventHandler), typeof(TableView));

        public bool AllowEditing { get => (bool)GetValue(AllowEditingProperty); set => SetValue(AllowEditingProperty, value); }
        public bool AllowPerPixelScrolling { get => (bool)GetValue(AllowPerPixelScrollingProperty); set => SetValue(AllowPerPixelScrollingProperty, value); }
        /// <summary>Columns without a width of their own share the grid's width.</summary>
        public bool AutoWidth { get => (bool)GetValue(AutoWidthProperty); set => SetValue(AutoWidthProperty, value); }
        public GridViewNavigationStyle NavigationStyle { get => (GridViewNavigationStyle)GetValue(NavigationStyleProperty); set => SetValue(NavigationStyleProperty, value); }
        public NewItemRowPosition NewItemRowPosition { get => (NewItemRowPosition)GetValue(NewItemRowPositionProperty); set => SetValue(NewItemRowPositionProperty, value); }
        public double RowMinHeight { get => (double)GetValue(RowMinHeightProperty); set => SetValue(RowMinHeightProperty, value); }
        public bool ShowHorizontalLines { get => (bool)GetValue(ShowHorizontalLinesProperty); set => SetValue(ShowHorizontalLinesProperty, value); }
        /// <summary>Shows the row headers at the left.</summary>
        public bool ShowIndicator { get => (bool)GetValue(ShowIndicatorProperty); set => SetValue(ShowIndicatorProperty, value); }
        /// <summary>Shows the TotalSummary items in a footer line.</summary>
        public bool ShowTotalSummary { get => (bool)GetValue(ShowTotalSummaryProperty); set => SetValue(ShowTotalSummaryProperty, value); }
        public bool ShowVerticalLines { get => (bool)GetValue(ShowVerticalLinesProperty); set => SetValue(ShowVerticalLinesProperty, value); }

        // Settings of the suite's own grid features (search panel, group panel, ...) that the
        // stand-in has not: kept as set, not applied.
        public bool AllowFixedColumnMenu { get; set; }
        public EditorShowMode EditorShowMode { get; set; }
        public double FixedLineWidth { get; set; }
        public RowAnimationKind RowAnimationKind { get; set; }
        public string SearchColumns { get; set; }
        public string SearchPanelNullText { get; set; }
        public bool ShowColumnCommands { get; set; }
        public bool ShowDataNavigator { get; set; }
        public bool ShowExportNotAppliedMessage { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public bool ShowGroupPanel { get; set; }
        public bool ShowIndicatorHeader { get; set; }
        public bool ShowSearchPanelCloseButton { get; set; }
        public bool ShowSearchPanelFindButton { get; set; }
        public bool ShowSearchPanelMRUButton { get; set; }
        public bool ShowUpdateRowButtons { get; set; }

        /// <summary>Raised for each row shown; a handler may colour it.</summary>
        public event CustomRowAppearanceEventHandler CustomRowAppearance
        {
            add => AddHandler(CustomRowAppearanceEvent, value);
            remove => RemoveHandler(CustomRowAppearanceEvent, value);
        }

        internal override void Apply(DataGrid grid)
        {
            grid.IsReadOnly = !AllowEditing;
            grid.CanUserAddRows = AllowEditing && NewItemRowPosition != NewItemRowPosition.None;
            grid.SelectionUnit = NavigationStyle == GridViewNavigationStyle.Cell && grid.SelectionMode == DataGridSelectionMode.Single && AllowEditing
                ? DataGridSelectionUnit.CellOrRowHeader
                : DataGridSelectionUnit.FullRow;
            grid.GridLinesVisibility = ShowHorizontalLines
                ? (ShowVerticalLines ? DataGridGridLinesVisibility.All : DataGridGridLinesVisibility.Horizontal)
                : (ShowVerticalLines ? DataGridGridLinesVisibility.Vertical : DataGridGridLinesVisibility.None);
            grid.HeadersVisibility = ShowIndicator ? DataGridHeadersVisibility.All : DataGridHeadersVisibility.Column;
            grid.MinRowHeight = RowMinHeight;
            VirtualizingPanel.SetScrollUnit(grid, AllowPerPixelScrolling ? ScrollUnit.Pixel : ScrollUnit.Item);
        }

        internal override void OnLoadingRow(DataGridRow row)
        {
            var e = new CustomRowAppearanceEventArgs(CustomRowAppearanceEvent, this, row.Item);
            RaiseEvent(e);
            if (e.Background != null) row.Background = e.Background;
            else row.ClearValue(Control.BackgroundProperty);
            if (e.Foreground != null) row.Foreground = e.Foreground;
            else row.ClearValue(Control.ForegroundProperty);
        }
    }
}
