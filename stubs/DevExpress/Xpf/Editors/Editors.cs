// Stand-in for DevExpress: the date, check and progress editors, each a plain WPF control
// (DatePicker, CheckBox, ProgressBar) with its value as EditValue.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DevExpress.Xpf.Editors
{
    /// <summary>A date picker; EditValue is the picked DateTime or null.</summary>
    public class DateEdit : BaseEdit
    {
        private readonly DatePicker _picker = new DatePicker();
        private bool _showing;

        public DateEdit()
        {
            _picker.SelectedDateChanged += (s, e) =>
            {
                e.Handled = true;
                if (!_showing) SetEditValueFromEditor(_picker.SelectedDate);
            };
            Editor = _picker;
        }

        /// <summary>The picked date, DateTime.MinValue when none is picked.</summary>
        public DateTime DateTime
        {
            get => EditValue is DateTime d ? d : DateTime.MinValue;
            set => EditValue = value;
        }

        public string DisplayText => EditValue is DateTime d ? d.ToShortDateString() : string.Empty;

        protected override void ShowEditValue(object value)
        {
            _showing = true;
            try
            {
                _picker.SelectedDate = value == null ? (DateTime?)null : Convert.ToDateTime(value);
            }
            catch (FormatException)
            {
                _picker.SelectedDate = null;
            }
            finally { _showing = false; }
        }
    }

    /// <summary>A check box; EditValue is its bool? state.</summary>
    public class CheckEdit : BaseEdit
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
            "IsChecked", typeof(bool?), typeof(CheckEdit),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((CheckEdit)d).OnIsCheckedChanged((bool?)e.NewValue)));

        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            "Content", typeof(object), typeof(CheckEdit));

        public static readonly RoutedEvent CheckedEvent = EventManager.RegisterRoutedEvent(
            "Checked", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(CheckEdit));

        public static readonly RoutedEvent UncheckedEvent = EventManager.RegisterRoutedEvent(
            "Unchecked", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(CheckEdit));

        private readonly CheckBox _box = new CheckBox { VerticalAlignment = VerticalAlignment.Center };

        public CheckEdit()
        {
            _box.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding("IsChecked") { Source = this, Mode = BindingMode.TwoWay });
            _box.SetBinding(ContentControl.ContentProperty, new Binding("Content") { Source = this });
            Editor = _box;
            EditValue = false;
        }

        public bool? IsChecked
        {
            get => (bool?)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public event RoutedEventHandler Checked
        {
            add => AddHandler(CheckedEvent, value);
            remove => RemoveHandler(CheckedEvent, value);
        }

        public event RoutedEventHandler Unchecked
        {
            add => AddHandler(UncheckedEvent, value);
            remove => RemoveHandler(UncheckedEvent, value);
        }

        protected override void ShowEditValue(object value) =>
            SetCurrentValue(IsCheckedProperty, value == null ? (bool?)null : Convert.ToBoolean(value));

        private void OnIsCheckedChanged(bool? value)
        {
            if (!Equals(EditValue is bool b ? b : (bool?)null, value)) SetEditValueFromEditor(value);
            if (value == true) RaiseEvent(new RoutedEventArgs(CheckedEvent, this));
            else if (value == false) RaiseEvent(new RoutedEventArgs(UncheckedEvent, this));
        }
    }

    /// <summary>Look of a ProgressBarEdit that runs continuously (no value shown).</summary>
    public class ProgressBarMarqueeStyleSettings : BaseEditStyleSettings
    {
    }

    /// <summary>A progress bar; EditValue is its value.</summary>
    public class ProgressBarEdit : BaseEdit
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double), typeof(ProgressBarEdit), new PropertyMetadata(0.0, (d, e) => ((ProgressBarEdit)d).SetEditValueFromEditor(e.NewValue)));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(double), typeof(ProgressBarEdit), new PropertyMetadata(0.0));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(double), typeof(ProgressBarEdit), new PropertyMetadata(100.0));

        public static readonly DependencyProperty StyleSettingsProperty = DependencyProperty.Register(
            "StyleSettings", typeof(BaseEditStyleSettings), typeof(ProgressBarEdit),
            new PropertyMetadata(null, (d, e) => ((ProgressBarEdit)d)._bar.IsIndeterminate = e.NewValue is ProgressBarMarqueeStyleSettings));

        private readonly ProgressBar _bar = new ProgressBar();

        public ProgressBarEdit()
        {
            _bar.SetBinding(System.Windows.Controls.Primitives.RangeBase.ValueProperty, new Binding("Value") { Source = this });
            _bar.SetBinding(System.Windows.Controls.Primitives.RangeBase.MinimumProperty, new Binding("Minimum") { Source = this });
            _bar.SetBinding(System.Windows.Controls.Primitives.RangeBase.MaximumProperty, new Binding("Maximum") { Source = this });
            Editor = _bar;
        }

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public double Minimum
        {
            get => (double)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public BaseEditStyleSettings StyleSettings
        {
            get => (BaseEditStyleSettings)GetValue(StyleSettingsProperty);
            set => SetValue(StyleSettingsProperty, value);
        }

        protected override void ShowEditValue(object value) =>
            SetCurrentValue(ValueProperty, value == null ? 0.0 : Convert.ToDouble(value));
    }
}
