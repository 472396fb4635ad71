// Stand-in for DevExpress: DevExpress.Xpf.RichEdit, the rich-text editor (a WPF RichTextBox) with
// the document API the program calls (default font, RTF of a range), spell checking through WPF's
// own checker, and the editor commands its tool bar binds (undo/redo, bold/italic/underline,
// alignment, font name/size, text and highlight colour).
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using DevExpress.XtraRichEdit.Export;
using DevExpress.XtraSpellChecker;

namespace DevExpress.Xpf.RichEdit
{
    /// <summary>The editor's commands, as bindable properties (declared as a XAML resource).</summary>
    public class RichEditUICommand
    {
        internal static readonly RoutedUICommand FontNameCommand = new RoutedUICommand("Schriftart", "FormatFontName", typeof(RichEditUICommand));
        internal static readonly RoutedUICommand FontSizeCommand = new RoutedUICommand("Schriftgrad", "FormatFontSize", typeof(RichEditUICommand));
        internal static readonly RoutedUICommand FontBackColorCommand = new RoutedUICommand("Hervorhebung", "FormatFontBackColor", typeof(RichEditUICommand));
        internal static readonly RoutedUICommand FontForeColorCommand = new RoutedUICommand("Schriftfarbe", "FormatFontForeColor", typeof(RichEditUICommand));

        public ICommand EditUndo => ApplicationCommands.Undo;
        public ICommand EditRedo => ApplicationCommands.Redo;
        public ICommand ToggleFontBold => EditingCommands.ToggleBold;
        public ICommand ToggleFontItalic => EditingCommands.ToggleItalic;
        public ICommand ToggleFontUnderline => EditingCommands.ToggleUnderline;
        public ICommand ToggleParagraphAlignmentLeft => EditingCommands.AlignLeft;
        public ICommand ToggleParagraphAlignmentCenter => EditingCommands.AlignCenter;
        public ICommand ToggleParagraphAlignmentRight => EditingCommands.AlignRight;
        public ICommand ToggleParagraphAlignmentJustify => EditingCommands.AlignJustify;
        public ICommand FormatFontName => FontNameCommand;
        public ICommand FormatFontSize => FontSizeCommand;
        public ICommand FormatFontBackColor => FontBackColorCommand;
        public ICommand FormatFontForeColor => FontForeColorCommand;
    }

    /// <summary>A part of the document between two positions.</summary>
    public class DocumentRange
    {
        internal DocumentRange(TextPointer start, TextPointer end)
        {
            Start = start;
            End = end;
        }

        internal TextPointer Start { get; }
        internal TextPointer End { get; }
    }

    /// <summary>The font the document's text uses unless formatted otherwise.</summary>
    public class CharacterProperties
    {
        private readonly FlowDocument _document;

        internal CharacterProperties(FlowDocument document) { _document = document; }

        public string FontName
        {
            get => _document.FontFamily?.Source;
            set => _document.FontFamily = new FontFamily(value);
        }

        /// <summary>Size in points.</summary>
        public float? FontSize
        {
            get => (float)(_document.FontSize * 72.0 / 96.0);
            set { if (value.HasValue) _document.FontSize = value.Value * 96.0 / 72.0; }
        }
    }

    /// <summary>The editor's document. Its RTF never holds theme data (WPF writes none).</summary>
    public class Document
    {
        private readonly RichTextBox _box;

        internal Document(RichTextBox box) { _box = box; }

        public CharacterProperties DefaultCharacterProperties => new CharacterProperties(_box.Document);

        /// <summary>The whole document.</summary>
        public DocumentRange Range => new DocumentRange(_box.Document.ContentStart, _box.Document.ContentEnd);

        public string GetRtfText(DocumentRange range, RtfDocumentExporterOptions options)
        {
            using (var stream = new MemoryStream())
            {
                new TextRange(range.Start, range.End).Save(stream, DataFormats.Rtf);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>The whole document as RTF; set, it replaces the content (plain text too, null clears).</summary>
        public string RtfText
        {
            get => GetRtfText(Range, null);
            set
            {
                var range = new TextRange(_box.Document.ContentStart, _box.Document.ContentEnd);
                var isRtf = value != null && value.TrimStart().StartsWith(@"{\rtf", StringComparison.Ordinal);
                if (!isRtf)
                {
                    range.Text = value ?? string.Empty;
                    return;
                }
                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(value)))
                    range.Load(stream, DataFormats.Rtf);
            }
        }
    }

    public class SpellCheckerOptions
    {
        /// <summary>When false the checker's own culture is used, not one detected from the text.</summary>
        public bool AutoDetectDocumentCulture { get; set; } = true;
    }

    public class RichEditControl : Control
    {
        public static readonly DependencyProperty BarManagerProperty = DependencyProperty.Register(
            "BarManager", typeof(Bars.BarManager), typeof(RichEditControl));

        private readonly RichTextBox _box = new RichTextBox { AcceptsTab = true, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        private SpellChecker _spellChecker;

        public RichEditControl()
        {
            Document = new Document(_box);
            _box.TextChanged += (s, e) => ContentChanged?.Invoke(this, EventArgs.Empty);
            _box.CommandBindings.Add(new CommandBinding(RichEditUICommand.FontNameCommand,
                (s, e) => Apply(TextElement.FontFamilyProperty, e.Parameter == null ? null : new FontFamily(e.Parameter.ToString()))));
            _box.CommandBindings.Add(new CommandBinding(RichEditUICommand.FontSizeCommand,
                (s, e) => Apply(TextElement.FontSizeProperty, double.TryParse(Convert.ToString(e.Parameter, CultureInfo.CurrentCulture), out var points) ? points * 96.0 / 72.0 : (object)null)));
            _box.CommandBindings.Add(new CommandBinding(RichEditUICommand.FontBackColorCommand,
                (s, e) => Apply(TextElement.BackgroundProperty, e.Parameter is Color c ? new SolidColorBrush(c) : null)));
            _box.CommandBindings.Add(new CommandBinding(RichEditUICommand.FontForeColorCommand,
                (s, e) => Apply(TextElement.ForegroundProperty, e.Parameter is Color c ? new SolidColorBrush(c) : null)));
            IsTabStop = false;
            AddVisualChild(_box);
            AddLogicalChild(_box);
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (ReferenceEquals(e.NewFocus, this)) _box.Focus();
        }

        public Document Document { get; }

        /// <summary>The bar manager whose bars act on this editor.</summary>
        public Bars.BarManager BarManager
        {
            get => (Bars.BarManager)GetValue(BarManagerProperty);
            set => SetValue(BarManagerProperty, value);
        }

        public SpellCheckerOptions SpellCheckerOptions { get; } = new SpellCheckerOptions();

        /// <summary>Switches spell checking on (in the checker's culture) or off (null).</summary>
        public SpellChecker SpellChecker
        {
            get => _spellChecker;
            set
            {
                _spellChecker = value;
                if (value != null && !SpellCheckerOptions.AutoDetectDocumentCulture)
                    _box.Language = XmlLanguage.GetLanguage(value.Culture.IetfLanguageTag);
                SpellCheck.SetIsEnabled(_box, value != null);
            }
        }

        public event EventHandler ContentChanged;

        /// <summary>Where the bar items' commands are sent.</summary>
        internal IInputElement CommandTarget => _box;

        private void Apply(DependencyProperty property, object value)
        {
            if (value != null) _box.Selection.ApplyPropertyValue(property, value);
            _box.Focus();
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _box;

        protected override IEnumerator LogicalChildren => new object[] { _box }.GetEnumerator();

        protected override Size MeasureOverride(Size constraint)
        {
            _box.Measure(constraint);
            return _box.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            _box.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }
    }
}

namespace DevExpress.Xpf.RichEdit.UI
{
    /// <summary>Font names for a bar's font box.</summary>
    public class FontNameEditSettings : Editors.Settings.ComboBoxEditSettings, Bars.IBarEditValues
    {
        IEnumerable Bars.IBarEditValues.GetValues() => Fonts.SystemFontFamilies.Select(f => f.Source).OrderBy(n => n).ToList();
    }

    /// <summary>Font sizes (points) for a bar's size box.</summary>
    public class FontSizeEditSettings : Editors.Settings.ComboBoxEditSettings, Bars.IBarEditValues
    {
        public static readonly DependencyProperty RichEditControlProperty = DependencyProperty.Register(
            "RichEditControl", typeof(RichEditControl), typeof(FontSizeEditSettings));

        /// <summary>The editor the sizes are for.</summary>
        public RichEditControl RichEditControl
        {
            get => (RichEditControl)GetValue(RichEditControlProperty);
            set => SetValue(RichEditControlProperty, value);
        }

        IEnumerable Bars.IBarEditValues.GetValues() => new[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };
    }
}
