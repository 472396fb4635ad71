using System;
using System.Windows;
using System.Windows.Controls;
using SelroLor.DAL;
using SelroLor.Konfig;

namespace SelroLor.SubControls
{
    /// <summary>
    /// Editor for one kind of text block (header, main, extra, closing text or e-mail): the list of
    /// the stored texts, the name and standard flag of the selected one, and its text, in the rich
    /// text editor or, for e-mail texts, in a plain text box. New, Delete and Save are handed on
    /// to the screen that owns the list.
    /// </summary>
    public partial class RichTextOrTextBoxEditorUc : UserControl
    {
        public event RoutedEventHandler NewClick;
        public event RoutedEventHandler DeleteClick;
        public event RoutedEventHandler StandardClick;
        public event EventHandler ContentChanged;

        public RichTextOrTextBoxEditorUc()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Empties name, flag and text, for a list that holds no text.
        /// </summary>
        public void ClearControls()
        {
            tbName.Text = string.Empty;
            CbStandard.IsChecked = false;
            rtfTextControl.SetRtfText(string.Empty);
            tbEmailText.Text = string.Empty;
        }

        private void CbListSelectionChanged(object pSender, SelectionChangedEventArgs pE)
        {
            if (!(cbList.SelectedItem is DokText vDokText)) return;

            tbName.Text = vDokText.Name;
            CbStandard.IsChecked = vDokText.Standard.GetValueOrDefault();
            // E-mail texts are plain text; every other text type is RTF.
            var vIsEMail = vDokText.TextTyp == (int)DokumentTextTyp.EMail;
            tbEmailText.Visibility = vIsEMail ? Visibility.Visible : Visibility.Collapsed;
            rtfTextControl.Visibility = vIsEMail ? Visibility.Collapsed : Visibility.Visible;
            if (vIsEMail) tbEmailText.Text = vDokText.Text;
            else rtfTextControl.SetRtfText(vDokText.Text);
        }

        private void NewButtonClick(object pSender, RoutedEventArgs pE) => NewClick?.Invoke(this, pE);

        private void DeleteButtonClick(object pSender, RoutedEventArgs pE) => DeleteClick?.Invoke(this, pE);

        private void StandardButtonClick(object pSender, RoutedEventArgs pE) => StandardClick?.Invoke(this, pE);

        private void EditorContentChanged(object pSender, RoutedEventArgs pE) => ContentChanged?.Invoke(pSender, pE);
    }
}
