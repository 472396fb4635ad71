// Stand-in for DevExpress: DevExpress.Xpf.Bars, the program's menus and tool bars. Bar items are
// WPF menu items (a BarSubItem holds items as a submenu) and raise ItemClick when clicked; the
// main menu is a WPF Menu, tool bars and bars are WPF ToolBars, a PopupMenu is a context menu. A
// BarManager shows its bars above its child control and points the items' commands
// at that control.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Bars
{
    public class ItemClickEventArgs : RoutedEventArgs
    {
        public ItemClickEventArgs(RoutedEvent routedEvent, BarItem item) : base(routedEvent, item)
        {
            Item = item;
        }

        /// <summary>The clicked item.</summary>
        public BarItem Item { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public enum BarContainerType
    {
        Top
    }

    public enum GlyphSize
    {
        Default,
        Small
    }

    public abstract class BarItem : MenuItem
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            "Content", typeof(object), typeof(BarItem), new PropertyMetadata(null, (d, e) => ((BarItem)d).Header = e.NewValue));

        public static readonly RoutedEvent ItemClickEvent = EventManager.RegisterRoutedEvent(
            "ItemClick", RoutingStrategy.Direct, typeof(ItemClickEventHandler), typeof(BarItem));

        /// <summary>The item's text (shown as the menu item's header).</summary>
        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public string BarItemName { get; set; }

        public event ItemClickEventHandler ItemClick
        {
            add => AddHandler(ItemClickEvent, value);
            remove => RemoveHandler(ItemClickEvent, value);
        }

        protected override void OnClick()
        {
            base.OnClick();
            RaiseEvent(new ItemClickEventArgs(ItemClickEvent, this));
        }
    }

    public class BarButtonItem : BarItem
    {
    }

    /// <summary>An item with a checked state that each click toggles.</summary>
    public class BarCheckItem : BarButtonItem
    {
        public BarCheckItem()
        {
            IsCheckable = true;
        }
    }

    /// <summary>A button with a popup: a click opens the popup when ActAsDropDown, else raises ItemClick.</summary>
    public class BarSplitButtonItem : BarButtonItem
    {
        public static readonly DependencyProperty PopupControlProperty = DependencyProperty.Register(
            "PopupControl", typeof(PopupMenu), typeof(BarSplitButtonItem));

        public PopupMenu PopupControl
        {
            get => (PopupMenu)GetValue(PopupControlProperty);
            set => SetValue(PopupControlProperty, value);
        }

        public bool ActAsDropDown { get; set; }

        protected override void OnClick()
        {
            if (!ActAsDropDown || PopupControl == null)
            {
                base.OnClick();
                return;
            }
            PopupControl.PlacementTarget = this;
            PopupControl.Placement = PlacementMode.Bottom;
            PopupControl.IsOpen = true;
        }
    }

    /// <summary>A submenu of items.</summary>
    public class BarSubItem : BarItem
    {
    }

    /// <summary>An editor in a bar (a list of the EditSettings' values); choosing a value runs Command with it.</summary>
    public class BarEditItem : BarItem
    {
        public static readonly DependencyProperty EditSettingsProperty = DependencyProperty.Register(
            "EditSettings", typeof(BaseEditSettings), typeof(BarEditItem), new PropertyMetadata(null, (d, e) => ((BarEditItem)d).FillEditor()));

        public static readonly DependencyProperty EditWidthProperty = DependencyProperty.Register(
            "EditWidth", typeof(double), typeof(BarEditItem), new PropertyMetadata(double.NaN, (d, e) => ((BarEditItem)d)._editor.Width = (double)e.NewValue));

        private readonly ComboBox _editor = new ComboBox { IsEditable = true };

        public BarEditItem()
        {
            StaysOpenOnClick = true;
            Header = _editor;
            _editor.SelectionChanged += (s, e) =>
            {
                e.Handled = true;
                if (_editor.SelectedItem == null) return;
                var value = _editor.SelectedItem;
                if (Command is RoutedCommand routed) routed.Execute(value, CommandTarget);
                else if (Command?.CanExecute(value) == true) Command.Execute(value);
            };
        }

        public BaseEditSettings EditSettings
        {
            get => (BaseEditSettings)GetValue(EditSettingsProperty);
            set => SetValue(EditSettingsProperty, value);
        }

        public double EditWidth
        {
            get => (double)GetValue(EditWidthProperty);
            set => SetValue(EditWidthProperty, value);
        }

        protected override void OnClick()
        {
        }

        private void FillEditor() => _editor.ItemsSource = (EditSettings as IBarEditValues)?.GetValues();
    }

    /// <summary>Edit settings that offer a list of values for a BarEditItem.</summary>
    internal interface IBarEditValues
    {
        System.Collections.IEnumerable GetValues();
    }

    public class BarItemLinkSeparator : Separator
    {
    }

    public class MainMenuControl : Menu
    {
    }

    public class ToolBarControl : ToolBar
    {
    }

    public class PopupMenu : ContextMenu
    {
    }

    /// <summary>Where a bar is docked (the bar manager shows its bars above its child).</summary>
    public class BarDockInfo
    {
        public BarContainerType ContainerType { get; set; }
    }

    /// <summary>A tool bar of a BarManager.</summary>
    public class Bar : ToolBar
    {
        public string Caption { get; set; }
        public BarDockInfo DockInfo { get; set; }
    }

    /// <summary>Shows its bars above its child; the bars' commands act on the child.</summary>
    [ContentProperty("Child")]
    public class BarManager : ContentControl
    {
        public static readonly DependencyProperty ChildProperty = DependencyProperty.Register(
            "Child", typeof(UIElement), typeof(BarManager), new PropertyMetadata(null, (d, e) => ((BarManager)d).Arrange()));

        private readonly DockPanel _panel = new DockPanel();
        private readonly ToolBarTray _tray = new ToolBarTray();

        public BarManager()
        {
            Bars = new ObservableCollection<Bar>();
            Bars.CollectionChanged += (s, e) => Arrange();
            DockPanel.SetDock(_tray, Dock.Top);
            _panel.Children.Add(_tray);
            Content = _panel;
        }

        public ObservableCollection<Bar> Bars { get; }

        public UIElement Child
        {
            get => (UIElement)GetValue(ChildProperty);
            set => SetValue(ChildProperty, value);
        }

        public GlyphSize ToolbarGlyphSize { get; set; }

        private void Arrange()
        {
            _tray.ToolBars.Clear();
            foreach (var bar in Bars) _tray.ToolBars.Add(bar);
            if (_panel.Children.Count > 1) _panel.Children.RemoveAt(1);
            if (Child != null) _panel.Children.Add(Child);
            var target = Child is RichEdit.RichEditControl rich ? rich.CommandTarget : Child as IInputElement;
            foreach (var item in Bars.SelectMany(b => b.Items.OfType<MenuItem>()))
                if (item.CommandTarget == null) item.CommandTarget = target;
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
