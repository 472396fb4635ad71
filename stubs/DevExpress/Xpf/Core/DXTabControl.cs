// Stand-in for DevExpress: DevExpress.Xpf.Core.DXTabControl and DXTabItem, a WPF tab control whose
// selection change can be cancelled by a SelectionChanging handler.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    public class TabControlSelectionChangingEventArgs : RoutedEventArgs
    {
        public TabControlSelectionChangingEventArgs(RoutedEvent routedEvent, object source, int newSelectedIndex)
            : base(routedEvent, source)
        {
            NewSelectedIndex = newSelectedIndex;
        }

        public int NewSelectedIndex { get; }
        public bool Cancel { get; set; }
    }

    public class TabControlSelectionChangedEventArgs : RoutedEventArgs
    {
        public TabControlSelectionChangedEventArgs(RoutedEvent routedEvent, object source, int newSelectedIndex)
            : base(routedEvent, source)
        {
            NewSelectedIndex = newSelectedIndex;
        }

        public int NewSelectedIndex { get; }
    }

    public delegate void TabControlSelectionChangingEventHandler(object sender, TabControlSelectionChangingEventArgs e);

    public delegate void TabControlSelectionChangedEventHandler(object sender, TabControlSelectionChangedEventArgs e);

    public class DXTabControl : TabControl
    {
        public static readonly RoutedEvent SelectionChangingEvent = EventManager.RegisterRoutedEvent(
            "SelectionChanging", RoutingStrategy.Direct, typeof(TabControlSelectionChangingEventHandler), typeof(DXTabControl));

        public static new readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectionChanged", RoutingStrategy.Direct, typeof(TabControlSelectionChangedEventHandler), typeof(DXTabControl));

        private int _lastIndex = -1;
        private bool _reverting;

        public event TabControlSelectionChangingEventHandler SelectionChanging
        {
            add => AddHandler(SelectionChangingEvent, value);
            remove => RemoveHandler(SelectionChangingEvent, value);
        }

        /// <summary>Raised after the selected tab changed (and no SelectionChanging handler cancelled it).</summary>
        public new event TabControlSelectionChangedEventHandler SelectionChanged
        {
            add => AddHandler(SelectionChangedEvent, value);
            remove => RemoveHandler(SelectionChangedEvent, value);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (_reverting || SelectedIndex == _lastIndex) return;
            var changing = new TabControlSelectionChangingEventArgs(SelectionChangingEvent, this, SelectedIndex);
            RaiseEvent(changing);
            if (changing.Cancel)
            {
                _reverting = true;
                SelectedIndex = _lastIndex;
                _reverting = false;
                return;
            }
            _lastIndex = SelectedIndex;
            RaiseEvent(new TabControlSelectionChangedEventArgs(SelectionChangedEvent, this, _lastIndex));
        }
    }

    public class DXTabItem : TabItem
    {
    }
}
