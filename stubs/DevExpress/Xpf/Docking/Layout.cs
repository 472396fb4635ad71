// Stand-in for DevExpress: DevExpress.Xpf.Docking, the program's screen layout. A DockLayoutManager
// shows its LayoutRoot group; a LayoutGroup lays its items out side by side or one below the
// other (each taking its ItemWidth/ItemHeight) or, when tabbed, as tabs; a DocumentGroup is always
// tabbed; a LayoutPanel/DocumentPanel shows its content under its caption; a LayoutControlItem
// shows its control with the caption beside it. Docking, floating and closing by the user are not
// rebuilt. The layout (sizes, visibility, selected tabs) is saved to and restored from XML.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Xml.Linq;
using DevExpress.Xpf.Docking.Base;

namespace DevExpress.Xpf.Docking.Base
{
    public class SelectedItemChangedEventArgs : RoutedEventArgs
    {
        public SelectedItemChangedEventArgs(RoutedEvent routedEvent, object source, BaseLayoutItem item, BaseLayoutItem oldItem)
            : base(routedEvent, source)
        {
            Item = item;
            OldItem = oldItem;
        }

        public BaseLayoutItem Item { get; }
        public BaseLayoutItem OldItem { get; }
    }

    public delegate void SelectedItemChangedEventHandler(object sender, SelectedItemChangedEventArgs e);
}

namespace DevExpress.Xpf.Docking
{
    public enum GroupBorderStyle
    {
        NoBorder,
        GroupBox,
        Tabbed
    }

    public abstract class BaseLayoutItem : ContentControl
    {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
            "Caption", typeof(object), typeof(BaseLayoutItem));

        public static readonly DependencyProperty ShowCaptionProperty = DependencyProperty.Register(
            "ShowCaption", typeof(bool), typeof(BaseLayoutItem), new PropertyMetadata(true));

        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register(
            "ItemWidth", typeof(GridLength), typeof(BaseLayoutItem), new PropertyMetadata(new GridLength(1, GridUnitType.Star), OnSizeChanged));

        public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register(
            "ItemHeight", typeof(GridLength), typeof(BaseLayoutItem), new PropertyMetadata(new GridLength(1, GridUnitType.Star), OnSizeChanged));

        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
            "IsActive", typeof(bool), typeof(BaseLayoutItem), new PropertyMetadata(false, (d, e) =>
            {
                var item = (BaseLayoutItem)d;
                if ((bool)e.NewValue) item.Group?.Activate(item);
            }));

        /// <summary>The group that holds this item.</summary>
        internal LayoutGroup Group { get; set; }

        public object Caption
        {
            get => GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        public bool ShowCaption
        {
            get => (bool)GetValue(ShowCaptionProperty);
            set => SetValue(ShowCaptionProperty, value);
        }

        /// <summary>Width in a horizontal group ("Auto", "1*", pixels).</summary>
        public GridLength ItemWidth
        {
            get => (GridLength)GetValue(ItemWidthProperty);
            set => SetValue(ItemWidthProperty, value);
        }

        /// <summary>Height in a vertical group ("Auto", "1*", pixels).</summary>
        public GridLength ItemHeight
        {
            get => (GridLength)GetValue(ItemHeightProperty);
            set => SetValue(ItemHeightProperty, value);
        }

        /// <summary>True for the selected tab of a tabbed group; setting it selects the tab.</summary>
        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        // Whether the user may close, float or hide the item: kept as set; the stand-in has no
        // user docking.
        public bool AllowClose { get; set; }
        public bool AllowFloat { get; set; }
        public bool AllowHide { get; set; }

        /// <summary>The size the item takes when none is set: a control item its own, the others a share.</summary>
        internal GridLength GetLength(Orientation orientation)
        {
            var property = orientation == Orientation.Horizontal ? ItemWidthProperty : ItemHeightProperty;
            if (ReadLocalValue(property) == DependencyProperty.UnsetValue && this is LayoutControlItem) return GridLength.Auto;
            return (GridLength)GetValue(property);
        }

        private static void OnSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((BaseLayoutItem)d).Group?.Rebuild();

        /// <summary>A template showing the caption (when shown) above the content.</summary>
        protected static ControlTemplate CreateCaptionTemplate(Type owner)
        {
            var panel = new FrameworkElementFactory(typeof(DockPanel));
            var caption = new FrameworkElementFactory(typeof(TextBlock));
            caption.SetBinding(TextBlock.TextProperty, new Binding("Caption") { RelativeSource = RelativeSource.TemplatedParent });
            caption.SetBinding(VisibilityProperty, new Binding("ShowCaption") { RelativeSource = RelativeSource.TemplatedParent, Converter = new BooleanToVisibilityConverter() });
            caption.SetValue(FrameworkElement.MarginProperty, new Thickness(2, 2, 2, 4));
            caption.SetValue(TextBlock.FontWeightProperty, FontWeights.SemiBold);
            caption.SetValue(DockPanel.DockProperty, Dock.Top);
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetValue(FrameworkElement.MarginProperty, new Thickness(2));
            panel.AppendChild(caption);
            panel.AppendChild(content);
            return new ControlTemplate(owner) { VisualTree = panel };
        }
    }

    /// <summary>A panel: its content under its caption (in a tabbed group the caption is the tab's).</summary>
    public class LayoutPanel : BaseLayoutItem
    {
        private static readonly ControlTemplate CaptionTemplate = CreateCaptionTemplate(typeof(LayoutPanel));

        public LayoutPanel()
        {
            Template = CaptionTemplate;
        }
    }

    public class DocumentPanel : LayoutPanel
    {
    }

    /// <summary>One control with its caption at its left (captions of a group share one width).</summary>
    [ContentProperty("Control")]
    public class LayoutControlItem : BaseLayoutItem
    {
        public static readonly DependencyProperty ControlProperty = DependencyProperty.Register(
            "Control", typeof(UIElement), typeof(LayoutControlItem), new PropertyMetadata(null, (d, e) => ((LayoutControlItem)d)._host.Content = e.NewValue));

        private readonly ContentControl _host = new ContentControl { Margin = new Thickness(2), Focusable = false };

        public LayoutControlItem()
        {
            var grid = new System.Windows.Controls.Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto, SharedSizeGroup = "LayoutCaption" });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            var caption = new TextBlock { Margin = new Thickness(2, 2, 6, 2), VerticalAlignment = VerticalAlignment.Center };
            caption.SetBinding(TextBlock.TextProperty, new Binding("Caption") { Source = this });
            caption.SetBinding(VisibilityProperty, new Binding("ShowCaption") { Source = this, Converter = new BooleanToVisibilityConverter() });
            System.Windows.Controls.Grid.SetColumn(_host, 1);
            grid.Children.Add(caption);
            grid.Children.Add(_host);
            Content = grid;
        }

        public UIElement Control
        {
            get => (UIElement)GetValue(ControlProperty);
            set => SetValue(ControlProperty, value);
        }
    }

    /// <summary>Items side by side (Orientation) or, with GroupBorderStyle Tabbed, as tabs.</summary>
    [ContentProperty("Items")]
    public class LayoutGroup : BaseLayoutItem
    {
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
            "Orientation", typeof(Orientation), typeof(LayoutGroup), new PropertyMetadata(Orientation.Horizontal, (d, e) => ((LayoutGroup)d).Rebuild()));

        public static readonly DependencyProperty GroupBorderStyleProperty = DependencyProperty.Register(
            "GroupBorderStyle", typeof(GroupBorderStyle), typeof(LayoutGroup), new PropertyMetadata(GroupBorderStyle.NoBorder, (d, e) => ((LayoutGroup)d).Rebuild()));

        public static readonly DependencyProperty SelectedTabIndexProperty = DependencyProperty.Register(
            "SelectedTabIndex", typeof(int), typeof(LayoutGroup), new PropertyMetadata(0, (d, e) => ((LayoutGroup)d).OnSelectedTabIndexChanged((int)e.NewValue)));

        public static readonly RoutedEvent SelectedItemChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectedItemChanged", RoutingStrategy.Direct, typeof(SelectedItemChangedEventHandler), typeof(LayoutGroup));

        private TabControl _tabs;
        private System.Windows.Controls.Grid _grid;
        private BaseLayoutItem _selected;
        private bool _rebuilding;

        public LayoutGroup()
        {
            Items = new ObservableCollection<BaseLayoutItem>();
            Items.CollectionChanged += OnItemsChanged;
            System.Windows.Controls.Grid.SetIsSharedSizeScope(this, true);
            Rebuild();
        }

        public ObservableCollection<BaseLayoutItem> Items { get; }

        public Orientation Orientation
        {
            get => (Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public GroupBorderStyle GroupBorderStyle
        {
            get => (GroupBorderStyle)GetValue(GroupBorderStyleProperty);
            set => SetValue(GroupBorderStyleProperty, value);
        }

        public int SelectedTabIndex
        {
            get => (int)GetValue(SelectedTabIndexProperty);
            set => SetValue(SelectedTabIndexProperty, value);
        }

        /// <summary>The selected tab's item (the first item when the group is not tabbed).</summary>
        public BaseLayoutItem SelectedItem =>
            SelectedTabIndex >= 0 && SelectedTabIndex < Items.Count ? Items[SelectedTabIndex] : null;

        public event SelectedItemChangedEventHandler SelectedItemChanged
        {
            add => AddHandler(SelectedItemChangedEvent, value);
            remove => RemoveHandler(SelectedItemChangedEvent, value);
        }

        protected virtual bool IsTabbed => GroupBorderStyle == GroupBorderStyle.Tabbed;

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null) foreach (BaseLayoutItem item in e.OldItems) item.Group = null;
            if (e.NewItems != null) foreach (BaseLayoutItem item in e.NewItems) item.Group = this;
            Rebuild();
        }

        /// <summary>Lays the items out again.</summary>
        internal void Rebuild()
        {
            if (_tabs != null)
            {
                _tabs.SelectionChanged -= OnTabSelectionChanged;
                foreach (TabItem tab in _tabs.Items) tab.Content = null;
                _tabs.Items.Clear();
                _tabs = null;
            }
            _grid?.Children.Clear();
            _grid = null;
            if (IsTabbed)
            {
                // The tab control selects its first tab as tabs are added; that is not the group's choice.
                _rebuilding = true;
                _tabs = new TabControl();
                _tabs.SelectionChanged += OnTabSelectionChanged;
                foreach (var item in Items)
                {
                    var tab = new TabItem { Content = item };
                    tab.SetBinding(HeaderedContentControl.HeaderProperty, new Binding("Caption") { Source = item });
                    tab.SetBinding(VisibilityProperty, new Binding("Visibility") { Source = item });
                    _tabs.Items.Add(tab);
                }
                if (SelectedTabIndex >= 0 && SelectedTabIndex < Items.Count) _tabs.SelectedIndex = SelectedTabIndex;
                _rebuilding = false;
                Content = _tabs;
                UpdateSelection();
                return;
            }
            _grid = new System.Windows.Controls.Grid();
            for (int i = 0; i < Items.Count; i++)
            {
                var item = Items[i];
                var length = item.GetLength(Orientation);
                if (Orientation == Orientation.Horizontal)
                {
                    _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = length });
                    System.Windows.Controls.Grid.SetColumn(item, i);
                }
                else
                {
                    _grid.RowDefinitions.Add(new RowDefinition { Height = length });
                    System.Windows.Controls.Grid.SetRow(item, i);
                }
                _grid.Children.Add(item);
            }
            Content = GroupBorderStyle == GroupBorderStyle.GroupBox
                ? new GroupBox { Header = Caption, Content = _grid }
                : (object)_grid;
        }

        /// <summary>Selects the item's tab (for IsActive = true).</summary>
        internal void Activate(BaseLayoutItem item)
        {
            int index = Items.IndexOf(item);
            if (index >= 0 && IsTabbed) SelectedTabIndex = index;
        }

        private void OnSelectedTabIndexChanged(int index)
        {
            if (_tabs != null && index >= 0 && index < _tabs.Items.Count && _tabs.SelectedIndex != index) _tabs.SelectedIndex = index;
            UpdateSelection();
        }

        private void OnTabSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!ReferenceEquals(e.OriginalSource, _tabs)) return;
            e.Handled = true;
            if (!_rebuilding && _tabs.SelectedIndex >= 0) SetCurrentValue(SelectedTabIndexProperty, _tabs.SelectedIndex);
        }

        /// <summary>Marks the selected tab active and reports a change of it.</summary>
        private void UpdateSelection()
        {
            if (!IsTabbed) return;
            var selected = SelectedItem;
            foreach (var item in Items) item.SetCurrentValue(IsActiveProperty, ReferenceEquals(item, selected));
            if (ReferenceEquals(selected, _selected)) return;
            var old = _selected;
            _selected = selected;
            // While the screen is still being built (before it loads) the first selection is not reported.
            if (!IsLoaded) return;
            RaiseEvent(new SelectedItemChangedEventArgs(SelectedItemChangedEvent, this, selected, old));
        }

        /// <summary>This group and every group and item below it.</summary>
        internal IEnumerable<BaseLayoutItem> Descendants()
        {
            yield return this;
            foreach (var item in Items)
            {
                var group = item as LayoutGroup ?? item.Content as LayoutGroup;
                if (!ReferenceEquals(group, item)) yield return item;
                if (group != null) foreach (var inner in group.Descendants()) yield return inner;
            }
        }
    }

    /// <summary>Tabs of document panels.</summary>
    public class DocumentGroup : LayoutGroup
    {
        protected override bool IsTabbed => true;
    }

    [ContentProperty("LayoutRoot")]
    public class DockLayoutManager : ContentControl
    {
        public static readonly DependencyProperty LayoutRootProperty = DependencyProperty.Register(
            "LayoutRoot", typeof(LayoutGroup), typeof(DockLayoutManager), new PropertyMetadata(null, (d, e) => ((DockLayoutManager)d).Content = e.NewValue));

        public LayoutGroup LayoutRoot
        {
            get => (LayoutGroup)GetValue(LayoutRootProperty);
            set => SetValue(LayoutRootProperty, value);
        }

        /// <summary>Saves the sizes, visibility and selected tabs of the named items.</summary>
        public void SaveLayoutToXml(string path)
        {
            var converter = new GridLengthConverter();
            new XDocument(new XElement("DockLayout", NamedItems().Select(item =>
            {
                var e = new XElement("Item",
                    new XAttribute("Name", item.Name),
                    new XAttribute("ItemWidth", converter.ConvertToInvariantString(item.ItemWidth)),
                    new XAttribute("ItemHeight", converter.ConvertToInvariantString(item.ItemHeight)),
                    new XAttribute("Visibility", item.Visibility));
                if (item is LayoutGroup group) e.Add(new XAttribute("SelectedTabIndex", group.SelectedTabIndex));
                return e;
            }))).Save(path);
        }

        public void RestoreLayoutFromXml(string path)
        {
            var converter = new GridLengthConverter();
            var items = NamedItems().ToDictionary(i => i.Name);
            foreach (var e in XDocument.Load(path).Root.Elements("Item"))
            {
                if (!items.TryGetValue((string)e.Attribute("Name"), out var item)) continue;
                item.ItemWidth = (GridLength)converter.ConvertFromInvariantString((string)e.Attribute("ItemWidth"));
                item.ItemHeight = (GridLength)converter.ConvertFromInvariantString((string)e.Attribute("ItemHeight"));
                item.Visibility = (Visibility)Enum.Parse(typeof(Visibility), (string)e.Attribute("Visibility"));
                if (item is LayoutGroup group && e.Attribute("SelectedTabIndex") != null) group.SelectedTabIndex = (int)e.Attribute("SelectedTabIndex");
            }
        }

        private IEnumerable<BaseLayoutItem> NamedItems() =>
            (LayoutRoot?.Descendants() ?? Enumerable.Empty<BaseLayoutItem>())
                .Where(i => !string.IsNullOrEmpty(i.Name)).GroupBy(i => i.Name).Select(g => g.First());
    }
}
