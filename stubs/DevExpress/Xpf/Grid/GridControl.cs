// Stand-in for DevExpress: DevExpress.Xpf.Grid.GridControl, shown as a WPF DataGrid. It lists
// ItemsSource through its own collection view (so filtering and sorting stay inside the grid),
// with the columns of Columns (or, with AutoGenerateColumns AddNew, one per property), filter
// criteria (FilterString and per-column filters), selection by row handle (a row handle is the
// row's index in the filtered and sorted view), a total-summary footer, and its column layout
// saved to and restored from an XML file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    [ContentProperty("Columns")]
    public class GridControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(object), typeof(GridControl), new PropertyMetadata(null, (d, e) => ((GridControl)d).OnItemsSourceChanged()));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            "SelectedItem", typeof(object), typeof(GridControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((GridControl)d).OnSelectedItemChanged(e.NewValue)));

        public static readonly DependencyProperty AutoGenerateColumnsProperty = DependencyProperty.Register(
            "AutoGenerateColumns", typeof(AutoGenerateColumnsMode), typeof(GridControl), new PropertyMetadata(AutoGenerateColumnsMode.None, (d, e) => ((GridControl)d).GenerateColumns()));

        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(
            "SelectionMode", typeof(MultiSelectMode), typeof(GridControl), new PropertyMetadata(MultiSelectMode.None, (d, e) => ((GridControl)d).ApplyView()));

        public static readonly DependencyProperty IsSynchronizedWithCurrentItemProperty = DependencyProperty.Register(
            "IsSynchronizedWithCurrentItem", typeof(bool?), typeof(GridControl), new PropertyMetadata(null, (d, e) => ((GridControl)d)._grid.IsSynchronizedWithCurrentItem = (bool?)e.NewValue));

        public static readonly DependencyProperty ShowLoadingPanelProperty = DependencyProperty.Register(
            "ShowLoadingPanel", typeof(bool), typeof(GridControl),
            new PropertyMetadata(false, (d, e) => ((GridControl)d)._loadingPanel.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public static readonly DependencyProperty FilterStringProperty = DependencyProperty.Register(
            "FilterString", typeof(string), typeof(GridControl), new PropertyMetadata(null, (d, e) => ((GridControl)d).OnFilterStringChanged((string)e.NewValue)));

        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register(
            "View", typeof(DataViewBase), typeof(GridControl), new PropertyMetadata(null, (d, e) => ((GridControl)d).OnViewChanged((DataViewBase)e.OldValue, (DataViewBase)e.NewValue)));

        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectionChanged", RoutingStrategy.Direct, typeof(GridSelectionChangedEventHandler), typeof(GridControl));

        private readonly DataGrid _grid = new DataGrid
        {
            AutoGenerateColumns = false,
            CanUserAddRows = false,
            CanUserDeleteRows = false,
            SelectionUnit = DataGridSelectionUnit.FullRow
        };

        private readonly TextBlock _summary = new TextBlock { Margin = new Thickness(4, 2, 4, 2), Visibility = Visibility.Collapsed };
        private readonly ProgressBar _loadingPanel = new ProgressBar { IsIndeterminate = true, Height = 6, VerticalAlignment = VerticalAlignment.Top, Visibility = Visibility.Collapsed };
        private readonly System.Windows.Controls.Grid _root = new System.Windows.Controls.Grid();
        private readonly Dictionary<string, CriteriaOperator> _columnFilters = new Dictionary<string, CriteriaOperator>();
        private readonly Dictionary<GridColumn, DataGridColumn> _gridColumns = new Dictionary<GridColumn, DataGridColumn>();
        private CriteriaOperator _filter;
        private ICollectionView _view;
        private bool _syncingSelection;

        public GridControl()
        {
            Columns = new GridColumnCollection();
            Columns.CollectionChanged += OnColumnsChanged;
            TotalSummary = new ObservableCollection<GridSummaryItem>();
            TotalSummary.CollectionChanged += (s, e) => UpdateSummary();
            _grid.SelectionChanged += OnGridSelectionChanged;
            _grid.LoadingRow += (s, e) => View?.OnLoadingRow(e.Row);
            _grid.SetBinding(ForegroundProperty, new Binding("Foreground") { Source = this });
            _grid.Language = XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag);
            DockPanel.SetDock(_summary, Dock.Bottom);
            var dock = new DockPanel();
            dock.Children.Add(_summary);
            dock.Children.Add(_grid);
            _root.Children.Add(dock);
            _root.Children.Add(_loadingPanel);
            AddVisualChild(_root);
            AddLogicalChild(_root);
            ApplyView();
        }

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public AutoGenerateColumnsMode AutoGenerateColumns
        {
            get => (AutoGenerateColumnsMode)GetValue(AutoGenerateColumnsProperty);
            set => SetValue(AutoGenerateColumnsProperty, value);
        }

        public MultiSelectMode SelectionMode
        {
            get => (MultiSelectMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public bool? IsSynchronizedWithCurrentItem
        {
            get => (bool?)GetValue(IsSynchronizedWithCurrentItemProperty);
            set => SetValue(IsSynchronizedWithCurrentItemProperty, value);
        }

        /// <summary>Shows a running bar over the grid while data loads.</summary>
        public bool ShowLoadingPanel
        {
            get => (bool)GetValue(ShowLoadingPanelProperty);
            set => SetValue(ShowLoadingPanelProperty, value);
        }

        /// <summary>The grid's filter, e.g. "[IstLieferant] = True And [Datum] &lt;= #2024-03-02#".</summary>
        public string FilterString
        {
            get => (string)GetValue(FilterStringProperty);
            set => SetValue(FilterStringProperty, value);
        }

        public DataViewBase View
        {
            get => (DataViewBase)GetValue(ViewProperty);
            set => SetValue(ViewProperty, value);
        }

        public GridColumnCollection Columns { get; }

        public ObservableCollection<GridSummaryItem> TotalSummary { get; }

        public event GridSelectionChangedEventHandler SelectionChanged
        {
            add => AddHandler(SelectionChangedEvent, value);
            remove => RemoveHandler(SelectionChangedEvent, value);
        }

        public IList SelectedItems => _grid.SelectedItems;

        public object CurrentItem => _grid.CurrentItem ?? _grid.SelectedItem;

        /// <summary>Number of rows that pass the filter.</summary>
        public int VisibleRowCount => _view is CollectionView cv ? cv.Count : 0;

        public object GetFocusedRow() => CurrentItem;

        public int GetRowHandleByVisibleIndex(int visibleIndex) => visibleIndex;

        internal object GetRow(int rowHandle) =>
            _view is CollectionView cv && rowHandle >= 0 && rowHandle < cv.Count ? cv.GetItemAt(rowHandle) : null;

        public object GetCellValue(int rowHandle, GridColumn column) => GetCellValue(rowHandle, column?.FieldName);

        public object GetCellValue(int rowHandle, string fieldName)
        {
            var row = GetRow(rowHandle);
            return row == null || fieldName == null ? null : RowScope.GetValue(row, fieldName);
        }

        /// <summary>The handle of the first row whose field equals the value, else int.MinValue.</summary>
        public int FindRowByValue(string fieldName, object value)
        {
            for (int i = 0; i < VisibleRowCount; i++)
                if (Equals(GetCellValue(i, fieldName), value)) return i;
            return int.MinValue;
        }

        public int[] GetSelectedRowHandles() =>
            _view is CollectionView cv
                ? _grid.SelectedItems.Cast<object>().Select(i => cv.IndexOf(i)).Where(i => i >= 0).OrderBy(i => i).ToArray()
                : new int[0];

        public void SelectItem(int rowHandle)
        {
            var row = GetRow(rowHandle);
            if (row == null) return;
            if (_grid.SelectionMode == DataGridSelectionMode.Extended) _grid.SelectedItems.Add(row);
            else _grid.SelectedItem = row;
        }

        public void SelectAll()
        {
            if (_grid.SelectionMode == DataGridSelectionMode.Extended) _grid.SelectAll();
        }

        public void UnselectAll() => _grid.UnselectAll();

        public void ClearSorting()
        {
            _view?.SortDescriptions.Clear();
            foreach (var column in _grid.Columns) column.SortDirection = null;
        }

        /// <summary>Reads the rows again (after the list changed without notifying).</summary>
        public void RefreshData()
        {
            if (_view != null && !(ItemsSource is IList)) OnItemsSourceChanged();
            else _view?.Refresh();
            UpdateSummary();
        }

        /// <summary>The filter on a column's field, null when it has none.</summary>
        public CriteriaOperator GetColumnFilterCriteria(GridColumn column) =>
            column?.FieldName != null && _columnFilters.TryGetValue(column.FieldName, out var filter) ? filter : null;

        public void ClearColumnFilter(GridColumn column)
        {
            if (column?.FieldName != null && _columnFilters.Remove(column.FieldName)) ApplyFilter();
        }

        /// <summary>Adds a filter; it replaces the filter on the field it names.</summary>
        public void MergeColumnFilters(CriteriaOperator criteria)
        {
            if (criteria == null) return;
            _columnFilters[criteria.PropertyName ?? string.Empty] = criteria;
            ApplyFilter();
        }

        /// <summary>Saves the columns' order, width, visibility and sorting.</summary>
        public void SaveLayoutToXml(string path)
        {
            var sorts = _view?.SortDescriptions.ToList() ?? new List<SortDescription>();
            var widthConverter = new DataGridLengthConverter();
            new XDocument(new XElement("GridLayout",
                Columns.Select(c =>
                {
                    var e = new XElement("Column",
                        new XAttribute("FieldName", c.FieldName ?? string.Empty),
                        new XAttribute("Visible", c.Visible),
                        new XAttribute("Width", widthConverter.ConvertToInvariantString(c.Width)));
                    if (_gridColumns.TryGetValue(c, out var g)) e.Add(new XAttribute("DisplayIndex", g.DisplayIndex));
                    var sort = sorts.FindIndex(s => s.PropertyName == c.FieldName);
                    if (sort >= 0) e.Add(new XAttribute("Sort", sorts[sort].Direction), new XAttribute("SortIndex", sort));
                    return e;
                }))).Save(path);
        }

        public void RestoreLayoutFromXml(string path)
        {
            var widthConverter = new DataGridLengthConverter();
            var saved = XDocument.Load(path).Root.Elements("Column").ToList();
            foreach (var e in saved)
            {
                var column = Columns[(string)e.Attribute("FieldName")];
                if (column == null) continue;
                column.Visible = (bool)e.Attribute("Visible");
                column.Width = (DataGridLength)widthConverter.ConvertFromInvariantString((string)e.Attribute("Width"));
                if (e.Attribute("DisplayIndex") != null && _gridColumns.TryGetValue(column, out var g))
                {
                    int index = (int)e.Attribute("DisplayIndex");
                    if (index >= 0 && index < _grid.Columns.Count) g.DisplayIndex = index;
                }
            }
            if (_view == null) return;
            ClearSorting();
            foreach (var e in saved.Where(x => x.Attribute("Sort") != null).OrderBy(x => (int)x.Attribute("SortIndex")))
            {
                var field = (string)e.Attribute("FieldName");
                var direction = (ListSortDirection)Enum.Parse(typeof(ListSortDirection), (string)e.Attribute("Sort"));
                _view.SortDescriptions.Add(new SortDescription(field, direction));
                var column = Columns[field];
                if (column != null && _gridColumns.TryGetValue(column, out var g)) g.SortDirection = direction;
            }
        }

        /// <summary>The visible columns (in display order) and the values of the filtered, sorted rows.</summary>
        internal (List<GridColumn> Columns, List<object[]> Rows) GetDisplayTable()
        {
            var columns = Columns.Where(c => c.Visible)
                .OrderBy(c => _gridColumns.TryGetValue(c, out var g) ? g.DisplayIndex : int.MaxValue).ToList();
            var rows = new List<object[]>();
            for (int i = 0; i < VisibleRowCount; i++)
                rows.Add(columns.Select(c => GetCellValue(i, c)).ToArray());
            return (columns, rows);
        }

        protected override IEnumerator LogicalChildren =>
            new object[] { _root }.Concat(Columns).Concat(View == null ? new object[0] : new object[] { View }).GetEnumerator();

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _root;

        protected override Size MeasureOverride(Size constraint)
        {
            _root.Measure(constraint);
            return _root.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            _root.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        private void OnItemsSourceChanged()
        {
            if (_view is INotifyCollectionChanged old) old.CollectionChanged -= OnViewCollectionChanged;
            var source = ItemsSource as IEnumerable;
            _view = source == null ? null
                : source is IBindingList bindingList ? new BindingListCollectionView(bindingList)
                : source is IList list ? new ListCollectionView(list)
                : (ICollectionView)new ListCollectionView(source.Cast<object>().ToList());
            if (_view is INotifyCollectionChanged now) now.CollectionChanged += OnViewCollectionChanged;
            GenerateColumns();
            ApplyFilter();
            _grid.ItemsSource = _view;
            OnSelectedItemChanged(SelectedItem);
            UpdateSummary();
        }

        private void OnViewCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => UpdateSummary();

        private void GenerateColumns()
        {
            if (AutoGenerateColumns != AutoGenerateColumnsMode.AddNew || !(ItemsSource is IEnumerable source)) return;
            var itemType = source.GetType().GetInterfaces().Concat(new[] { source.GetType() })
                .Where(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                .Select(t => t.GetGenericArguments()[0]).FirstOrDefault();
            PropertyDescriptorCollection properties;
            if (itemType != null && itemType != typeof(object)) properties = TypeDescriptor.GetProperties(itemType);
            else
            {
                var first = source.Cast<object>().FirstOrDefault();
                if (first == null) return;
                properties = TypeDescriptor.GetProperties(first);
            }
            foreach (PropertyDescriptor property in properties)
            {
                if (!property.IsBrowsable || Columns[property.Name] != null) continue;
                if (typeof(IEnumerable).IsAssignableFrom(property.PropertyType) && property.PropertyType != typeof(string)) continue;
                Columns.Add(new GridColumn { FieldName = property.Name });
            }
        }

        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (GridColumn column in e.OldItems) { column.Owner = null; RemoveLogicalChild(column); }
            if (e.NewItems != null)
                foreach (GridColumn column in e.NewItems) { column.Owner = this; AddLogicalChild(column); }
            RebuildColumns();
        }

        internal void RebuildColumns()
        {
            _grid.Columns.Clear();
            _gridColumns.Clear();
            var view = View;
            if (view != null && view.ShowCheckBoxSelectorColumn) _grid.Columns.Add(CreateSelectorColumn());
            foreach (var column in Columns)
            {
                var gridColumn = CreateGridColumn(column, view);
                _gridColumns[column] = gridColumn;
                _grid.Columns.Add(gridColumn);
            }
        }

        private static DataGridColumn CreateSelectorColumn()
        {
            var box = new FrameworkElementFactory(typeof(CheckBox));
            box.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            box.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty,
                new Binding("IsSelected") { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(DataGridRow), 1), Mode = BindingMode.TwoWay });
            return new DataGridTemplateColumn { CellTemplate = new DataTemplate { VisualTree = box }, Width = DataGridLength.SizeToHeader, CanUserSort = false };
        }

        private DataGridColumn CreateGridColumn(GridColumn column, DataViewBase view)
        {
            DataGridColumn result;
            if (column.CellTemplate != null)
            {
                var presenter = new FrameworkElementFactory(typeof(ContentPresenter));
                presenter.SetBinding(ContentPresenter.ContentProperty, new Binding { Converter = CellDataConverter.Instance });
                presenter.SetValue(ContentPresenter.ContentTemplateProperty, column.CellTemplate);
                result = new DataGridTemplateColumn { CellTemplate = new DataTemplate { VisualTree = presenter } };
            }
            else
            {
                var binding = new Binding(column.FieldName ?? string.Empty) { ConverterCulture = CultureInfo.CurrentCulture };
                var format = column.EditSettings?.DisplayFormat;
                if (column.EditSettings is TextEditSettings t && string.IsNullOrEmpty(format) && t.MaskUseAsDisplayFormat) format = t.Mask;
                if (column.EditSettings is DateEditSettings && string.IsNullOrEmpty(format)) format = "d";
                if (!string.IsNullOrEmpty(format)) binding.StringFormat = format.Contains("{0") ? format : "{0:" + format + "}";
                var text = new DataGridTextColumn { Binding = binding };
                if (column.EditSettings != null)
                {
                    var style = new Style(typeof(TextBlock));
                    style.Setters.Add(new Setter(FrameworkElement.HorizontalAlignmentProperty, column.EditSettings.HorizontalContentAlignment));
                    text.ElementStyle = style;
                }
                result = text;
            }
            result.SortMemberPath = column.FieldName;
            BindingOperations.SetBinding(result, DataGridColumn.HeaderProperty, new Binding("Header") { Source = column, TargetNullValue = column.FieldName });
            BindingOperations.SetBinding(result, DataGridColumn.VisibilityProperty, new Binding("Visible") { Source = column, Converter = new BooleanToVisibilityConverter() });
            if (view is TableView table && table.AutoWidth && column.ReadLocalValue(GridColumn.WidthProperty) == DependencyProperty.UnsetValue)
                result.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
            else
                BindingOperations.SetBinding(result, DataGridColumn.WidthProperty, new Binding("Width") { Source = column, Mode = BindingMode.TwoWay });
            return result;
        }

        private void OnViewChanged(DataViewBase oldView, DataViewBase newView)
        {
            if (oldView != null) { oldView.Grid = null; RemoveLogicalChild(oldView); }
            if (newView != null) { newView.Grid = this; AddLogicalChild(newView); }
            ApplyView();
            RebuildColumns();
        }

        /// <summary>Applies the view's and the grid's settings to the DataGrid.</summary>
        internal void ApplyView()
        {
            _grid.SelectionMode = SelectionMode == MultiSelectMode.Row ? DataGridSelectionMode.Extended : DataGridSelectionMode.Single;
            View?.Apply(_grid);
            UpdateSummary();
        }

        private void OnFilterStringChanged(string text)
        {
            _filter = CriteriaOperator.Parse(text);
            ApplyFilter();
        }

        private void ApplyFilter()
        {
            if (_view == null || !_view.CanFilter) return;
            var filters = _columnFilters.Values.ToList();
            if (_filter != null) filters.Add(_filter);
            _view.Filter = filters.Count == 0 ? null : (Predicate<object>)(row => filters.All(f => f.Fit(row)));
            UpdateSummary();
        }

        private void OnSelectedItemChanged(object item)
        {
            if (_syncingSelection) return;
            _syncingSelection = true;
            try { _grid.SelectedItem = item; }
            finally { _syncingSelection = false; }
        }

        private void OnGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selectors inside cells bubble their own selection changes through the grid.
            if (!ReferenceEquals(e.OriginalSource, _grid)) return;
            e.Handled = true;
            if (!_syncingSelection)
            {
                _syncingSelection = true;
                try { SetCurrentValue(SelectedItemProperty, _grid.SelectedItem); }
                finally { _syncingSelection = false; }
            }
            RaiseEvent(new GridSelectionChangedEventArgs(SelectionChangedEvent, this));
        }

        internal void UpdateSummary()
        {
            var show = View is TableView table && table.ShowTotalSummary && TotalSummary.Count > 0;
            _summary.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            if (!show) return;
            var rows = Enumerable.Range(0, VisibleRowCount).Select(GetRow).ToList();
            _summary.Text = string.Join("    ", TotalSummary.Select(item =>
            {
                object value;
                if (item.SummaryType == SummaryItemType.Count) value = rows.Count;
                else if (item.SummaryType == SummaryItemType.Sum)
                    value = rows.Select(r => RowScope.GetValue(r, item.FieldName))
                        .Where(v => v != null).Sum(v => Convert.ToDecimal(v, CultureInfo.CurrentCulture));
                else return string.Empty;
                var caption = Columns[item.FieldName]?.Caption ?? item.FieldName;
                return caption + ": " + CriteriaEvaluator.Format(value, item.DisplayFormat);
            }));
        }

        private sealed class CellDataConverter : IValueConverter
        {
            public static readonly CellDataConverter Instance = new CellDataConverter();

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => new GridCellData(value);

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
                throw new NotSupportedException();
        }
    }
}
