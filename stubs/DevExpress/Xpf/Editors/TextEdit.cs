// Stand-in for DevExpress: DevExpress.Xpf.Editors.TextEdit, a WPF TextBox with EditValue and Text
// kept in step. With MaskType Numeric the EditValue is a number (decimal; int for the "d" mask)
// and the text shows it in the mask's .NET format ("n2", "c2", "P2": 0.19 shows as 19,00 %).
// NullText shows greyed while the box is empty.
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace DevExpress.Xpf.Editors
{
    public class TextEdit : BaseEdit
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(TextEdit),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((TextEdit)d).OnTextChanged((string)e.NewValue)));

        public static readonly DependencyProperty MaskProperty = DependencyProperty.Register(
            "Mask", typeof(string), typeof(TextEdit), new PropertyMetadata(null, (d, e) => ((TextEdit)d).Reformat()));

        public static readonly DependencyProperty MaskTypeProperty = DependencyProperty.Register(
            "MaskType", typeof(MaskType), typeof(TextEdit), new PropertyMetadata(MaskType.None, (d, e) => ((TextEdit)d).Reformat()));

        public static readonly DependencyProperty NullTextProperty = DependencyProperty.Register(
            "NullText", typeof(string), typeof(TextEdit), new PropertyMetadata(null));

        private readonly TextBox _box = new TextBox();
        private bool _syncing;

        public TextEdit()
        {
            var nullText = new TextBlock { IsHitTestVisible = false, Foreground = Brushes.Gray, Margin = new Thickness(4, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center };
            nullText.SetBinding(TextBlock.TextProperty, new Binding("NullText") { Source = this });
            nullText.SetBinding(VisibilityProperty, new Binding("Text") { Source = _box, Converter = EmptyToVisibleConverter.Instance });
            _box.SetBinding(HorizontalContentAlignmentProperty, new Binding("HorizontalContentAlignment") { Source = this });
            _box.TextChanged += (s, e) => { if (!_syncing) Text = _box.Text; };
            _box.LostKeyboardFocus += (s, e) => Reformat();
            var grid = new System.Windows.Controls.Grid();
            grid.Children.Add(_box);
            grid.Children.Add(nullText);
            Editor = grid;
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Mask
        {
            get => (string)GetValue(MaskProperty);
            set => SetValue(MaskProperty, value);
        }

        public MaskType MaskType
        {
            get => (MaskType)GetValue(MaskTypeProperty);
            set => SetValue(MaskTypeProperty, value);
        }

        /// <summary>Kept as set: the box always shows a numeric value in the mask's format.</summary>
        public bool MaskUseAsDisplayFormat { get; set; }

        public string NullText
        {
            get => (string)GetValue(NullTextProperty);
            set => SetValue(NullTextProperty, value);
        }

        /// <summary>The text as shown: the value in the mask's format, else the text itself.</summary>
        public string DisplayText => IsNumeric && EditValue != null ? Format(EditValue) : Text ?? string.Empty;

        protected override UIElement FocusTarget => _box;

        private bool IsNumeric => MaskType == MaskType.Numeric && !string.IsNullOrEmpty(Mask);

        protected override void ShowEditValue(object value) => SetText(Format(value));

        private void OnTextChanged(string text)
        {
            if (_syncing) return;
            if (_box.Text != (text ?? string.Empty))
            {
                _syncing = true;
                try { _box.Text = text ?? string.Empty; }
                finally { _syncing = false; }
            }
            SetEditValueFromEditor(Parse(text));
        }

        /// <summary>Shows text in the box and the Text property without parsing it back.</summary>
        private void SetText(string text)
        {
            _syncing = true;
            try
            {
                if (_box.Text != text) _box.Text = text ?? string.Empty;
                if (Text != text) SetCurrentValue(TextProperty, text);
            }
            finally { _syncing = false; }
        }

        /// <summary>Shows the value in the mask's format again (after typing ends, or when the mask changes).</summary>
        private void Reformat()
        {
            if (IsNumeric && EditValue != null) SetText(Format(EditValue));
        }

        private string Format(object value)
        {
            if (value == null) return string.Empty;
            if (IsNumeric)
            {
                try
                {
                    if (char.ToLowerInvariant(Mask[0]) == 'd')
                        return Convert.ToInt64(value, CultureInfo.CurrentCulture).ToString(Mask, CultureInfo.CurrentCulture);
                    return Convert.ToDecimal(value, CultureInfo.CurrentCulture).ToString(Mask, CultureInfo.CurrentCulture);
                }
                catch (FormatException) { }
                catch (InvalidCastException) { }
                catch (OverflowException) { }
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        private object Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            if (!IsNumeric) return text;
            var number = CultureInfo.CurrentCulture.NumberFormat;
            var digits = new StringBuilder();
            foreach (char c in text)
            {
                if (char.IsDigit(c) || c == '-') digits.Append(c);
                else if (number.NumberDecimalSeparator.IndexOf(c) >= 0) digits.Append(number.NumberDecimalSeparator);
            }
            if (!decimal.TryParse(digits.ToString(), NumberStyles.Number, CultureInfo.CurrentCulture, out var value))
                return EditValue;
            switch (char.ToLowerInvariant(Mask[0]))
            {
                case 'd': return (int)Math.Truncate(value);
                case 'p': return value / 100m;
                default: return value;
            }
        }

        private sealed class EmptyToVisibleConverter : IValueConverter
        {
            public static readonly EmptyToVisibleConverter Instance = new EmptyToVisibleConverter();

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
                string.IsNullOrEmpty(value as string) ? Visibility.Visible : Visibility.Collapsed;

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
                throw new NotSupportedException();
        }
    }
}
