/*
 * Wraps a DevExpress rich edit control, rtfControl, and keeps its document in step with the
 * RtfText dependency property in both directions. Setting RtfText loads the RTF into the document
 * through PropertyChangedCallback. Edits come back through RtfControl_OnContentChanged, which
 * writes the exported RTF into RtfText. The _isSyncing flag stops either direction from echoing
 * into the other. That handler also raises the bubbling ContentChanged routed event, but only
 * while keyboard focus is inside the editor. Default font name and size are read from the app
 * settings when visibility changes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.XtraRichEdit.Export;
using SelroLor.Konfig;
using Common = SelroLor.Konfig.Common;

namespace SelroLor.SubControls
{
    /// <summary>
    /// Interaction logic for RtfTextControl.xaml
    /// </summary>

    public partial class RtfTextControl
    {
        public static readonly DependencyProperty RtfTextProperty =
            DependencyProperty.Register("RtfText", typeof(string), typeof(RtfTextControl), new PropertyMetadata(null,
                PropertyChangedCallback));

        public string RtfText
        {
            get => (string)GetValue(RtfTextProperty);
            set => SetValue(RtfTextProperty, value);
        }

        /// <summary>
        /// Leaves the theme out of exported RTF; Text, and so the value written back to RtfText,
        /// uses these options.
        /// </summary>
        private readonly RtfDocumentExporterOptions _options =
            new RtfDocumentExporterOptions { ExportTheme = false };

        public RtfTextControl()
        {
            InitializeComponent();
            rtfControl.SpellCheckerOptions.AutoDetectDocumentCulture = false;
        }

        private void rtfControl_IsVisibleChanged(object pSender, DependencyPropertyChangedEventArgs pE)
        {
            // In the designer the font defaults are left as they are and the settings are not
            // read.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            try
            {
                rtfControl.Document.DefaultCharacterProperties.FontName = AppDataSettings.AppSettings.FontName;
                // Clamps the converted size to 4..200, so 250 becomes 200 and 1 becomes 4; a value
                // that fails to convert throws into the catch below.
                rtfControl.Document.DefaultCharacterProperties.FontSize = Math.Min(Math.Max(Convert.ToInt32(AppDataSettings.AppSettings.FontSize), 4), 200);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// True while one sync direction runs; the callback and the content-changed handler both
        /// check it before acting.
        /// </summary>
        private bool _isSyncing;

        /// <summary>
        /// Loads a new RtfText into the editor; the editor's own edits come back through
        /// RtfControl_OnContentChanged and are not loaded again.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject pDependencyObject, DependencyPropertyChangedEventArgs pDependencyPropertyChangedEventArgs)
        {
            var vControl = (RtfTextControl)pDependencyObject;
            // A change that came from the editor writing its own RTF back is not loaded into the
            // document again.
            if (vControl._isSyncing)
                return;
            vControl._isSyncing = true;
            try
            {
                // Assigning the document can fire the content-changed handler, which sees the flag
                // and skips writing back.
                vControl.rtfControl.Document.RtfText = (string)pDependencyPropertyChangedEventArgs.NewValue;
            }
            finally
            {
                // Cleared in finally, so a rejected RTF string does not block later syncing.
                vControl._isSyncing = false;
            }
        }

        /// <summary>
        /// Exports the whole document range as RTF.
        /// </summary>
        public string Text => rtfControl.Document.GetRtfText(rtfControl.Document.Range, _options);

        public void SetRtfText(string pNewText)
        {
            // Setting null first forces a property change even when pNewText equals the current
            // value, so identical text is still reloaded.
            RtfText = null;
            RtfText = pNewText;
        }

        public void SetSpellChecker()
        {
            // An existing checker is kept; only a missing one is replaced by the shared
            // RechtschreibChecker.Spellchecker.
            if (rtfControl.SpellChecker == null)
            {
                rtfControl.SpellChecker = RechtschreibChecker.Spellchecker;
            }
        }

        #region ContentChanged

        private void RtfControl_OnContentChanged(object pSender, EventArgs pE)
        {
            // Edits reach RtfText (keeping a binding on it), so readers of RtfText get them.
            if (!_isSyncing)
            {
                // The flag makes the PropertyChangedCallback triggered by SetCurrentValue return
                // at once.
                _isSyncing = true;
                SetCurrentValue(RtfTextProperty, Text);
                _isSyncing = false;
            }
            // Edits made from code, or while focus is elsewhere, still update RtfText but raise no
            // ContentChanged.
            if (pSender is DevExpress.Xpf.RichEdit.RichEditControl control
                && control.IsKeyboardFocusWithin)
            {
                var args = new RoutedEventArgs(ContentChangedEvent);
                RaiseEvent(args);
            }
        }

        public delegate void ContentChangedEventHandler(object pSender, RoutedEventArgs pE);

        public static RoutedEvent ContentChangedEvent = EventManager.RegisterRoutedEvent("RtfTextControlContentChangedEvent", RoutingStrategy.Bubble, typeof(ContentChangedEventHandler), typeof(RtfTextControl));

        public event ContentChangedEventHandler ContentChanged
        {
            add => AddHandler(ContentChangedEvent, value);
            remove => RemoveHandler(ContentChangedEvent, value);
        }

        #endregion ContentChanged

    }
}
