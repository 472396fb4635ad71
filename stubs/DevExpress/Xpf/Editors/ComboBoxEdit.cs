// Stand-in for DevExpress: DevExpress.Xpf.Editors.ComboBoxEdit and ComboBoxEditItem, a WPF ComboBox
// whose EditValue is the selected item (or its ValueMember value, or the typed text when no item
// matches). With CheckedComboBoxStyleSettings the items show as check boxes: SelectedItems holds
// the checked items and EditValue the list of their values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpf.Editors
{
    public class ComboBoxEditItem : ComboBoxItem
    {
    }

    /// <summary>Look of a ComboBoxEdit (set through StyleSettings).</summary>
    public class BaseEditStyleSettings : DependencyObject
    {
    }

    /// <summary>Shows the combo's items as check boxes; several can be checked.</summary>
    public class CheckedComboBoxStyleSettings : BaseEditStyleSettings
    {
    }

    [ContentProperty("Items")]
    public class ComboBoxEdit : BaseEdit
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(ComboBoxEdit), new PropertyMetadata(null, (d, e) => ((ComboBoxEdit)d).ApplySource()));

        public static readonly DependencyProperty DisplayMemberProperty = DependencyProperty.Register(
            "DisplayMember", typeof(string), typeof(ComboBoxEdit), new PropertyMetadata(null, (d, e) => ((ComboBoxEdit)d).ApplySource()));

        public static readonly DependencyProperty ValueMemberProperty = DependencyProperty.Register(
            "ValueMember", typeof(string), typeof(ComboBoxEdit), new PropertyMetadata(null, (d, e) => ((ComboBoxEdit)d).ApplySource()));

        public static readonly DependencyProperty IsTextEditableProperty = DependencyProperty.Register(
            "IsTextEditable", typeof(bool), typeof(ComboBoxEdit), new PropertyMetadata(true, (d, e) => ((ComboBoxEdit)d).ApplySource()));

        public static readonly DependencyProperty AutoCompleteProperty = DependencyProperty.Register(
            "AutoComplete", typeof(bool), typeof(ComboBoxEdit), new PropertyMetadata(false));

        public static readonly DependencyProperty ImmediatePopupProperty = DependencyProperty.Register(
            "ImmediatePopup", typeof(bool), typeof(ComboBoxEdit), new PropertyMetadata(false));

        public static readonly DependencyProperty IncrementalFilteringProperty = DependencyProperty.Register(
            "IncrementalFiltering", typeof(bool), typeof(ComboBoxEdit), new PropertyMetadata(false));

        public static readonly DependencyProperty StyleSettingsProperty = DependencyProperty.Register(
            "StyleSettings", typeof(BaseEditStyleSettings), typeof(ComboBoxEdit), new PropertyMetadata(null, (d, e) => ((ComboBoxEdit)d).ApplySource()));

        public static readonly RoutedEvent SelectedIndexChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectedIndexChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(ComboBoxEdit));

        private readonly ComboBox _combo = new ComboBox();
        private readonly ObservableCollection<object> _selectedItems = new ObservableCollection<object>();
        private List<CheckedItem> _checkedItems;
        private bool _showing;

        public ComboBoxEdit()
        {
            _combo.SetBinding(ItemsControl.IsTextSearchEnabledProperty, new Binding("AutoComplete") { Source = this });
            _combo.SetBinding(HorizontalContentAlignmentProperty, new Binding("HorizontalContentAlignment") { Source = this });
            _combo.SelectionChanged += OnComboSelectionChanged;
            _combo.AddHandler(System.Windows.Controls.Primitives.TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnComboTextChanged));
            _combo.PreviewTextInput += (s, e) => { if (ImmediatePopup && !_combo.IsDropDownOpen) _combo.IsDropDownOpen = true; };
            _combo.DropDownClosed += (s, e) => FilterItems(null);
            Editor = _combo;
            ApplySource();
        }

        /// <summary>Items written inside the element in XAML.</summary>
        public ItemCollection Items => _combo.Items;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public string DisplayMember
        {
            get => (string)GetValue(DisplayMemberProperty);
            set => SetValue(DisplayMemberProperty, value);
        }

        public string ValueMember
        {
            get => (string)GetValue(ValueMemberProperty);
            set => SetValue(ValueMemberProperty, value);
        }

        public bool IsTextEditable
        {
            get => (bool)GetValue(IsTextEditableProperty);
            set => SetValue(IsTextEditableProperty, value);
        }

        public bool AutoComplete
        {
            get => (bool)GetValue(AutoCompleteProperty);
            set => SetValue(AutoCompleteProperty, value);
        }

        /// <summary>Opens the list as soon as the user types.</summary>
        public bool ImmediatePopup
        {
            get => (bool)GetValue(ImmediatePopupProperty);
            set => SetValue(ImmediatePopupProperty, value);
        }

        /// <summary>While the user types, the open list shows only the items containing the text.</summary>
        public bool IncrementalFiltering
        {
            get => (bool)GetValue(IncrementalFilteringProperty);
            set => SetValue(IncrementalFilteringProperty, value);
        }

        public BaseEditStyleSettings StyleSettings
        {
            get => (BaseEditStyleSettings)GetValue(StyleSettingsProperty);
            set => SetValue(StyleSettingsProperty, value);
        }

        public event RoutedEventHandler SelectedIndexChanged
        {
            add => AddHandler(SelectedIndexChangedEvent, value);
            remove => RemoveHandler(SelectedIndexChangedEvent, value);
        }

        public int SelectedIndex
        {
            get => _combo.SelectedIndex;
            set => _combo.SelectedIndex = value;
        }

        public object SelectedItem
        {
            get => _combo.SelectedItem is CheckedItem c ? c.Item : _combo.SelectedItem;
            set => _combo.SelectedItem = value;
        }

        /// <summary>The checked items (CheckedComboBoxStyleSettings), else the selected item.</summary>
        public IList SelectedItems
        {
            get
            {
                if (!IsChecked)
                {
                    _selectedItems.Clear();
                    if (SelectedItem != null) _selectedItems.Add(SelectedItem);
                }
                return _selectedItems;
            }
        }

        public string Text
        {
            get => _combo.Text;
            set => _combo.Text = value;
        }

        /// <summary>Replaces the text (the whole text when nothing is marked) with the given one.</summary>
        public string SelectedText
        {
            get => _combo.IsEditable && _combo.Template?.FindName("PART_EditableTextBox", _combo) is TextBox box ? box.SelectedText : string.Empty;
            set
            {
                if (_combo.IsEditable && _combo.Template?.FindName("PART_EditableTextBox", _combo) is TextBox box && box.SelectionLength > 0)
                    box.SelectedText = value;
                else
                    _combo.Text = value;
            }
        }

        public string DisplayText => _combo.Text ?? string.Empty;

        private bool IsChecked => StyleSettings is CheckedComboBoxStyleSettings;

        protected override UIElement FocusTarget => _combo;

        private void ApplySource()
        {
            _showing = true;
            try
            {
                _combo.IsEditable = IsTextEditable || IsChecked;
                _combo.IsReadOnly = IsChecked;
                if (IsChecked)
                {
                    _checkedItems = ItemsSource?.Cast<object>().Select(x => new CheckedItem(this, x)).ToList();
                    _combo.DisplayMemberPath = null;
                    _combo.SelectedValuePath = null;
                    _combo.ItemTemplate = CheckedItem.Template;
                    _combo.ItemsSource = _checkedItems;
                }
                else
                {
                    _checkedItems = null;
                    _combo.ItemTemplate = null;
                    _combo.DisplayMemberPath = DisplayMember;
                    _combo.SelectedValuePath = ValueMember;
                    if (!ReferenceEquals(_combo.ItemsSource, ItemsSource)) _combo.ItemsSource = ItemsSource;
                }
            }
            finally { _showing = false; }
            ShowEditValue(EditValue);
        }

        protected override void ShowEditValue(object value)
        {
            _showing = true;
            try
            {
                if (IsChecked)
                {
                    var values = value as IEnumerable;
                    var wanted = value is string || values == null ? new List<object>() : values.Cast<object>().ToList();
                    foreach (var item in _checkedItems ?? new List<CheckedItem>())
                        item.SetChecked(wanted.Any(w => CriteriaEvaluator.AreEqual(w, item.Value)));
                    UpdateCheckedSelection();
                    return;
                }
                if (value == null) { _combo.SelectedIndex = -1; if (_combo.IsEditable) _combo.Text = string.Empty; return; }
                object match = null;
                foreach (var item in _combo.Items)
                {
                    if (Equals(ValueOf(item), value) || Equals(item, value)) { match = item; break; }
                }
                if (match != null) _combo.SelectedItem = match;
                else
                {
                    _combo.SelectedIndex = -1;
                    if (_combo.IsEditable) _combo.Text = Convert.ToString(value);
                }
            }
            finally { _showing = false; }
        }

        private object ValueOf(object item)
        {
            if (item is ComboBoxEditItem editItem) return editItem.Content;
            if (string.IsNullOrEmpty(ValueMember) || item == null) return item;
            return RowScope.GetValue(item, ValueMember);
        }

        /// <summary>The item's text in the list (its DisplayMember value).</summary>
        private string DisplayOf(object item) =>
            Convert.ToString(string.IsNullOrEmpty(DisplayMember) || item == null ? item : RowScope.GetValue(item, DisplayMember));

        private void OnComboSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            e.Handled = true;
            if (IsChecked)
            {
                // A click on the row beside the check box toggles it too.
                if (_showing || !(_combo.SelectedItem is CheckedItem clicked)) return;
                _showing = true;
                _combo.SelectedIndex = -1;
                _showing = false;
                clicked.IsChecked = !clicked.IsChecked;
                return;
            }
            if (!_showing && _combo.SelectedIndex >= 0) SetEditValueFromEditor(ValueOf(_combo.SelectedItem));
            RaiseEvent(new RoutedEventArgs(SelectedIndexChangedEvent, this));
        }

        private void OnComboTextChanged(object sender, TextChangedEventArgs e)
        {
            if (_showing || IsChecked || !_combo.IsEditable) return;
            if (IncrementalFiltering && _combo.IsKeyboardFocusWithin) FilterItems(_combo.Text);
            if (_combo.SelectedIndex < 0)
                SetEditValueFromEditor(string.IsNullOrEmpty(_combo.Text) ? null : _combo.Text);
        }

        private void FilterItems(string text)
        {
            if (!IncrementalFiltering) return;
            _combo.Items.Filter = string.IsNullOrEmpty(text) ? null
                : (Predicate<object>)(item => DisplayOf(item)?.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0);
            if (!string.IsNullOrEmpty(text)) _combo.IsDropDownOpen = true;
        }

        private void UpdateCheckedSelection()
        {
            _selectedItems.Clear();
            foreach (var item in _checkedItems ?? new List<CheckedItem>())
                if (item.IsChecked) _selectedItems.Add(item.Item);
            _combo.Text = string.Join(", ", _checkedItems?.Where(i => i.IsChecked).Select(i => i.Display) ?? Enumerable.Empty<string>());
        }

        private void OnItemChecked()
        {
            if (_showing) return;
            _showing = true;
            try { UpdateCheckedSelection(); }
            finally { _showing = false; }
            SetEditValueFromEditor(_checkedItems.Where(i => i.IsChecked).Select(i => i.Value).ToList());
            RaiseEvent(new RoutedEventArgs(SelectedIndexChangedEvent, this));
        }

        /// <summary>One item of a checked combo.</summary>
        private sealed class CheckedItem : System.ComponentModel.INotifyPropertyChanged
        {
            public static readonly DataTemplate Template = CreateTemplate();
            private readonly ComboBoxEdit _owner;
            private bool _isChecked;

            public CheckedItem(ComboBoxEdit owner, object item)
            {
                _owner = owner;
                Item = item;
                Value = owner.ValueOf(item);
                Display = owner.DisplayOf(item);
            }

            public object Item { get; }
            public object Value { get; }
            public string Display { get; }

            public bool IsChecked
            {
                get => _isChecked;
                set { SetChecked(value); _owner.OnItemChecked(); }
            }

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

            public void SetChecked(bool value)
            {
                if (_isChecked == value) return;
                _isChecked = value;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(IsChecked)));
            }

            public override string ToString() => Display;

            private static DataTemplate CreateTemplate()
            {
                var box = new FrameworkElementFactory(typeof(CheckBox));
                box.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding(nameof(IsChecked)) { Mode = BindingMode.TwoWay });
                box.SetBinding(ContentControl.ContentProperty, new Binding(nameof(Display)));
                return new DataTemplate { VisualTree = box };
            }
        }
    }
}
