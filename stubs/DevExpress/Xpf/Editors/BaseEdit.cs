// Stand-in for DevExpress: DevExpress.Xpf.Editors.BaseEdit, the editors' common base. Each editor
// hosts one plain WPF control and keeps its EditValue (a two-way dependency property) in step
// with it, raising EditValueChanging/EditValueChanged on every change.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DevExpress.Xpf.Editors
{
    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(RoutedEvent routedEvent, object source, object oldValue, object newValue)
            : base(routedEvent, source)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }
        public object NewValue { get; }
    }

    public class EditValueChangingEventArgs : RoutedEventArgs
    {
        public EditValueChangingEventArgs(RoutedEvent routedEvent, object source, object oldValue, object newValue)
            : base(routedEvent, source)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }
        public object NewValue { get; }
    }

    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    public delegate void EditValueChangingEventHandler(object sender, EditValueChangingEventArgs e);

    public enum MaskType
    {
        None,
        Numeric
    }

    public abstract class BaseEdit : Control
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            "EditValue", typeof(object), typeof(BaseEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((BaseEdit)d).OnEditValueChanged(e.OldValue, e.NewValue)));

        public static readonly RoutedEvent EditValueChangedEvent = EventManager.RegisterRoutedEvent(
            "EditValueChanged", RoutingStrategy.Direct, typeof(EditValueChangedEventHandler), typeof(BaseEdit));

        public static readonly RoutedEvent EditValueChangingEvent = EventManager.RegisterRoutedEvent(
            "EditValueChanging", RoutingStrategy.Direct, typeof(EditValueChangingEventHandler), typeof(BaseEdit));

        private FrameworkElement _editor;

        protected BaseEdit()
        {
            IsTabStop = false;
        }

        public object EditValue
        {
            get => GetValue(EditValueProperty);
            set => SetValue(EditValueProperty, value);
        }

        public event EditValueChangedEventHandler EditValueChanged
        {
            add => AddHandler(EditValueChangedEvent, value);
            remove => RemoveHandler(EditValueChangedEvent, value);
        }

        public event EditValueChangingEventHandler EditValueChanging
        {
            add => AddHandler(EditValueChangingEvent, value);
            remove => RemoveHandler(EditValueChangingEvent, value);
        }

        /// <summary>True while the editor itself writes EditValue from its control.</summary>
        protected bool UpdatingFromEditor { get; private set; }

        /// <summary>Sets EditValue from the hosted control without writing it back to the control.</summary>
        protected void SetEditValueFromEditor(object value)
        {
            UpdatingFromEditor = true;
            try { SetCurrentValue(EditValueProperty, value); }
            finally { UpdatingFromEditor = false; }
        }

        protected virtual void OnEditValueChanged(object oldValue, object newValue)
        {
            RaiseEvent(new EditValueChangingEventArgs(EditValueChangingEvent, this, oldValue, newValue));
            if (!UpdatingFromEditor) ShowEditValue(newValue);
            RaiseEvent(new EditValueChangedEventArgs(EditValueChangedEvent, this, oldValue, newValue));
        }

        /// <summary>Shows a new EditValue in the hosted control.</summary>
        protected abstract void ShowEditValue(object value);

        /// <summary>The hosted control (the editor's only visual child).</summary>
        protected FrameworkElement Editor
        {
            get => _editor;
            set
            {
                if (_editor != null) { RemoveVisualChild(_editor); RemoveLogicalChild(_editor); }
                _editor = value;
                if (_editor != null) { AddLogicalChild(_editor); AddVisualChild(_editor); }
                InvalidateMeasure();
            }
        }

        protected override int VisualChildrenCount => _editor == null ? 0 : 1;

        protected override Visual GetVisualChild(int index) => _editor;

        protected override Size MeasureOverride(Size constraint)
        {
            if (_editor == null) return new Size();
            _editor.Measure(constraint);
            return _editor.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            _editor?.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (ReferenceEquals(e.NewFocus, this)) FocusTarget?.Focus();
        }

        /// <summary>The element that takes the keyboard focus given to the editor.</summary>
        protected virtual UIElement FocusTarget => _editor;
    }
}
