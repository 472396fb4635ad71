/*
 * A dialog lets the user check a document passed in as its DataContext and choose its type from a
 * combo box. The combo box is filled in code with localized name and integer pairs, one pair per
 * document type. Three further invoice types are added only when VersionSettings.HasRechnungsKreis
 * is set. Both buttons only set DialogResult, so the caller reads the user's choice from that.
 */
using System.Collections.Generic;
using System.Windows;
using SelroLor.AppDataSettings;
using SelroLor.DAL;

namespace SelroLor.Forms
{
    public partial class ImportZugferdWindow
    {
        public ImportZugferdWindow(Dokument pCurrentDok)
        {
            // DataContext is set before InitializeComponent so the header text, Typ and
            // Zahldatum bindings and the positions grid resolve against the document as soon as the XAML loads.
            DataContext = pCurrentDok;
            InitializeComponent();
            // This must run after InitializeComponent, because CbTyp is only assigned there and
            // would still be null before it.
            InitTypeComboboxSource();
        }

        private void InitTypeComboboxSource()
        {
            // The list order is the order shown in the combo box, and each Value is the enum
            // member cast to int.
            var source = new List<DokumentTypeSelected>
            {
                new DokumentTypeSelected
                    {Name = SelroLor.Resources.Localization.Resources.Offer, Value = (int) Konfig.DokumentTyp.Angebot},
                new DokumentTypeSelected
                    {Name = SelroLor.Resources.Localization.Resources.Invoice, Value = (int) Konfig.DokumentTyp.Rechnung},
                new DokumentTypeSelected
                    {Name = SelroLor.Resources.Localization.Resources.OrderConfirmation, Value = (int) Konfig.DokumentTyp.Auftragsbestätigung},
                new DokumentTypeSelected
                    {Name = SelroLor.Resources.Localization.Resources.DeliveryNote, Value = (int) Konfig.DokumentTyp.Lieferschein},
                new DokumentTypeSelected
                    {Name = SelroLor.Resources.Localization.Resources.Credit, Value = (int) Konfig.DokumentTyp.Gutschrift},
                new DokumentTypeSelected
                    {Name = SelroLor.Resources.Localization.Resources.Order, Value = (int) Konfig.DokumentTyp.Bestellung},
                new DokumentTypeSelected
                    {Name = SelroLor.Resources.Localization.Resources.IncomingGoods,Value = (int)Konfig.DokumentTyp.Wareneingang},
                new DokumentTypeSelected
                    {Name = SelroLor.Resources.Localization.Resources.OpenOrder,Value = (int)Konfig.DokumentTyp.OffenerAuftrag}
            };
            // Without the flag the combo box offers eight types, and with it eleven, with the
            // extra invoice types at the end.
            if (VersionSettings.HasRechnungsKreis)
            {
                source.Add(new DokumentTypeSelected
                    { Name = SelroLor.Resources.Localization.Resources.Rechnung2, Value = (int)Konfig.DokumentTyp.Rechnung2 });
                source.Add(new DokumentTypeSelected
                    { Name = SelroLor.Resources.Localization.Resources.Rechnung3, Value = (int)Konfig.DokumentTyp.Rechnung3 });
                source.Add(new DokumentTypeSelected
                   { Name = SelroLor.Resources.Localization.Resources.Rechnung4, Value = (int)Konfig.DokumentTyp.Rechnung4 });
            }

            // ItemsSource is set once, after the list is complete, because entries added to a
            // plain List later would not show.
            CbTyp.ItemsSource = source;
        }

        private void BtnSaveClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a modal window and makes ShowDialog return true; nothing
            // is written or undone here.
            DialogResult = true;
        }

        private void BtnNoSaveClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Each combo box entry pairs a display text with the document type as an int.
        /// </summary>
        public class DokumentTypeSelected
        {
            public string Name { get; set; }
            public int Value { get; set; }
        }
    }
}
