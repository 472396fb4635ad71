/*
 * A WPF user control offers document types as radio buttons and reports the user's choice as a
 * Konfig.DokumentTyp through SelectionChanged. Check sets the buttons from code, and
 * CheckWithoutSelectionChangedNotification wraps it so that one given handler does not hear about
 * that change. On load, the Standard version hides three buttons, and the first load checks
 * rbRechnung and then sets _isInit. DokumentChanged turns the sending button into a type, and
 * while _isInit is false it raises nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace SelroLor.SubControls
{
    /// <summary>
    /// Interaktionslogik für DokumentSelectControl.xaml
    /// </summary>
    public partial class DokumentSelectControl : UserControl
    {
        /// <summary>
        /// Stays false until the first Loaded run has checked rbRechnung, so DokumentChanged stays
        /// silent until then.
        /// </summary>
        private bool _isInit;


        public DokumentSelectControl()
        {
            this.InitializeComponent();
        }

        public void Check(Konfig.DokumentTyp pDokumentTyp)
        {
            // These nine buttons are cleared first, so a type without a case below, such as Alle
            // or Rechnung2, leaves all nine unchecked; rbAlle and rbRechnung2 to rbRechnung4 are
            // neither cleared nor set here.
            rbAngebot.IsChecked = false;
            rbRechnung.IsChecked = false;
            rbAuftrag.IsChecked = false;
            rbLieferschein.IsChecked = false;
            rbGutschrift.IsChecked = false;
            rbBestellung.IsChecked = false;
            rbBrief.IsChecked = false;
            rbWareneingang.IsChecked = false;
            rbOffenerAuftrag.IsChecked = false;
            switch (pDokumentTyp)
            {
                case Konfig.DokumentTyp.Angebot:
                    rbAngebot.IsChecked = true;
                    break;
                case Konfig.DokumentTyp.Rechnung:
                    rbRechnung.IsChecked = true;
                    break;
                case Konfig.DokumentTyp.Auftragsbestätigung:
                    rbAuftrag.IsChecked = true;
                    break;
                case Konfig.DokumentTyp.Lieferschein:
                    rbLieferschein.IsChecked = true;
                    break;
                case Konfig.DokumentTyp.Gutschrift:
                    rbGutschrift.IsChecked = true;
                    break;
                case Konfig.DokumentTyp.Bestellung:
                    rbBestellung.IsChecked = true;
                    break;
                case Konfig.DokumentTyp.Brief:
                    rbBrief.IsChecked = true;
                    break;
                case Konfig.DokumentTyp.Wareneingang:
                    rbWareneingang.IsChecked = true;
                    break;
                case Konfig.DokumentTyp.OffenerAuftrag:
                    rbOffenerAuftrag.IsChecked = true;
                    break;
            }
        }

        public event EventHandler<Konfig.DokumentTyp> SelectionChanged;
        protected virtual void OnSelectionChanged(Konfig.DokumentTyp e)
        {
            // With no subscribers the null-conditional call does nothing.
            SelectionChanged?.Invoke(this, e);
        }

        private void UserControlLoaded(object sender, RoutedEventArgs e)
        {
            // The WPF designer skips the version lookup and the default selection.
            if (DesignerProperties.GetIsInDesignMode(this)) return;

            // Only Standard changes anything, collapsing rbAuftrag, rbLieferschein and
            // rbGutschrift; every other listed code, or any unlisted value, leaves all buttons
            // visible.
            switch (AppDataSettings.VersionSettings.Version)
            {
                case AppDataSettings.VersionCodes.Standard:
                    rbAuftrag.Visibility = Visibility.Collapsed;
                    rbLieferschein.Visibility = Visibility.Collapsed;
                    rbGutschrift.Visibility = Visibility.Collapsed;
                    break;
                case AppDataSettings.VersionCodes.Demo:
                    break;
                case AppDataSettings.VersionCodes.Featured:
                    break;
                case AppDataSettings.VersionCodes.Professional:
                    break;
                case AppDataSettings.VersionCodes.Premium:
                    break;
                case AppDataSettings.VersionCodes.Deluxe:
                    break;
                case AppDataSettings.VersionCodes.Ultimate:
                    break;
            }
            // Loaded can fire again when the control re-enters the visual tree, so the default
            // Rechnung check happens only once; because the flag is set after the check, that
            // default is not reported through SelectionChanged.
            if (!_isInit)
            {
                rbRechnung.IsChecked = true;
                _isInit = true;
            }
        }

        /// <summary>
        /// Other subscribers are still notified. If pMethod was not subscribed before, the removal
        /// does nothing and the later add subscribes it anyway; a re-added handler moves to the end
        /// of the invocation list.
        /// </summary>
        public void CheckWithoutSelectionChangedNotification(EventHandler<Konfig.DokumentTyp> pMethod, Konfig.DokumentTyp currentDokumentTyp)
        {
            SelectionChanged -= pMethod;
            this.Check(currentDokumentTyp);
            SelectionChanged += pMethod;
        }

        private void DokumentChanged(object sender, RoutedEventArgs e)
        {
            // If sender is not a RadioButton, docType keeps its default of Alle.
            var selectedRadioButton = sender as RadioButton;
            Konfig.DokumentTyp docType = Konfig.DokumentTyp.Alle;
            if (selectedRadioButton != null)
            {
                // A button that matches none of these, for example one added to the XAML without a
                // branch here, is also reported as Alle.
                if (selectedRadioButton.Equals(rbAlle))
                    docType = Konfig.DokumentTyp.Alle;
                else if (selectedRadioButton.Equals(rbAngebot))
                    docType = Konfig.DokumentTyp.Angebot;
                else if (selectedRadioButton.Equals(rbAuftrag))
                    docType = Konfig.DokumentTyp.Auftragsbestätigung;
                else if (selectedRadioButton.Equals(rbRechnung))
                    docType = Konfig.DokumentTyp.Rechnung;
                else if (selectedRadioButton.Equals(rbRechnung2))
                    docType = Konfig.DokumentTyp.Rechnung2;
                else if (selectedRadioButton.Equals(rbRechnung3))
                    docType = Konfig.DokumentTyp.Rechnung3;
                else if (selectedRadioButton.Equals(rbRechnung4))
                    docType = Konfig.DokumentTyp.Rechnung4;
                else if (selectedRadioButton.Equals(rbLieferschein))
                    docType = Konfig.DokumentTyp.Lieferschein;
                else if (selectedRadioButton.Equals(rbBestellung))
                    docType = Konfig.DokumentTyp.Bestellung;
                else if (selectedRadioButton.Equals(rbBrief))
                    docType = Konfig.DokumentTyp.Brief;
                else if (selectedRadioButton.Equals(rbWareneingang))
                    docType = Konfig.DokumentTyp.Wareneingang;
                else if (selectedRadioButton.Equals(rbOffenerAuftrag))
                    docType = Konfig.DokumentTyp.OffenerAuftrag;
                else if (selectedRadioButton.Equals(rbGutschrift))
                    docType = Konfig.DokumentTyp.Gutschrift;
            }

            // Before the first Loaded run any change, including the default rbRechnung check, is
            // dropped rather than reported later.
            if (_isInit) OnSelectionChanged(docType);
        }
    }
}
