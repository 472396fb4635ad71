/*
 * Builds the whole settings screen in code and ties its editors to static settings.
 * InitializeComponent creates a DevExpress DockLayoutManager with one DocumentGroup and adds one
 * DocumentPanel per settings area, in the order the Build…Panel methods run. Each Build method
 * creates its controls through a small set of Add… helpers. These put a caption label above an
 * element, hook the dirty-tracking handlers and return the typed control so it can be stored in
 * the internal fields. Bind resolves a setting name against AppSettings, UserSettings and
 * RKHelper, in that order, and binds the control's value property to that static property, so the
 * fields hold controls while the values live in those classes. BindSettings runs after every Build
 * method because it dereferences the fields those methods fill.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.XtraRichEdit;
using SelroLor.AppDataSettings;
using SelroLor.Konfig;
using SelroLor.Konfig.Converters;
using SelroLor.UserControls.Localization;
using SelroLor.Dialogs;
using SelroLor.Forms.Localization;
using SelroLor.SubControls;
using SelroLor.Windows;
using GemBox.Spreadsheet;

namespace SelroLor.UserControls
{
    public partial class SettingsUserControl : UserControl
    {
        /// <summary>
        /// Becomes the control's Content in InitializeComponent; its LayoutRoot is
        /// panelsLayoutGroup, whose only item is panelsDocumentGroup.
        /// </summary>
        internal DockLayoutManager mainManger;
        internal LayoutGroup panelsLayoutGroup;
        /// <summary>
        /// Every settings panel is added to this group, either through AddDocumentPanel or directly
        /// for the Texte and Pfad panels, so the order of the Build calls in InitializeComponent is
        /// the order the panels appear in.
        /// </summary>
        internal DocumentGroup panelsDocumentGroup;
        /// <summary>
        /// Added before any Build method runs, so it is always the first document in the group;
        /// nothing is put into it here.
        /// </summary>
        internal DocumentPanel dpHome;
        internal DocumentPanel dpBasisEinstellungen;
        internal DocumentPanel dpDokument;
        /// <summary>
        /// Shows the logo; Bind gives it a one-way binding on Image.Source, the fallback property
        /// Bind picks for elements that are not editors, toggle buttons or RTF controls.
        /// </summary>
        internal System.Windows.Controls.Image bildImage;
        /// <summary>
        /// These three RTF fields are bound to Kopfzeile, Absender and Fusszeile and report edits
        /// through ContentChanged to RtfControlMarkDirty, because they are not BaseEdit controls
        /// and so never raise TextEditMarkDirty.
        /// </summary>
        internal RtfTextControl tbKopfzeile;
        internal RtfTextControl tbAbsender;
        internal RtfTextControl tbFusszeile;
        internal DocumentPanel dpTexte;
        /// <summary>
        /// Sits at the top of the Texte panel; its SelectionChanged is routed to
        /// DokumentZeilenSelectControl_OnSelectionChanged.
        /// </summary>
        internal DokumentSelectControl DokumentZeilenSelectControl;
        internal LayoutGroup lgTextGroup;
        /// <summary>
        /// Five editors stacked in lgTextGroup, each wired by AddEditor to its own New, Delete and
        /// Standard handlers; allDocumentEditorsVisibility switches all five together.
        /// </summary>
        internal RichTextOrTextBoxEditorUc KopftextRichTextEditorUc;
        internal RichTextOrTextBoxEditorUc HaupttextRichTextEditorUc;
        internal RichTextOrTextBoxEditorUc ExtratextRichTextEditorUc;
        internal RichTextOrTextBoxEditorUc SchlusstextRichTextEditorUc;
        internal RichTextOrTextBoxEditorUc EmailTextBoxEditorUc;
        internal Button btnImportTexte;
        internal Button btnExportTexte;
        internal DocumentPanel dpNummern;
        /// <summary>
        /// Row definitions of nummernGrid, created in this order by BuildNummernPanel, so
        /// rowAngebot is row 0 and rowOffenerAuftrag row 12; the AddGridTextEdit calls there use
        /// those indices.
        /// </summary>
        internal RowDefinition rowAngebot;
        internal RowDefinition rowRechnung;
        internal RowDefinition rowAuftrag;
        internal RowDefinition rowLieferschein;
        internal RowDefinition rowGutschrift;
        internal RowDefinition rowKunde;
        internal RowDefinition rowProdukt;
        internal RowDefinition rowVertrag;
        internal RowDefinition rowBestellung;
        internal RowDefinition rowMahnung;
        internal RowDefinition rowBriefe;
        internal RowDefinition rowWareneingang;
        internal RowDefinition rowOffenerAuftrag;
        /// <summary>
        /// Each document type gets three editors in one grid row: column 0 for its …text or
        /// …NameVorlage setting, column 1 for its Betreff setting and column 2 for its number
        /// setting.
        /// </summary>
        internal TextEdit tbAngebottext;
        internal TextEdit tbBetreffAngebot;
        internal TextEdit tbAngebotnummer;
        internal TextEdit tbRechnungtext;
        internal TextEdit tbBetreffRechnung;
        internal TextEdit tbRechnungnummer;
        internal TextEdit tbAuftragtext;
        internal TextEdit tbBetreffAuftrag;
        internal TextEdit tbAuftragnummer;
        internal TextEdit tbLieferscheintext;
        internal TextEdit tbBetreffLieferschein;
        internal TextEdit tbLieferscheinnummer;
        internal TextEdit tbGutschrifttext;
        internal TextEdit tbBetreffGutschrift;
        internal TextEdit tbGutschriftnummer;
        internal TextEdit tbKundetext;
        internal TextEdit tbBetreffKunde;
        internal TextEdit tbKundenummer;
        internal TextEdit tbProdukttext;
        internal TextEdit tbBetreffProdukt;
        internal TextEdit tbProduktnummer;
        internal TextEdit tbVertragtext;
        internal TextEdit tbBetreffVertrag;
        internal TextEdit tbVertragnummer;
        internal TextEdit tbBestellungtext;
        internal TextEdit tbBetreffBestellung;
        internal TextEdit tbBestellungnummer;
        internal TextEdit tbMahnungtext;
        internal TextEdit tbBetreffMahnung;
        internal TextEdit tbMahnungnummer;
        internal TextEdit tbBrieftext;
        internal TextEdit tbBetreffBrief;
        internal TextEdit tbBriefnummer;
        internal TextEdit tbWareneingangtext;
        internal TextEdit tbBetreffWareneingang;
        internal TextEdit tbWareneingangnummer;
        internal TextEdit tbOffenerAuftragtext;
        internal TextEdit tbBetreffOffenerAuftrag;
        internal TextEdit tbOffenerAuftragnummer;
        internal CheckEdit chkBlog;
        internal TextEdit tbKultur;
        /// <summary>
        /// Both radio buttons show the single setting CurrSymbolLeft: rbCurrLeft through a two-way
        /// binding and rbCurrRight through a one-way inverted binding, so only the left button ever
        /// writes the value.
        /// </summary>
        internal RadioButton rbCurrLeft;
        internal RadioButton rbCurrRight;
        internal TextEdit tbWaehrung;
        internal DocumentPanel dpUSt;
        internal CheckEdit chkVerrechneUst;
        internal DocumentPanel dpReportDesigner;
        internal TextEdit tbAngebotVorlagenPfad;
        internal TextEdit tbRechnungVorlagenPfad;
        internal TextEdit tbAuftragVorlagenPfad;
        internal TextEdit tbLieferscheinVorlagenPfad;
        internal TextEdit tbGutschriftVorlagenPfad;
        internal TextEdit tbBestellungVorlagenPfad;
        internal TextEdit tbBriefVorlagenPfad;
        internal TextEdit tbWareneingangVorlagenPfad;
        internal TextEdit tbOffenerAuftragVorlagenPfad;
        internal TextEdit tbVorlagenVerzeichnisPfad;
        internal Button btnRestorVorlagen;
        internal Button btnSaveVorlagen;
        internal CheckEdit ckUseMandantNameInSaveFileName;
        internal DocumentPanel dpPfad;
        /// <summary>
        /// Holds the button that runs BtnRestoreDefaultDatenbankPfad in the Pfad panel.
        /// </summary>
        internal Button Btn;
        /// <summary>
        /// Created with markDirty false and not bound in BindSettings, so changes to its text never
        /// raise TextEditMarkDirty.
        /// </summary>
        internal TextEdit tbDatenbankVersion;
        internal TextEdit tbAttachmentsVerzeichnis;
        internal Button AttachmentsClearBtn;
        internal TextEdit tbSicherungVerzeichnisPfad;
        internal LayoutGroup lgNetzwerk;
        internal DocumentPanel dpUpgrade;
        internal EnterLicenceControl enterLicenceControl;
        /// <summary>
        /// Captionless header check edits on the upgrade panel, each created without dirty tracking
        /// and not bound; the bound Show… checks follow each of them.
        /// </summary>
        internal CheckEdit chkCyriVelStandard;
        internal CheckEdit chkCyriVelPremium;
        internal CheckEdit chkCyriVelUltimate;
        /// <summary>
        /// Only its Checked event is hooked, to ShowGobLockChecked, so unchecking it runs no
        /// handler from this wiring.
        /// </summary>
        internal CheckEdit chkGobSperre;
        internal DocumentPanel dpFreieFelder;
        /// <summary>
        /// The Dok, Produkt and Kunde free-field editors reuse the same captions Feld1–8, Zahl1–5
        /// and Datum1–3; only the group label added before each block tells the three blocks apart.
        /// </summary>
        internal TextEdit tbDokFeld1;
        internal TextEdit tbDokFeld2;
        internal TextEdit tbDokFeld3;
        internal TextEdit tbDokFeld4;
        internal TextEdit tbDokFeld5;
        internal TextEdit tbDokFeld6;
        internal TextEdit tbDokFeld7;
        internal TextEdit tbDokFeld8;
        internal TextEdit tbDokZahl1;
        internal TextEdit tbDokZahl2;
        internal TextEdit tbDokZahl3;
        internal TextEdit tbDokZahl4;
        internal TextEdit tbDokZahl5;
        internal TextEdit tbDokDatum1;
        internal TextEdit tbDokDatum2;
        internal TextEdit tbDokDatum3;
        internal TextEdit tbProduktFeld1;
        internal TextEdit tbProduktFeld2;
        internal TextEdit tbProduktFeld3;
        internal TextEdit tbProduktFeld4;
        internal TextEdit tbProduktFeld5;
        internal TextEdit tbProduktFeld6;
        internal TextEdit tbProduktFeld7;
        internal TextEdit tbProduktFeld8;
        internal TextEdit tbProduktZahl1;
        internal TextEdit tbProduktZahl2;
        internal TextEdit tbProduktZahl3;
        internal TextEdit tbProduktZahl4;
        internal TextEdit tbProduktZahl5;
        internal TextEdit tbProduktDatum1;
        internal TextEdit tbProduktDatum2;
        internal TextEdit tbProduktDatum3;
        internal TextEdit tbKundeFeld1;
        internal TextEdit tbKundeFeld2;
        internal TextEdit tbKundeFeld3;
        internal TextEdit tbKundeFeld4;
        internal TextEdit tbKundeFeld5;
        internal TextEdit tbKundeFeld6;
        internal TextEdit tbKundeFeld7;
        internal TextEdit tbKundeFeld8;
        internal TextEdit tbKundeZahl1;
        internal TextEdit tbKundeZahl2;
        internal TextEdit tbKundeZahl3;
        internal TextEdit tbKundeZahl4;
        internal TextEdit tbKundeZahl5;
        internal TextEdit tbKundeDatum1;
        internal TextEdit tbKundeDatum2;
        internal TextEdit tbKundeDatum3;
        internal DocumentPanel dpListboxes;
        /// <summary>
        /// Each Cb… check edit is bound to a …ListFillFromDb setting and the Te… editor after it to
        /// the matching list text setting, for example CbOrt to OrtListFillFromDb and TeOrt to Ort.
        /// </summary>
        internal CheckEdit CbAnrede;
        internal TextEdit tEAndrede;
        internal CheckEdit CbTitel;
        internal TextEdit TeTitel;
        internal CheckEdit CbZahlungsziel;
        internal TextEdit TeZahlungsziel;
        internal CheckEdit CbPLZ;
        internal TextEdit TePLZ;
        internal CheckEdit CbOrt;
        internal TextEdit TeOrt;
        internal CheckEdit CbLand;
        internal TextEdit TeLand;
        internal CheckEdit CbGruppe;
        internal TextEdit TeGruppe;
        internal CheckEdit CbKategorie;
        internal TextEdit TeKategorie;
        internal CheckEdit CbEinheit;
        internal TextEdit TeEinheit;
        internal CheckEdit CbLieferbedingungen;
        internal TextEdit TeLieferbedingungen;
        internal DocumentPanel dpAll;
        internal TextEdit tbAgbsPath;
        /// <summary>
        /// Plain WPF CheckBoxes, not DevExpress CheckEdits, so Bind targets IsChecked on them and
        /// AddCheckBox hooks their Click to RadioButtonMarkDirty instead of EditValueChanged.
        /// </summary>
        internal System.Windows.Controls.CheckBox ckAngebot;
        internal System.Windows.Controls.CheckBox ckRechnung;
        internal System.Windows.Controls.CheckBox ckAuftrag;
        internal System.Windows.Controls.CheckBox ckLieferschein;
        internal System.Windows.Controls.CheckBox ckGutschrift;
        internal System.Windows.Controls.CheckBox ckBestellungen;
        internal System.Windows.Controls.CheckBox ckWareneingang;
        /// <summary>
        /// Created with dirty tracking, but BindSettings gives it no binding.
        /// </summary>
        internal ComboBoxEdit cbFontName;
        internal TextEdit tbFontSize;
        internal TextEdit tbAnredeFrau;
        internal TextEdit tbAnredeMann;
        internal TextEdit tbAnredeDefault;
        internal CheckEdit cbMailPersoenlicheAnrede2;
        internal DocumentPanel dpMahnungen;
        /// <summary>
        /// The three radio buttons share one StackPanel and have no GroupName, so WPF lets only one
        /// of them be checked at a time; each has its own click handler.
        /// </summary>
        internal RadioButton rbZahlungserinnerung;
        internal RadioButton rbErsteMahnung;
        internal RadioButton rbLetzteMahnung;
        internal TextEdit tbMahnungVorlagenPfad;
        internal TextEdit tbMahnungBezeichnung;
        /// <summary>
        /// Numeric masks are set on Frist, Zinsen and Gebühr in BuildMahnungenPanel; Bezeichnung
        /// stays free text.
        /// </summary>
        internal TextEdit tbMahnungFrist;
        internal TextEdit tbMahnungZinsen;
        internal TextEdit tbMahnungGebühr;
        internal RichTextOrTextBoxEditorUc MahnungKopftextRichTextEditorUc;
        internal RichTextOrTextBoxEditorUc MahnungHaupttextRichTextEditorUc;
        internal RichTextOrTextBoxEditorUc MahnungExtratextRichTextEditorUc;
        internal RichTextOrTextBoxEditorUc MahnungSchlusstextRichTextEditorUc;
        internal RichTextOrTextBoxEditorUc MahnungEmailTextBoxEditorUc;
        internal DocumentPanel dpEinnahmenAusgaben;
        internal TextEdit tbKontenplanErtrag;
        internal TextEdit tbKontenplanErtragskontoEu0Prozent;
        internal TextEdit tbKontenplanErtragskontoAusland0Prozent;
        internal TextEdit tbKontenplanSonstigerErtrag;
        internal TextEdit tbKontenplaZahlungsmittel;
        internal TextEdit tbKontenplanPrivat;
        internal TextEdit tbGeleisteteAnzahlungen;
        internal TextEdit tbKontenplanGutschriften;
        internal TextEdit tbKontenplanVerbindlichkeitenGutschrift;
        internal TextEdit tbKontenplanGebühren;
        internal TextEdit tbKontenplanBuchungen;
        internal TextEdit tbKontenplanOffeneForderung;
        internal TextEdit tbKontenplanVorsteuer;
        internal TextEdit tbKontenplanUmsatzsteuer;
        internal TextEdit tbKontenplanAusgaben;
        internal TextEdit tbBelegeVerzeichnis;
        internal Button BelegeClearBtn;
        /// <summary>
        /// Created without dirty tracking; its ItemsSource is filled in BindSettings with fifteen
        /// captions in the same order as the account editors above.
        /// </summary>
        internal ComboBoxEdit cbImportKontenplanTyp;
        internal CheckEdit ckAusgabenAlsoAuftrage;
        internal DocumentPanel dpRegistrierkasse;
        internal Button btnRegInitKasse;
        /// <summary>
        /// Serial, AES and ID are shown through one-way bindings on RKHelper properties, so edits
        /// in these boxes are not written back.
        /// </summary>
        internal TextEdit tbRegSerial;
        internal TextEdit tbRegAES256;
        internal TextEdit tbRegKassenidentifikationsnummer;
        internal TextEdit tbRegKassennummer;
        internal TextEdit tbRegistrierkasseVorlagePfad;
        /// <summary>
        /// Bound to the two Registrierkasse text settings and tracked through ContentChanged, like
        /// the document RTF fields.
        /// </summary>
        internal RtfTextControl tbRegistrierkasseKopftext;
        internal RtfTextControl tbRegistrierkasseFusstext;
        internal TextEdit tbRegKassaBezahlarten;
        internal TextEdit tbRegKassenKontonummer;
        internal TextEdit tbRegKassaKontoEntnahmen;
        internal CheckEdit chkRegKassenUseBarcode;
        internal TextEdit tbRegistrierkasseVorlagePfadEntnahme;
        internal DocumentPanel dpRechnungskreis;
        /// <summary>
        /// Rows 0, 1 and 2 of kreisGrid, created in that order in BuildRechnungskreisPanel.
        /// </summary>
        internal RowDefinition rowRechnung2;
        internal RowDefinition rowRechnung3;
        internal RowDefinition rowRechnung4;
        internal TextEdit tbRechnung2text;
        internal TextEdit tbBetreffRechnung2;
        internal TextEdit tbRechnungnummer2;
        internal TextEdit tbWaehrung2;
        internal TextEdit tbRechnung3text;
        internal TextEdit tbBetreffRechnung3;
        internal TextEdit tbRechnungnummer3;
        internal TextEdit tbWaehrung3;
        internal TextEdit tbRechnung4text;
        internal TextEdit tbBetreffRechnung4;
        internal TextEdit tbRechnungnummer4;
        internal TextEdit tbWaehrung4;
        internal TextEdit tbRechnung2VorlagenPfad;
        internal TextEdit tbRechnung3VorlagenPfad;
        internal TextEdit tbRechnung4VorlagenPfad;
        internal DocumentPanel dpAmazonAPI;
        /// <summary>
        /// WPF ComboBoxes that display each item's Name and use the same Name as SelectedValue, so
        /// SelectedValue is a name string rather than the item object.
        /// </summary>
        internal System.Windows.Controls.ComboBox CbAmazonKopftext;
        internal System.Windows.Controls.ComboBox CbAmazonHaupttext;
        internal System.Windows.Controls.ComboBox CbAmazonExtratext2;
        internal System.Windows.Controls.ComboBox CbAmazonSchlusstext;
        /// <summary>
        /// Preview toolbar at the end of the Amazon panel; its EditVorlage event goes to
        /// VorschauEditVorlage.
        /// </summary>
        internal DokumentVorschauToolBar Vorschau;

        
        private void RegenerateSigText(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Collapses all five document editors; Collapsed rather than Hidden, so they also give up
        /// their layout space in lgTextGroup.
        /// </summary>
        private void LaieferscheintextEditorChangeTextArea(object sender, RoutedEventArgs e)
        {
            allDocumentEditorsVisibility(Visibility.Collapsed);
        }

        /// <summary>
        /// Sets one visibility on all five document editors in a single call; an editor added to
        /// lgTextGroup but not listed here keeps its own visibility when the others change.
        /// </summary>
        private void allDocumentEditorsVisibility(Visibility visibility)
        {
            KopftextRichTextEditorUc.Visibility = visibility;
            HaupttextRichTextEditorUc.Visibility = visibility;
            ExtratextRichTextEditorUc.Visibility = visibility;
            SchlusstextRichTextEditorUc.Visibility = visibility;
            EmailTextBoxEditorUc.Visibility = visibility;
        }

        /// <summary>
        /// Shows a modal InputBox with the prompt and title and returns the typed text when the
        /// dialog result is true.
        /// </summary>
        private string AskForBelegeVerzeichnisPfad(string title, string prompt)
        {
            InputBox inpB = new InputBox(prompt, title);

            // ShowDialog returns bool?, and only true counts, so a false result and a null result
            // both take the else branch.
            if (inpB.ShowDialog() == true)
            {
                return inpB.ResponseText;
            }
            else
            {
                // Cancelling and confirming an empty input both come back as "", so a caller
                // cannot tell them apart by the value.
                return "";
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree for the first descendant of type T; current itself
        /// is never tested, only its children and their descendants.
        /// </summary>
        private T FindVisualChild<T>(DependencyObject current) where T : DependencyObject
        {
            // The child count is read again on each pass; for an element with no visual children,
            // for example before its template is applied, the loop does not run and the result is
            // null.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(current); i++)
            {
                var child = VisualTreeHelper.GetChild(current, i);
                // A direct child of the wanted type is returned before its own subtree is
                // searched.
                if (child is T) return (T) child;
                // The search goes down into this child before moving to the next sibling. In a
                // Grid holding a Border that wraps a TextBox, followed by a TextBox,
                // FindVisualChild<TextBox> returns the wrapped one, because the Border is searched
                // first.
                child = FindVisualChild<T>(child);
                // Only a non-null hit stops the loop; a null from the subtree lets the search
                // continue with the next sibling.
                if (child != null) return (T) child;
            }

            // default(T) is null here because T is constrained to the reference type
            // DependencyObject.
            return default(T);
        }

        /// <summary>
        /// Builds the docking skeleton, adds the home panel, calls each Build method in turn and
        /// binds last; the settings panels appear in the DocumentGroup in exactly this call order.
        /// BindSettings has to stay after the Build calls, since it passes the fields they create
        /// to BindingOperations.SetBinding, which throws on a null target, and it sets
        /// cbImportKontenplanTyp.ItemsSource.
        /// </summary>
        private void InitializeComponent()
        {
            mainManger = new DockLayoutManager();
            panelsLayoutGroup = new LayoutGroup();
            mainManger.LayoutRoot = panelsLayoutGroup;
            panelsDocumentGroup = new DocumentGroup();
            panelsLayoutGroup.Items.Add(panelsDocumentGroup);
            Content = mainManger;

            dpHome = new DocumentPanel { Caption = SelroLor.Resources.Localization.Resources.Hauptmenü };
            panelsDocumentGroup.Items.Add(dpHome);

            BuildBasisEinstellungenPanel();
            BuildDokumentPanel();
            BuildTextePanel();
            BuildNummernPanel();
            BuildUStPanel();
            BuildReportDesignerPanel();
            BuildPfadPanel();
            BuildUpgradePanel();
            BuildFreieFelderPanel();
            BuildListboxesPanel();
            BuildAllPanel();
            BuildMahnungenPanel();
            BuildEinnahmenAusgabenPanel();
            BuildRegistrierkassePanel();
            BuildRechnungskreisPanel();
            BuildAmazonApiPanel();
            BindSettings();
        }

        /// <summary>
        /// The named editors and the settings they show and edit.
        /// </summary>
        private void BindSettings()
        {
            // Each setting is named with nameof on AppSettings, but Bind looks the name up by
            // string in AppSettings, UserSettings and RKHelper, so nameof only guards the
            // spelling; the lookup still decides which class is bound.
            Bind(tbAngebottext, nameof(AppSettings.Angebottext));
            Bind(tbBetreffAngebot, nameof(AppSettings.BetreffAngebot));
            Bind(tbAngebotnummer, nameof(AppSettings.Angebotnummer));
            Bind(tbRechnungtext, nameof(AppSettings.Rechnungtext));
            Bind(tbBetreffRechnung, nameof(AppSettings.BetreffRechnung));
            Bind(tbRechnungnummer, nameof(AppSettings.Rechnungnummer));
            Bind(tbAuftragtext, nameof(AppSettings.Auftragtext));
            Bind(tbBetreffAuftrag, nameof(AppSettings.BetreffAuftrag));
            Bind(tbAuftragnummer, nameof(AppSettings.Auftragnummer));
            Bind(tbLieferscheintext, nameof(AppSettings.Lieferscheintext));
            Bind(tbBetreffLieferschein, nameof(AppSettings.BetreffLieferschein));
            Bind(tbLieferscheinnummer, nameof(AppSettings.Lieferscheinnummer));
            Bind(tbGutschrifttext, nameof(AppSettings.Gutschrifttext));
            Bind(tbBetreffGutschrift, nameof(AppSettings.BetreffGutschrift));
            Bind(tbGutschriftnummer, nameof(AppSettings.Gutschriftnummer));
            Bind(tbKundetext, nameof(AppSettings.Kundetext));
            Bind(tbBetreffKunde, nameof(AppSettings.BetreffKunde));
            Bind(tbKundenummer, nameof(AppSettings.Kundennummer));
            Bind(tbProdukttext, nameof(AppSettings.Produkttext));
            Bind(tbBetreffProdukt, nameof(AppSettings.BetreffProdukt));
            Bind(tbProduktnummer, nameof(AppSettings.Produktnummer));
            // From the Vertrag row on, column 0 binds a …NameVorlage setting and column 2 a
            // …Nummer setting, while the rows above bind …text and …nummer settings; the grid
            // layout is the same for both.
            Bind(tbVertragtext, nameof(AppSettings.VertragsNameVorlage));
            Bind(tbBetreffVertrag, nameof(AppSettings.BetreffVertraege));
            Bind(tbVertragnummer, nameof(AppSettings.VertragsNummer));
            Bind(tbBestellungtext, nameof(AppSettings.BestellungNameVorlage));
            Bind(tbBetreffBestellung, nameof(AppSettings.BetreffBestellung));
            Bind(tbBestellungnummer, nameof(AppSettings.BestellungNummer));
            Bind(tbMahnungtext, nameof(AppSettings.MahnungNameVorlage));
            Bind(tbBetreffMahnung, nameof(AppSettings.BetreffMahnung));
            Bind(tbMahnungnummer, nameof(AppSettings.MahnungNummer));
            Bind(tbBrieftext, nameof(AppSettings.BriefNameVorlage));
            Bind(tbBetreffBrief, nameof(AppSettings.BetreffBrief));
            Bind(tbBriefnummer, nameof(AppSettings.BriefNummer));
            Bind(tbWareneingangtext, nameof(AppSettings.WareneingangNameVorlage));
            Bind(tbBetreffWareneingang, nameof(AppSettings.BetreffWareneingang));
            Bind(tbWareneingangnummer, nameof(AppSettings.WareneingangNummer));
            Bind(tbOffenerAuftragtext, nameof(AppSettings.OffenerAuftragNameVorlage));
            Bind(tbBetreffOffenerAuftrag, nameof(AppSettings.BetreffOffenerAuftrag));
            Bind(tbOffenerAuftragnummer, nameof(AppSettings.OffenerAuftragNummer));
            // The three further invoice rows also bind Waehrung2–4, which fill the fourth column
            // that only kreisGrid has.
            Bind(tbRechnung2text, nameof(AppSettings.Rechnung2text));
            Bind(tbBetreffRechnung2, nameof(AppSettings.BetreffRechnung2));
            Bind(tbRechnungnummer2, nameof(AppSettings.Rechnung2nummer));
            Bind(tbWaehrung2, nameof(AppSettings.Waehrung2));
            Bind(tbRechnung3text, nameof(AppSettings.Rechnung3text));
            Bind(tbBetreffRechnung3, nameof(AppSettings.BetreffRechnung3));
            Bind(tbRechnungnummer3, nameof(AppSettings.Rechnung3nummer));
            Bind(tbWaehrung3, nameof(AppSettings.Waehrung3));
            Bind(tbRechnung4text, nameof(AppSettings.Rechnung4text));
            Bind(tbBetreffRechnung4, nameof(AppSettings.BetreffRechnung4));
            Bind(tbRechnungnummer4, nameof(AppSettings.Rechnung4nummer));
            Bind(tbWaehrung4, nameof(AppSettings.Waehrung4));
            // chkBlog is a CheckEdit, so Bind uses its EditValue rather than IsChecked, although
            // CheckEdit is a toggle control.
            Bind(chkBlog, nameof(AppSettings.OpenBlog));
            // One way: Save writes the culture only once it is a known tag.
            Bind(tbKultur, nameof(UserSettings.CurrentLanguage), BindingMode.OneWay);
            // Worked case: clicking Rechts checks rbCurrRight; WPF grouping unchecks rbCurrLeft,
            // whose two-way binding writes false into CurrSymbolLeft. The setting then announces
            // the change, and rbCurrRight reads false, inverts it and stays checked.
            Bind(rbCurrLeft, nameof(AppSettings.CurrSymbolLeft));
            // One way, so that the right-hand button never writes CurrSymbolLeft itself; writing
            // the inverse back as well would make both buttons write the same setting on every
            // click.
            Bind(rbCurrRight, nameof(AppSettings.CurrSymbolLeft), BindingMode.OneWay, new InverseBooleanConverter());
            Bind(tbWaehrung, nameof(AppSettings.Waehrung));
            Bind(chkVerrechneUst, nameof(AppSettings.VerrechneUst));

            // These template paths are bound two-way; what the Auswählen, Edit and Import buttons
            // next to each editor do with them is up to their handlers.
            Bind(tbAngebotVorlagenPfad, nameof(AppSettings.AngebotVorlagePfad));
            Bind(tbRechnungVorlagenPfad, nameof(AppSettings.RechnungVorlagePfad));
            Bind(tbAuftragVorlagenPfad, nameof(AppSettings.AuftragVorlagePfad));
            Bind(tbLieferscheinVorlagenPfad, nameof(AppSettings.LieferscheinVorlagePfad));
            Bind(tbGutschriftVorlagenPfad, nameof(AppSettings.GutschriftVorlagePfad));
            Bind(tbBestellungVorlagenPfad, nameof(AppSettings.BestellungVorlagePfad));
            Bind(tbBriefVorlagenPfad, nameof(AppSettings.BriefVorlagePfad));
            Bind(tbWareneingangVorlagenPfad, nameof(AppSettings.WareneingangVorlagePfad));
            Bind(tbOffenerAuftragVorlagenPfad, nameof(AppSettings.OffenerAuftragVorlagePfad));
            Bind(tbRechnung2VorlagenPfad, nameof(AppSettings.Rechnung2VorlagePfad));
            Bind(tbRechnung3VorlagenPfad, nameof(AppSettings.Rechnung3VorlagePfad));
            Bind(tbRechnung4VorlagenPfad, nameof(AppSettings.Rechnung4VorlagePfad));
            Bind(tbMahnungVorlagenPfad, nameof(AppSettings.MahnungVorlagePfad));
            // VorlagenVerzeichnisPfad is also bound to an unnamed editor in the Pfad panel; both
            // editors are bound to the same static property, so an edit in one shows up in the
            // other.
            Bind(tbVorlagenVerzeichnisPfad, nameof(AppSettings.VorlagenVerzeichnisPfad));
            Bind(ckUseMandantNameInSaveFileName, nameof(AppSettings.UseMandantNameInSaveFileName));
            Bind(tbAttachmentsVerzeichnis, nameof(AppSettings.AttachmentsFolder));
            Bind(tbSicherungVerzeichnisPfad, nameof(AppSettings.SicherungVerzeichnisPfad));

            // Forty-eight free-field captions in three blocks (Dokument, Produkt, Kunde), each
            // block with eight text, five number and three date fields bound in panel order.
            Bind(tbDokFeld1, nameof(AppSettings.DokumentFeld1));
            Bind(tbDokFeld2, nameof(AppSettings.DokumentFeld2));
            Bind(tbDokFeld3, nameof(AppSettings.DokumentFeld3));
            Bind(tbDokFeld4, nameof(AppSettings.DokumentFeld4));
            Bind(tbDokFeld5, nameof(AppSettings.DokumentFeld5));
            Bind(tbDokFeld6, nameof(AppSettings.DokumentFeld6));
            Bind(tbDokFeld7, nameof(AppSettings.DokumentFeld7));
            Bind(tbDokFeld8, nameof(AppSettings.DokumentFeld8));
            Bind(tbDokZahl1, nameof(AppSettings.DokumentZahl1));
            Bind(tbDokZahl2, nameof(AppSettings.DokumentZahl2));
            Bind(tbDokZahl3, nameof(AppSettings.DokumentZahl3));
            Bind(tbDokZahl4, nameof(AppSettings.DokumentZahl4));
            Bind(tbDokZahl5, nameof(AppSettings.DokumentZahl5));
            Bind(tbDokDatum1, nameof(AppSettings.DokumentDatum1));
            Bind(tbDokDatum2, nameof(AppSettings.DokumentDatum2));
            Bind(tbDokDatum3, nameof(AppSettings.DokumentDatum3));
            Bind(tbProduktFeld1, nameof(AppSettings.ProduktFeld1));
            Bind(tbProduktFeld2, nameof(AppSettings.ProduktFeld2));
            Bind(tbProduktFeld3, nameof(AppSettings.ProduktFeld3));
            Bind(tbProduktFeld4, nameof(AppSettings.ProduktFeld4));
            Bind(tbProduktFeld5, nameof(AppSettings.ProduktFeld5));
            Bind(tbProduktFeld6, nameof(AppSettings.ProduktFeld6));
            Bind(tbProduktFeld7, nameof(AppSettings.ProduktFeld7));
            Bind(tbProduktFeld8, nameof(AppSettings.ProduktFeld8));
            Bind(tbProduktZahl1, nameof(AppSettings.ProduktZahl1));
            Bind(tbProduktZahl2, nameof(AppSettings.ProduktZahl2));
            Bind(tbProduktZahl3, nameof(AppSettings.ProduktZahl3));
            Bind(tbProduktZahl4, nameof(AppSettings.ProduktZahl4));
            Bind(tbProduktZahl5, nameof(AppSettings.ProduktZahl5));
            Bind(tbProduktDatum1, nameof(AppSettings.ProduktDatum1));
            Bind(tbProduktDatum2, nameof(AppSettings.ProduktDatum2));
            Bind(tbProduktDatum3, nameof(AppSettings.ProduktDatum3));
            Bind(tbKundeFeld1, nameof(AppSettings.KundeFeld1));
            Bind(tbKundeFeld2, nameof(AppSettings.KundeFeld2));
            Bind(tbKundeFeld3, nameof(AppSettings.KundeFeld3));
            Bind(tbKundeFeld4, nameof(AppSettings.KundeFeld4));
            Bind(tbKundeFeld5, nameof(AppSettings.KundeFeld5));
            Bind(tbKundeFeld6, nameof(AppSettings.KundeFeld6));
            Bind(tbKundeFeld7, nameof(AppSettings.KundeFeld7));
            Bind(tbKundeFeld8, nameof(AppSettings.KundeFeld8));
            Bind(tbKundeZahl1, nameof(AppSettings.KundeZahl1));
            Bind(tbKundeZahl2, nameof(AppSettings.KundeZahl2));
            Bind(tbKundeZahl3, nameof(AppSettings.KundeZahl3));
            Bind(tbKundeZahl4, nameof(AppSettings.KundeZahl4));
            Bind(tbKundeZahl5, nameof(AppSettings.KundeZahl5));
            Bind(tbKundeDatum1, nameof(AppSettings.KundeDatum1));
            Bind(tbKundeDatum2, nameof(AppSettings.KundeDatum2));
            Bind(tbKundeDatum3, nameof(AppSettings.KundeDatum3));

            // Ten pairs of flag and list text; the Abrufen button placed between each pair in
            // BuildListboxesPanel has no binding of its own.
            Bind(CbAnrede, nameof(AppSettings.AnredeListFillFromDb));
            Bind(tEAndrede, nameof(AppSettings.Anrede));
            Bind(CbTitel, nameof(AppSettings.TitelListFillFromDb));
            Bind(TeTitel, nameof(AppSettings.Titel));
            Bind(CbZahlungsziel, nameof(AppSettings.ZahlungszielListFillFromDb));
            Bind(TeZahlungsziel, nameof(AppSettings.Zahlungsziel));
            Bind(CbPLZ, nameof(AppSettings.PLZListFillFromDb));
            Bind(TePLZ, nameof(AppSettings.PLZ));
            Bind(CbOrt, nameof(AppSettings.OrtListFillFromDb));
            Bind(TeOrt, nameof(AppSettings.Ort));
            Bind(CbLand, nameof(AppSettings.LandListFillFromDb));
            Bind(TeLand, nameof(AppSettings.Land));
            Bind(CbGruppe, nameof(AppSettings.GruppeListFillFromDb));
            Bind(TeGruppe, nameof(AppSettings.Gruppe));
            Bind(CbKategorie, nameof(AppSettings.KategorieListFillFromDb));
            Bind(TeKategorie, nameof(AppSettings.Kategorie));
            Bind(CbEinheit, nameof(AppSettings.EinheitListFillFromDb));
            Bind(TeEinheit, nameof(AppSettings.Einheit));
            Bind(CbLieferbedingungen, nameof(AppSettings.LieferbedingungenListFillFromDb));
            Bind(TeLieferbedingungen, nameof(AppSettings.Lieferbedingungen));

            // Path of the terms file attached to e-mail; SelectAgbClick sits next to this editor.
            Bind(tbAgbsPath, nameof(AppSettings.AgbPath));
            // The seven stock CheckBoxes bind through IsChecked to the Lager… settings, one per
            // document type that can adjust stock.
            Bind(ckAngebot, nameof(AppSettings.LagerAngebot));
            Bind(ckRechnung, nameof(AppSettings.LagerRechnung));
            Bind(ckAuftrag, nameof(AppSettings.LagerAuftrag));
            Bind(ckLieferschein, nameof(AppSettings.LagerLieferschein));
            Bind(ckGutschrift, nameof(AppSettings.LagerGutschrift));
            Bind(ckBestellungen, nameof(AppSettings.LagerBestellung));
            Bind(ckWareneingang, nameof(AppSettings.LagerWareneingang));
            // Only the font size is bound; the font name combo box stays unbound.
            Bind(tbFontSize, nameof(AppSettings.FontSize));
            Bind(tbAnredeFrau, nameof(AppSettings.AnredeFrau));
            Bind(tbAnredeMann, nameof(AppSettings.AnredeMann));
            Bind(tbAnredeDefault, nameof(AppSettings.AnredeDefault));
            Bind(cbMailPersoenlicheAnrede2, nameof(AppSettings.MailPersoenlicheAnrede));

            // Fifteen account editors bound to Kontenplan… settings, plus the receipts folder and
            // the Ausgaben flag below.
            Bind(tbKontenplanErtrag, nameof(AppSettings.KontenplanErtragskonto));
            Bind(tbKontenplanErtragskontoEu0Prozent, nameof(AppSettings.KontenplanErtragskontoEu0Prozent));
            Bind(tbKontenplanErtragskontoAusland0Prozent, nameof(AppSettings.KontenplanErtragskontoAusland0Prozent));
            Bind(tbKontenplanSonstigerErtrag, nameof(AppSettings.KontenplanSonstigeErtragskonto));
            Bind(tbKontenplaZahlungsmittel, nameof(AppSettings.KontenplanZahlungsmittel));
            Bind(tbKontenplanPrivat, nameof(AppSettings.KontenplanPrivat));
            Bind(tbGeleisteteAnzahlungen, nameof(AppSettings.KontenplanAnzahlungenBestellungen));
            Bind(tbKontenplanGutschriften, nameof(AppSettings.KontenplanGutschrift));
            Bind(tbKontenplanVerbindlichkeitenGutschrift, nameof(AppSettings.KontenplanVerbindlichkeitGutschrift));
            Bind(tbKontenplanGebühren, nameof(AppSettings.KontenplanGebühr));
            Bind(tbKontenplanBuchungen, nameof(AppSettings.KontenplanAnfangBuchungen));
            Bind(tbKontenplanOffeneForderung, nameof(AppSettings.KontenplanOffeneForderung));
            Bind(tbKontenplanVorsteuer, nameof(AppSettings.KontenplanVorsteuer));
            Bind(tbKontenplanUmsatzsteuer, nameof(AppSettings.KontenplanUmsatzsteuer));
            Bind(tbKontenplanAusgaben, nameof(AppSettings.KontenplanAusgaben));
            Bind(tbBelegeVerzeichnis, nameof(AppSettings.BelegeVerzeichnis));
            Bind(ckAusgabenAlsoAuftrage, nameof(AppSettings.AusgabenAlsoAuftrage));
            // Holds the same fifteen captions in the same order as the account editors in
            // BuildEinnahmenAusgabenPanel, so index 0 is the revenue account and index 14 the
            // Ausgaben account; the last two are literal strings, as in that panel.
            cbImportKontenplanTyp.ItemsSource = new[]
            {
                SettingsUserControlResource.ErlöseBeiZahlungseingang, SettingsUserControlResource.Erlös0UStEUInnergemeinschaftlich, SettingsUserControlResource.Erlös0UStAusland,
                SettingsUserControlResource.SonstigeErlöse, SettingsUserControlResource.Zahlungsmittel, SettingsUserControlResource.PrivatKonten,
                SettingsUserControlResource.GeleisteteAnzahlungen, SettingsUserControlResource.ProvisionenGutschriften, SettingsUserControlResource.VerbindlichkeitenGutschriften,
                SettingsUserControlResource.Gebühren, SettingsUserControlResource.Anfangsbestand, SettingsUserControlResource.OffenenForderungen,
                SettingsUserControlResource.Vorsteuer, "Umsatzsteuer", "Ausgaben"
            };

            // Serial, AES key and register ID come from RKHelper and are bound one way, so these
            // boxes only display values held there.
            Bind(tbRegSerial, nameof(RKHelper.RegKassenSerial), BindingMode.OneWay);
            Bind(tbRegAES256, nameof(RKHelper.RegKassenAes), BindingMode.OneWay);
            Bind(tbRegKassenidentifikationsnummer, nameof(RKHelper.RegKassenId), BindingMode.OneWay);
            // The register number is a two-way AppSettings binding, unlike the RKHelper values
            // above it.
            Bind(tbRegKassennummer, nameof(AppSettings.RegKassennummer));
            Bind(tbRegistrierkasseVorlagePfad, nameof(AppSettings.RegistrierkasseVorlagePfad));
            // Bind returns the RtfTextControl itself, which lets the ContentChanged subscription
            // be chained onto the binding call.
            Bind(tbRegistrierkasseKopftext, nameof(AppSettings.RegistrierkasseKopftext)).ContentChanged += RtfControlMarkDirty;
            Bind(tbRegistrierkasseFusstext, nameof(AppSettings.RegistrierkasseFusstext)).ContentChanged += RtfControlMarkDirty;
            Bind(tbRegKassaBezahlarten, nameof(AppSettings.RegKassenBezahlarten));
            Bind(tbRegKassenKontonummer, nameof(AppSettings.RegKassenKontonummer));
            Bind(tbRegKassaKontoEntnahmen, nameof(AppSettings.RegKassenKontonummerEntnahme));
            Bind(chkRegKassenUseBarcode, nameof(AppSettings.RegKassenUseBarcode));
            Bind(tbRegistrierkasseVorlagePfadEntnahme, nameof(AppSettings.RegistrierkasseVorlagePfadEntnahme));
        }

        /// <summary>
        /// Company data panel: sixteen settings bound two-way, each in a dirty-tracked TextEdit,
        /// and one button that runs RegenerateKopfFubzAbsClick.
        /// </summary>
        private void BuildBasisEinstellungenPanel()
        {
            dpBasisEinstellungen = new DocumentPanel { Caption = SettingsUserControlResource._1BasisEinstellungen };
            var basis = AddDocumentPanel(dpBasisEinstellungen);
            // Each tuple pairs a setting name with its caption; a null caption makes AddElement
            // skip the label, so six of the sixteen editors (Anschrift, Telefon, Email, BankName,
            // Iban, Bic) appear without one.
            foreach (var (vSetting, vCaption) in new[]
                     {
                         (nameof(AppSettings.MandantName), SettingsUserControlResource.Firma), (nameof(AppSettings.MandantAnschrift), null),
                         (nameof(AppSettings.MandantPostfach), SettingsUserControlResource.PostfachAbteilung), (nameof(AppSettings.MandantPlz), SettingsUserControlResource.PLZ),
                         (nameof(AppSettings.MandantOrt), SettingsUserControlResource.Ort), (nameof(AppSettings.MandantLand), SettingsUserControlResource.Land),
                         (nameof(AppSettings.MandantTelefon), null), (nameof(AppSettings.MandantEmail), null),
                         (nameof(AppSettings.MandantKontakt), SettingsUserControlResource.Kontakt), (nameof(AppSettings.MandantKuerzel), SettingsUserControlResource.Kürzel),
                         (nameof(AppSettings.MandantUid), SettingsUserControlResource.UIDUmsatzsteueridentifikationsnummer), (nameof(AppSettings.MandantSteuernummer), SettingsUserControlResource.StNrSteuernummer),
                         (nameof(AppSettings.MandantKontoInhaber), SettingsUserControlResource.Kontoinhaber), (nameof(AppSettings.MandantBankName), null),
                         (nameof(AppSettings.MandantIban), null), (nameof(AppSettings.MandantBic), null)
                     })
            {
                // AddTextEdit returns the editor, so it goes straight into Bind without being
                // stored in a field.
                Bind(AddTextEdit(basis, vCaption), vSetting);
            }
            // Added after the loop, so the button sits below all sixteen editors in the
            // StackPanel.
            AddButton(basis, RegenerateKopfFubzAbsClick, SettingsUserControlResource.KopfzeileFußzeileUndAbsenderErstellen);
        }

        private void BuildDokumentPanel()
        {
            // Logo and letterhead panel: the image with its choose and remove buttons, then the
            // three RTF fields, each with a caption label.
            dpDokument = new DocumentPanel { Caption = SettingsUserControlResource._2LogoKopfUFusszeile };
            var dokument = AddDocumentPanel(dpDokument);
            bildImage = AddElement(dokument, new System.Windows.Controls.Image(), SettingsUserControlResource.Logo);
            AddButton(dokument, BtnAddBildClick, SettingsUserControlResource.Auswählen);
            AddButton(dokument, BtnDeleteBildClick, SettingsUserControlResource.Entfernen);
            tbKopfzeile = AddElement(dokument, new RtfTextControl(), SettingsUserControlResource.Kopfzeile);
            tbAbsender = AddElement(dokument, new RtfTextControl(), SettingsUserControlResource.Absender);
            tbFusszeile = AddElement(dokument, new RtfTextControl(), SettingsUserControlResource.Fußzeile);
            // One way: the image only displays Logo, and changes to it come through the Bild
            // buttons' handlers.
            Bind(bildImage, nameof(AppSettings.Logo), BindingMode.OneWay);
            // Bound here, not in BindSettings, together with the ContentChanged hook, so each RTF
            // field is bound and tracked as soon as it exists.
            Bind(tbKopfzeile, nameof(AppSettings.Kopfzeile)).ContentChanged += RtfControlMarkDirty;
            Bind(tbAbsender, nameof(AppSettings.Absender)).ContentChanged += RtfControlMarkDirty;
            Bind(tbFusszeile, nameof(AppSettings.Fusszeile)).ContentChanged += RtfControlMarkDirty;
        }

        /// <summary>
        /// The Texte panel uses a DevExpress LayoutGroup instead of AddDocumentPanel's StackPanel,
        /// so each plain control is wrapped in a LayoutControlItem first.
        /// </summary>
        private void BuildTextePanel()
        {
            dpTexte = new DocumentPanel { Caption = SettingsUserControlResource._3Texte };
            var texte = new LayoutGroup { Orientation = System.Windows.Controls.Orientation.Vertical };
            dpTexte.Content = texte;
            panelsDocumentGroup.Items.Add(dpTexte);

            DokumentZeilenSelectControl = new DokumentSelectControl();
            // The selection handler is subscribed before the control enters the layout, so no
            // selection change can arrive unhandled once it is shown.
            DokumentZeilenSelectControl.SelectionChanged += DokumentZeilenSelectControl_OnSelectionChanged;
            texte.Items.Add(CreateLayoutItem(DokumentZeilenSelectControl));

            lgTextGroup = new LayoutGroup { Orientation = System.Windows.Controls.Orientation.Vertical };
            texte.Items.Add(lgTextGroup);
            // Order of these calls is the order of the editors inside lgTextGroup: Kopf, Haupt,
            // Extra, Schluss, then E-Mail.
            KopftextRichTextEditorUc = AddEditor(lgTextGroup, KopftextNewClick, KopftextDeleteClick, KopftextStandardClick);
            HaupttextRichTextEditorUc = AddEditor(lgTextGroup, HaupttextNewClick, HaupttextDeleteClick, HaupttextStandardClick);
            ExtratextRichTextEditorUc = AddEditor(lgTextGroup, ExtratextNewClick, ExtratextDeleteClick, ExtratextStandardClick);
            SchlusstextRichTextEditorUc = AddEditor(lgTextGroup, SchlusstextNewClick, SchlusstextDeleteClick, SchlusstextStandardClick);
            EmailTextBoxEditorUc = AddEditor(lgTextGroup, EMailNewClick, EMailDeleteClick, EMailStandardClick);

            // The import and export buttons share a horizontal StackPanel that becomes the last
            // layout item of the panel.
            var texteButtons = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
            btnImportTexte = AddButton(texteButtons, BtnImportTexte_OnClick, "Texte importieren");
            btnExportTexte = AddButton(texteButtons, BtnExportTexte_OnClick, "Texte exportieren");
            texte.Items.Add(CreateLayoutItem(texteButtons));
        }

        /// <summary>
        /// Names, subjects and numbers panel: a 13-row, 3-column grid of editors, followed by the
        /// blog flag, culture, currency position and currency editors.
        /// </summary>
        private void BuildNummernPanel()
        {
            dpNummern = new DocumentPanel { Caption = SettingsUserControlResource._4NummernNameBetreff };
            var nummern = AddDocumentPanel(dpNummern);
            // CreateGrid gives three equal star-width columns, one each for text, Betreff and
            // number.
            var nummernGrid = CreateGrid(3);
            nummern.Children.Add(nummernGrid);

            // Rows must exist before editors are placed, and their creation order fixes the row
            // indices used by AddGridTextEdit below.
            rowAngebot = AddRow(nummernGrid);
            rowRechnung = AddRow(nummernGrid);
            rowAuftrag = AddRow(nummernGrid);
            rowLieferschein = AddRow(nummernGrid);
            rowGutschrift = AddRow(nummernGrid);
            rowKunde = AddRow(nummernGrid);
            rowProdukt = AddRow(nummernGrid);
            rowVertrag = AddRow(nummernGrid);
            rowBestellung = AddRow(nummernGrid);
            rowMahnung = AddRow(nummernGrid);
            rowBriefe = AddRow(nummernGrid);
            rowWareneingang = AddRow(nummernGrid);
            rowOffenerAuftrag = AddRow(nummernGrid);

            // Row and column indices follow the AddRow order: row 0 Angebot, row 12
            // OffenerAuftrag, and columns 0 to 2 as set up by CreateGrid(3).
            tbAngebottext = AddGridTextEdit(nummernGrid, 0, 0);
            tbBetreffAngebot = AddGridTextEdit(nummernGrid, 0, 1);
            tbAngebotnummer = AddGridTextEdit(nummernGrid, 0, 2);
            tbRechnungtext = AddGridTextEdit(nummernGrid, 1, 0);
            tbBetreffRechnung = AddGridTextEdit(nummernGrid, 1, 1);
            tbRechnungnummer = AddGridTextEdit(nummernGrid, 1, 2);
            tbAuftragtext = AddGridTextEdit(nummernGrid, 2, 0);
            tbBetreffAuftrag = AddGridTextEdit(nummernGrid, 2, 1);
            tbAuftragnummer = AddGridTextEdit(nummernGrid, 2, 2);
            tbLieferscheintext = AddGridTextEdit(nummernGrid, 3, 0);
            tbBetreffLieferschein = AddGridTextEdit(nummernGrid, 3, 1);
            tbLieferscheinnummer = AddGridTextEdit(nummernGrid, 3, 2);
            tbGutschrifttext = AddGridTextEdit(nummernGrid, 4, 0);
            tbBetreffGutschrift = AddGridTextEdit(nummernGrid, 4, 1);
            tbGutschriftnummer = AddGridTextEdit(nummernGrid, 4, 2);
            tbKundetext = AddGridTextEdit(nummernGrid, 5, 0);
            tbBetreffKunde = AddGridTextEdit(nummernGrid, 5, 1);
            tbKundenummer = AddGridTextEdit(nummernGrid, 5, 2);
            tbProdukttext = AddGridTextEdit(nummernGrid, 6, 0);
            tbBetreffProdukt = AddGridTextEdit(nummernGrid, 6, 1);
            tbProduktnummer = AddGridTextEdit(nummernGrid, 6, 2);
            tbVertragtext = AddGridTextEdit(nummernGrid, 7, 0);
            tbBetreffVertrag = AddGridTextEdit(nummernGrid, 7, 1);
            tbVertragnummer = AddGridTextEdit(nummernGrid, 7, 2);
            tbBestellungtext = AddGridTextEdit(nummernGrid, 8, 0);
            tbBetreffBestellung = AddGridTextEdit(nummernGrid, 8, 1);
            tbBestellungnummer = AddGridTextEdit(nummernGrid, 8, 2);
            tbMahnungtext = AddGridTextEdit(nummernGrid, 9, 0);
            tbBetreffMahnung = AddGridTextEdit(nummernGrid, 9, 1);
            tbMahnungnummer = AddGridTextEdit(nummernGrid, 9, 2);
            tbBrieftext = AddGridTextEdit(nummernGrid, 10, 0);
            tbBetreffBrief = AddGridTextEdit(nummernGrid, 10, 1);
            tbBriefnummer = AddGridTextEdit(nummernGrid, 10, 2);
            tbWareneingangtext = AddGridTextEdit(nummernGrid, 11, 0);
            tbBetreffWareneingang = AddGridTextEdit(nummernGrid, 11, 1);
            tbWareneingangnummer = AddGridTextEdit(nummernGrid, 11, 2);
            tbOffenerAuftragtext = AddGridTextEdit(nummernGrid, 12, 0);
            tbBetreffOffenerAuftrag = AddGridTextEdit(nummernGrid, 12, 1);
            tbOffenerAuftragnummer = AddGridTextEdit(nummernGrid, 12, 2);

            chkBlog = AddCheckEdit(nummern, SettingsUserControlResource.BlogÖffnen);
            // tbKultur gets the normal dirty tracking, although its binding is one way.
            tbKultur = AddTextEdit(nummern, SettingsUserControlResource.Kultur);
            // Both currency buttons are children of the same panel and have no GroupName, which
            // makes them one radio group; RadioButtonMarkDirty handles both clicks.
            rbCurrLeft = AddRadioButton(nummern, RadioButtonMarkDirty, SettingsUserControlResource.Links);
            rbCurrRight = AddRadioButton(nummern, RadioButtonMarkDirty, SettingsUserControlResource.Rechts);
            tbWaehrung = AddTextEdit(nummern, SettingsUserControlResource.Währung);
        }

        /// <summary>
        /// Sales tax panel: gross and net radio buttons that share PreiseSindBrutto, the
        /// VerrechneUst flag and twenty rate and exemption text editors.
        /// </summary>
        private void BuildUStPanel()
        {
            dpUSt = new DocumentPanel { Caption = SettingsUserControlResource._5UmsatzsteuerUStMwSt };
            var ust = AddDocumentPanel(dpUSt);
            // Gross is the writing side of PreiseSindBrutto, bound two-way; the net button below
            // reads the same setting inverted.
            Bind(AddRadioButton(ust, RadioButtonMarkDirty, ProduktResource.PriceBrutto), nameof(AppSettings.PreiseSindBrutto));
            // Same pattern as the currency buttons: picking net unchecks gross through the radio
            // group, gross writes false, and net shows true through the inverse converter.
            Bind(AddRadioButton(ust, RadioButtonMarkDirty, ProduktResource.PriceNetto), nameof(AppSettings.PreiseSindBrutto), BindingMode.OneWay, new InverseBooleanConverter());
            chkVerrechneUst = AddCheckEdit(ust, SettingsUserControlResource.VerrechneUSt);
            // Twenty tuples: thirteen rates Ust1–13, StandardUst and six exemption texts, each
            // bound two-way into a labelled editor.
            foreach (var (vSetting, vCaption) in new[]
                     {
                         (nameof(AppSettings.Ust1), SettingsUserControlResource.USt1), (nameof(AppSettings.Ust2), SettingsUserControlResource.USt2),
                         (nameof(AppSettings.Ust3), SettingsUserControlResource.USt3), (nameof(AppSettings.Ust4), SettingsUserControlResource.USt4),
                         (nameof(AppSettings.Ust5), SettingsUserControlResource.USt5), (nameof(AppSettings.Ust6), SettingsUserControlResource.USt6),
                         (nameof(AppSettings.Ust7), SettingsUserControlResource.USt7), (nameof(AppSettings.Ust8), SettingsUserControlResource.USt8),
                         (nameof(AppSettings.Ust9), SettingsUserControlResource.USt9), (nameof(AppSettings.Ust10), SettingsUserControlResource.USt10),
                         (nameof(AppSettings.Ust11), SettingsUserControlResource.USt11), (nameof(AppSettings.Ust12), SettingsUserControlResource.USt12),
                         (nameof(AppSettings.Ust13), SettingsUserControlResource.USt13), (nameof(AppSettings.StandardUst), SettingsUserControlResource.StandardUSt),
                         (nameof(AppSettings.UStBefreiungText), SettingsUserControlResource.UStBefreiungsText), (nameof(AppSettings.UStBefreiungText1), SettingsUserControlResource.UStBefreiungsText1),
                         (nameof(AppSettings.UStBefreiungText2), SettingsUserControlResource.UStBefreiungsText2), (nameof(AppSettings.UStBefreiungText3), SettingsUserControlResource.UStBefreiungsText3),
                         (nameof(AppSettings.UStBefreiungText4), SettingsUserControlResource.UStBefreiungsText4), (nameof(AppSettings.UStBefreiungText5), SettingsUserControlResource.UStBefreiungsText5)
                     })
            {
                Bind(AddTextEdit(ust, vCaption), vSetting);
            }
        }

        /// <summary>
        /// Template panel: for each of nine document types an unlabelled path editor followed by
        /// choose, edit and import buttons, then the template folder with its buttons, the restore
        /// and save buttons and a name-in-file-name flag.
        /// </summary>
        private void BuildReportDesignerPanel()
        {
            dpReportDesigner = new DocumentPanel { Caption = SettingsUserControlResource._6Vorlagen };
            var vorlagen = AddDocumentPanel(dpReportDesigner);

            // Path editors here carry no caption, so only their position before the three buttons
            // ties each one to its document type.
            tbAngebotVorlagenPfad = AddTextEdit(vorlagen);
            AddButton(vorlagen, AngebotVorlageClick, SettingsUserControlResource.Auswählen);
            AddButton(vorlagen, AngebotEditClick, SettingsUserControlResource.DieGewählteVorlageBearbeiten);
            AddButton(vorlagen, AngebotImportClick, SettingsUserControlResource.DieVorlageImportieren);

            tbRechnungVorlagenPfad = AddTextEdit(vorlagen);
            AddButton(vorlagen, RechnungVorlageClick, SettingsUserControlResource.Auswählen);
            AddButton(vorlagen, RechnungEditClick, SettingsUserControlResource.DieGewählteVorlageBearbeiten);
            AddButton(vorlagen, RechnungImportClick, SettingsUserControlResource.DieVorlageImportieren);

            tbAuftragVorlagenPfad = AddTextEdit(vorlagen);
            AddButton(vorlagen, AuftragVorlageClick, SettingsUserControlResource.Auswählen);
            AddButton(vorlagen, AuftragEditClick, SettingsUserControlResource.DieGewählteVorlageBearbeiten);
            AddButton(vorlagen, AuftragImportClick, SettingsUserControlResource.DieVorlageImportieren);

            tbLieferscheinVorlagenPfad = AddTextEdit(vorlagen);
            AddButton(vorlagen, LieferscheinVorlageClick, SettingsUserControlResource.Auswählen);
            AddButton(vorlagen, LieferscheinEditClick, SettingsUserControlResource.DieGewählteVorlageBearbeiten);
            AddButton(vorlagen, LieferscheinImportClick, SettingsUserControlResource.DieVorlageImportieren);

            tbGutschriftVorlagenPfad = AddTextEdit(vorlagen);
            AddButton(vorlagen, GutschriftVorlageClick, SettingsUserControlResource.Auswählen);
            AddButton(vorlagen, GutschriftEditClick, SettingsUserControlResource.DieGewählteVorlageBearbeiten);
            AddButton(vorlagen, GutschriftImportClick, SettingsUserControlResource.DieVorlageImportieren);

            tbBestellungVorlagenPfad = AddTextEdit(vorlagen);
            AddButton(vorlagen, BestellungVorlageClick, SettingsUserControlResource.Auswählen);
            AddButton(vorlagen, BestellungEditClick, SettingsUserControlResource.DieGewählteVorlageBearbeiten);
            AddButton(vorlagen, BestellungImportClick, SettingsUserControlResource.DieVorlageImportieren);

            tbBriefVorlagenPfad = AddTextEdit(vorlagen);
            AddButton(vorlagen, BriefVorlageClick, SettingsUserControlResource.Auswählen);
            AddButton(vorlagen, BriefEditClick, SettingsUserControlResource.DieGewählteVorlageBearbeiten);
            AddButton(vorlagen, BriefImportClick, SettingsUserControlResource.DieVorlageImportieren);

            tbWareneingangVorlagenPfad = AddTextEdit(vorlagen);
            AddButton(vorlagen, WareneingangVorlageClick, SettingsUserControlResource.Auswählen);
            AddButton(vorlagen, WareneingangEditClick, SettingsUserControlResource.DieGewählteVorlageBearbeiten);
            AddButton(vorlagen, WareneingangImportClick, SettingsUserControlResource.DieVorlageImportieren);

            tbOffenerAuftragVorlagenPfad = AddTextEdit(vorlagen);
            AddButton(vorlagen, OffenerAuftragVorlageClick, SettingsUserControlResource.Auswählen);
            AddButton(vorlagen, OffenerAuftragEditClick, SettingsUserControlResource.DieGewählteVorlageBearbeiten);
            AddButton(vorlagen, OffenerAuftragImportClick, SettingsUserControlResource.DieVorlageImportieren);

            // The folder editor uses the same clear and select handlers as its twin in the Pfad
            // panel.
            tbVorlagenVerzeichnisPfad = AddTextEdit(vorlagen, SettingsUserControlResource.VorlagenPfadZumVerzeichnis);
            AddButton(vorlagen, BtnClearVorlagenVerzeichnisPfadClick, SettingsUserControlResource.Entfernen);
            AddButton(vorlagen, BtnSelectVorlagenVerzeichnisPfadClick, SettingsUserControlResource.Auswählen);
            btnRestorVorlagen = AddButton(vorlagen, BtnRestoreVorlagenClick, "Vorlagen wiederherstellen");
            btnSaveVorlagen = AddButton(vorlagen, BtnSaveVorlageClick, "Vorlagen sichern");
            ckUseMandantNameInSaveFileName = AddCheckEdit(vorlagen, SettingsUserControlResource.MandantennamenInSicherungAufnehmen);
        }

        /// <summary>
        /// Database and paths panel, built in a LayoutGroup: a StackPanel with local paths, then
        /// the lgNetzwerk group for LocalDB and SQL Server settings and copy actions.
        /// </summary>
        private void BuildPfadPanel()
        {
            dpPfad = new DocumentPanel { Caption = SettingsUserControlResource._7PfadUndDatenbank };
            var pfadGroup = new LayoutGroup { Orientation = System.Windows.Controls.Orientation.Vertical };
            dpPfad.Content = pfadGroup;
            panelsDocumentGroup.Items.Add(dpPfad);

            var pfad = new StackPanel();
            pfadGroup.Items.Add(CreateLayoutItem(pfad));
            // SqlCePath is bound directly and not kept in a field; the three buttons after it act
            // on this path through their handlers.
            Bind(AddTextEdit(pfad, SettingsUserControlResource.PfadZurDatenbankNurSelroLor), nameof(AppSettings.SqlCePath));
            Btn = AddButton(pfad, BtnRestoreDefaultDatenbankPfad, "Standard-Datenbankpfad wiederherstellen");
            AddButton(pfad, BtnSelectSqlCeConnectionClick, SettingsUserControlResource.Auswählen);
            AddButton(pfad, BtnUseCeConnString, SettingsUserControlResource.Verwenden);
            // Passing false skips dirty tracking for this editor.
            tbDatenbankVersion = AddTextEdit(pfad, SettingsUserControlResource.VersionDerDatenbank, false);
            tbAttachmentsVerzeichnis = AddTextEdit(pfad, SettingsUserControlResource.AttachmentsPfadZumVerzeichnis);
            AttachmentsClearBtn = AddButton(pfad, BtnClearAttachmentsVerzeichnisPfadClick, SettingsUserControlResource.Entfernen);
            AddButton(pfad, BtnSelectAttachmentsVerzeichnisPfadClick, SettingsUserControlResource.Auswählen);
            // Second editor for VorlagenVerzeichnisPfad, next to the one in the template panel;
            // both bind the same static property.
            Bind(AddTextEdit(pfad, SettingsUserControlResource.VorlagenPfadZumVerzeichnis), nameof(AppSettings.VorlagenVerzeichnisPfad));
            AddButton(pfad, BtnClearVorlagenVerzeichnisPfadClick, SettingsUserControlResource.Entfernen);
            AddButton(pfad, BtnSelectVorlagenVerzeichnisPfadClick, SettingsUserControlResource.Auswählen);
            tbSicherungVerzeichnisPfad = AddTextEdit(pfad, SettingsUserControlResource.SicherungenPfadZumVerzeichnis);
            AddButton(pfad, BtnClearSicherungVerzeichnisPfadClick, SettingsUserControlResource.Entfernen);
            AddButton(pfad, BtnSelectSicherungVerzeichnisPfadClick, SettingsUserControlResource.Auswählen);

            lgNetzwerk = new LayoutGroup { Orientation = System.Windows.Controls.Orientation.Vertical };
            pfadGroup.Items.Add(lgNetzwerk);
            var netzwerk = new StackPanel();
            lgNetzwerk.Items.Add(CreateLayoutItem(netzwerk));
            AddButton(netzwerk, BtnSelectNetzwerkClick, SettingsUserControlResource.NetzwerkEinrichten);
            // LocalDB path is bound to AppSettings, while the four SQL Server fields below bind
            // UserSettings properties, found by Bind's second lookup.
            Bind(AddTextEdit(netzwerk, SettingsUserControlResource.LocalDBConnection), nameof(AppSettings.SqlLocalDbPath));
            AddButton(netzwerk, BtnCopySqlCeToLocalSql, "SQL CE nach LocalDB kopieren");
            AddButton(netzwerk, BtnCopyLocalSqlToSqlCe, "LocalDB nach SQL CE kopieren");
            AddButton(netzwerk, BtnUseLocalDbConnString, SettingsUserControlResource.LocalDBVerwenden);
            // Address, database name, user ID and password come from UserSettings; the import and
            // export buttons below work on these four values through their handlers.
            Bind(AddTextEdit(netzwerk, SettingsUserControlResource.ServerAddress), nameof(UserSettings.DatenbankSqlServerAddress));
            Bind(AddTextEdit(netzwerk, SettingsUserControlResource.DatabaseName), nameof(UserSettings.DatenbankSqlServerDbName));
            Bind(AddTextEdit(netzwerk, SettingsUserControlResource.UserID), nameof(UserSettings.DatenbankSqlServerUserId));
            Bind(AddTextEdit(netzwerk, SettingsUserControlResource.Password), nameof(UserSettings.DatenbankSqlServerPwd));
            AddButton(netzwerk, ImportSqlServerCredentials, "SQL Server-Zugangsdaten importieren");
            AddButton(netzwerk, ExportSqlServerCredentials, "SQL Server-Zugangsdaten exportieren");
            AddButton(netzwerk, BtnCopySqlCeToSqlServer, "SQL CE nach SQL Server kopieren");
            AddButton(netzwerk, BtnCopyEf1ToSqlServer, "EF1-Datenbank nach SQL Server kopieren");
            AddButton(netzwerk, BtnCopySqlServerToSqlCe, "SQL Server nach SQL CE kopieren");
            AddButton(netzwerk, BtnUseSqlServer, SettingsUserControlResource.SQLServerVerwenden);
            AddButton(netzwerk, BtnCreateSqlServerDb, SettingsUserControlResource.DatenbankErzeugen);
            AddButton(netzwerk, BtnMergeSqlServer, "Datenbanken zusammenführen");
        }

        /// <summary>
        /// Licence panel: the licence control, three captionless header checks, each followed by
        /// its bound Show… checks, and the database-delete and GoB lock controls.
        /// </summary>
        private void BuildUpgradePanel()
        {
            dpUpgrade = new DocumentPanel { Caption = SettingsUserControlResource._8LizenzUUpgrade };
            var upgrade = AddDocumentPanel(dpUpgrade);
            enterLicenceControl = AddElement(upgrade, new EnterLicenceControl());
            // LicenceValidated is routed to EnterLicenceControl_OnLicenceValidated.
            enterLicenceControl.LicenceValidated += EnterLicenceControl_OnLicenceValidated;

            chkCyriVelStandard = AddCheckEdit(upgrade, null, false);
            // Five UserSettings Show… flags follow the first header check, four follow the second
            // and six the third, each as a dirty-tracked CheckEdit bound two-way.
            foreach (var vSetting in new[] { nameof(UserSettings.ShowAngebote), nameof(UserSettings.ShowProdukt), nameof(UserSettings.ShowRechnungen), nameof(UserSettings.ShowKunde), nameof(UserSettings.ShowUmsatz) })
            {
                Bind(AddCheckEdit(upgrade), vSetting);
            }

            chkCyriVelPremium = AddCheckEdit(upgrade, null, false);
            foreach (var vSetting in new[] { nameof(UserSettings.ShowAuftrag), nameof(UserSettings.ShowLieferschein), nameof(UserSettings.ShowGutschrift), nameof(UserSettings.ShowBriefe) })
            {
                Bind(AddCheckEdit(upgrade), vSetting);
            }

            chkCyriVelUltimate = AddCheckEdit(upgrade, null, false);
            foreach (var vSetting in new[]
                     {
                         nameof(UserSettings.ShowVertrage), nameof(UserSettings.ShowMahnung), nameof(UserSettings.ShowAusgaben),
                         nameof(UserSettings.ShowBestellungen), nameof(UserSettings.ShowWareneingang), nameof(UserSettings.ShowOffenerAuftrag)
                     })
            {
                Bind(AddCheckEdit(upgrade), vSetting);
            }

            AddButton(upgrade, BtnDeleteDatabaseDataClick, SettingsUserControlResource.DeleteDatabaseData);
            AddCheckEdit(upgrade);
            // Created with markDirty false, so toggling it raises only the Checked handler hooked
            // next and not TextEditMarkDirty.
            chkGobSperre = AddCheckEdit(upgrade, SettingsUserControlResource.GoBSperre, false);
            chkGobSperre.Checked += ShowGobLockChecked;
            AddCheckEdit(upgrade);
        }

        /// <summary>
        /// Free fields panel: three labelled blocks of sixteen editors each, bound later in
        /// BindSettings.
        /// </summary>
        private void BuildFreieFelderPanel()
        {
            dpFreieFelder = new DocumentPanel { Caption = SettingsUserControlResource._9FreieFelder };
            var felder = AddDocumentPanel(dpFreieFelder);

            // The Label has no Target, so it works only as a block heading, unlike the captions
            // AddElement puts above a single editor.
            AddElement(felder, new Label { Content = SettingsUserControlResource.DokumentFelder });
            tbDokFeld1 = AddTextEdit(felder, SettingsUserControlResource.Feld1);
            tbDokFeld2 = AddTextEdit(felder, SettingsUserControlResource.Feld2);
            tbDokFeld3 = AddTextEdit(felder, SettingsUserControlResource.Feld3);
            tbDokFeld4 = AddTextEdit(felder, SettingsUserControlResource.Feld4);
            tbDokFeld5 = AddTextEdit(felder, SettingsUserControlResource.Feld5);
            tbDokFeld6 = AddTextEdit(felder, SettingsUserControlResource.Feld6);
            tbDokFeld7 = AddTextEdit(felder, SettingsUserControlResource.Feld7);
            tbDokFeld8 = AddTextEdit(felder, SettingsUserControlResource.Feld8);
            tbDokZahl1 = AddTextEdit(felder, SettingsUserControlResource.Zahl1);
            tbDokZahl2 = AddTextEdit(felder, SettingsUserControlResource.Zahl2);
            tbDokZahl3 = AddTextEdit(felder, SettingsUserControlResource.Zahl3);
            tbDokZahl4 = AddTextEdit(felder, SettingsUserControlResource.Zahl4);
            tbDokZahl5 = AddTextEdit(felder, SettingsUserControlResource.Zahl5);
            tbDokDatum1 = AddTextEdit(felder, SettingsUserControlResource.Datum1);
            tbDokDatum2 = AddTextEdit(felder, SettingsUserControlResource.Datum2);
            tbDokDatum3 = AddTextEdit(felder, SettingsUserControlResource.Datum3);

            AddElement(felder, new Label { Content = SettingsUserControlResource.ProduktFelder });
            tbProduktFeld1 = AddTextEdit(felder, SettingsUserControlResource.Feld1);
            tbProduktFeld2 = AddTextEdit(felder, SettingsUserControlResource.Feld2);
            tbProduktFeld3 = AddTextEdit(felder, SettingsUserControlResource.Feld3);
            tbProduktFeld4 = AddTextEdit(felder, SettingsUserControlResource.Feld4);
            tbProduktFeld5 = AddTextEdit(felder, SettingsUserControlResource.Feld5);
            tbProduktFeld6 = AddTextEdit(felder, SettingsUserControlResource.Feld6);
            tbProduktFeld7 = AddTextEdit(felder, SettingsUserControlResource.Feld7);
            tbProduktFeld8 = AddTextEdit(felder, SettingsUserControlResource.Feld8);
            tbProduktZahl1 = AddTextEdit(felder, SettingsUserControlResource.Zahl1);
            tbProduktZahl2 = AddTextEdit(felder, SettingsUserControlResource.Zahl2);
            tbProduktZahl3 = AddTextEdit(felder, SettingsUserControlResource.Zahl3);
            tbProduktZahl4 = AddTextEdit(felder, SettingsUserControlResource.Zahl4);
            tbProduktZahl5 = AddTextEdit(felder, SettingsUserControlResource.Zahl5);
            tbProduktDatum1 = AddTextEdit(felder, SettingsUserControlResource.Datum1);
            tbProduktDatum2 = AddTextEdit(felder, SettingsUserControlResource.Datum2);
            tbProduktDatum3 = AddTextEdit(felder, SettingsUserControlResource.Datum3);

            AddElement(felder, new Label { Content = SettingsUserControlResource.KundeFelder });
            tbKundeFeld1 = AddTextEdit(felder, SettingsUserControlResource.Feld1);
            tbKundeFeld2 = AddTextEdit(felder, SettingsUserControlResource.Feld2);
            tbKundeFeld3 = AddTextEdit(felder, SettingsUserControlResource.Feld3);
            tbKundeFeld4 = AddTextEdit(felder, SettingsUserControlResource.Feld4);
            tbKundeFeld5 = AddTextEdit(felder, SettingsUserControlResource.Feld5);
            tbKundeFeld6 = AddTextEdit(felder, SettingsUserControlResource.Feld6);
            tbKundeFeld7 = AddTextEdit(felder, SettingsUserControlResource.Feld7);
            tbKundeFeld8 = AddTextEdit(felder, SettingsUserControlResource.Feld8);
            tbKundeZahl1 = AddTextEdit(felder, SettingsUserControlResource.Zahl1);
            tbKundeZahl2 = AddTextEdit(felder, SettingsUserControlResource.Zahl2);
            tbKundeZahl3 = AddTextEdit(felder, SettingsUserControlResource.Zahl3);
            tbKundeZahl4 = AddTextEdit(felder, SettingsUserControlResource.Zahl4);
            tbKundeZahl5 = AddTextEdit(felder, SettingsUserControlResource.Zahl5);
            tbKundeDatum1 = AddTextEdit(felder, SettingsUserControlResource.Datum1);
            tbKundeDatum2 = AddTextEdit(felder, SettingsUserControlResource.Datum2);
            tbKundeDatum3 = AddTextEdit(felder, SettingsUserControlResource.Datum3);
        }

        /// <summary>
        /// Lists panel: ten groups of check edit, Abrufen button and text editor; the first two
        /// check edits have no caption.
        /// </summary>
        private void BuildListboxesPanel()
        {
            dpListboxes = new DocumentPanel { Caption = SettingsUserControlResource._10Konfiguration };
            var listen = AddDocumentPanel(dpListboxes);

            CbAnrede = AddCheckEdit(listen);
            // All ten Abrufen buttons share BtnFillTbClick; the wiring gives it nothing to tell
            // the lists apart except the button passed as sender.
            AddButton(listen, BtnFillTbClick, SettingsUserControlResource.Abrufen);
            tEAndrede = AddTextEdit(listen);

            CbTitel = AddCheckEdit(listen);
            AddButton(listen, BtnFillTbClick, SettingsUserControlResource.Abrufen);
            TeTitel = AddTextEdit(listen);

            CbZahlungsziel = AddCheckEdit(listen, SettingsUserControlResource.Zahlungsziel);
            AddButton(listen, BtnFillTbClick, SettingsUserControlResource.Abrufen);
            TeZahlungsziel = AddTextEdit(listen);

            CbPLZ = AddCheckEdit(listen, SettingsUserControlResource.PLZ);
            AddButton(listen, BtnFillTbClick, SettingsUserControlResource.Abrufen);
            TePLZ = AddTextEdit(listen);

            CbOrt = AddCheckEdit(listen, SettingsUserControlResource.Ort);
            AddButton(listen, BtnFillTbClick, SettingsUserControlResource.Abrufen);
            TeOrt = AddTextEdit(listen);

            CbLand = AddCheckEdit(listen, SettingsUserControlResource.Land);
            AddButton(listen, BtnFillTbClick, SettingsUserControlResource.Abrufen);
            TeLand = AddTextEdit(listen);

            CbGruppe = AddCheckEdit(listen, SettingsUserControlResource.Gruppe);
            AddButton(listen, BtnFillTbClick, SettingsUserControlResource.Abrufen);
            TeGruppe = AddTextEdit(listen);

            CbKategorie = AddCheckEdit(listen, SettingsUserControlResource.Kategorie);
            AddButton(listen, BtnFillTbClick, SettingsUserControlResource.Abrufen);
            TeKategorie = AddTextEdit(listen);

            CbEinheit = AddCheckEdit(listen, SettingsUserControlResource.Einheit);
            AddButton(listen, BtnFillTbClick, SettingsUserControlResource.Abrufen);
            TeEinheit = AddTextEdit(listen);

            CbLieferbedingungen = AddCheckEdit(listen, SettingsUserControlResource.Lieferbedingungen);
            AddButton(listen, BtnFillTbClick, SettingsUserControlResource.Abrufen);
            TeLieferbedingungen = AddTextEdit(listen);
        }

        /// <summary>
        /// Options panel: decimal places, sorting, terms path, stock defaults and flags, layout
        /// flags, font and salutation texts.
        /// </summary>
        private void BuildAllPanel()
        {
            dpAll = new DocumentPanel { Caption = SettingsUserControlResource._11Optionen };
            var allgemein = AddDocumentPanel(dpAll);

            // Bind returns the TextEdit, so the masks can be set on the same instances after
            // binding.
            var vPreisStellen = Bind(AddTextEdit(allgemein, SettingsUserControlResource.PreisNachkommastellen), nameof(AppSettings.NachkommastellenPreis));
            var vMengeStellen = Bind(AddTextEdit(allgemein, SettingsUserControlResource.MengeNachkommastellen), nameof(AppSettings.NachkommastellenMenge));
            // Numeric whole numbers, as the dunning days, so that the settings get an int.
            vPreisStellen.MaskType = vMengeStellen.MaskType = MaskType.Numeric;
            // "d" with a numeric mask allows whole numbers only, so 2 is accepted and 2.5 is not.
            vPreisStellen.Mask = vMengeStellen.Mask = "d";
            for (int i = 2; i < 4; i++)
            {
                AddTextEdit(allgemein);
            }
            Bind(AddCheckEdit(allgemein, SettingsUserControlResource.SpezialSortierung), nameof(AppSettings.UseSpecialSort));
            for (int i = 1; i < 7; i++)
            {
                AddCheckEdit(allgemein);
            }
            AddTextEdit(allgemein);
            AddComboBoxEdit(allgemein);
            AddTextEdit(allgemein);
            tbAgbsPath = AddTextEdit(allgemein, SettingsUserControlResource.AGBsInEmailPfad);
            AddButton(allgemein, SelectAgbClick, SettingsUserControlResource.Auswählen);
            // UsesLager is bound on a CheckEdit through EditValue; the seven stock CheckBoxes
            // below are separate plain WPF CheckBoxes.
            Bind(AddCheckEdit(allgemein, SettingsUserControlResource.LagerVerwenden), nameof(AppSettings.UsesLager));
            var vBestand = Bind(AddTextEdit(allgemein, SettingsUserControlResource.Lager), nameof(AppSettings.BestandDefault));
            var vMinimalbestand = Bind(AddTextEdit(allgemein, SettingsUserControlResource.Minimalbestand), nameof(AppSettings.MinimalbestandDefault));
            var vMaximalbestand = Bind(AddTextEdit(allgemein, SettingsUserControlResource.Maximalbestand), nameof(AppSettings.MaximalbestandDefault));
            // Numeric, in the quantity format that stock is shown in (LagerConverter: MengeMask).
            vBestand.MaskType = vMinimalbestand.MaskType = vMaximalbestand.MaskType = MaskType.Numeric;
            vBestand.Mask = vMinimalbestand.Mask = vMaximalbestand.Mask = AppSettings.MengeMask;

            // Each per-document stock flag is an AddCheckBox control, so its changes are reported
            // through Click to RadioButtonMarkDirty.
            ckAngebot = AddCheckBox(allgemein, SettingsUserControlResource.LagerverwaltungFürAngebotIstDiesOptionAktiviertDannWirdBeiAngebotenDerLagerbestandAngepasst);
            ckRechnung = AddCheckBox(allgemein, SettingsUserControlResource.LagerverwaltungFürRechnungenIstDiesOptionAktiviertDannWirdBeiRechnungenDerLagerbestandAngepasst);
            ckAuftrag = AddCheckBox(allgemein, SettingsUserControlResource.LagerverwaltungFürAuftragsbestätigungenIstDiesOptionAktiviertDannWirdBeiAufträgenDerLagerbestandAngepasst);
            ckLieferschein = AddCheckBox(allgemein, SettingsUserControlResource.LagerverwaltungFürLieferscheineIstDiesOptionAktiviertDannWirdBeiLieferscheinenDerLagerbestandAngepasst);
            ckGutschrift = AddCheckBox(allgemein, SettingsUserControlResource.LagerverwaltungFürGutschriftenIstDiesOptionAktiviertDannWirdBeiGutschriftenDerLagerbestandAngepasst);
            ckBestellungen = AddCheckBox(allgemein, SettingsUserControlResource.LagerverwaltungFürBestellungenIstDiesOptionAktiviertDannWirdBeiBestellungenDerLagerbestandAngepasst);
            ckWareneingang = AddCheckBox(allgemein, SettingsUserControlResource.LagerverwaltungFürWareneingangIstDiesOptionAktiviertDannWirdBeiWareneingangDerLagerbestandAngepasst);

            // Both layout flags are UserSettings properties, found by Bind's second lookup.
            Bind(AddCheckEdit(allgemein, SettingsUserControlResource.BeimStartenWiederherstellen), nameof(UserSettings.RestoreLayout));
            Bind(AddCheckEdit(allgemein, SettingsUserControlResource.BeimVerlassenSpeichern), nameof(UserSettings.SaveLayout));
            cbFontName = AddComboBoxEdit(allgemein, SettingsUserControlResource.Schrift);
            tbFontSize = AddTextEdit(allgemein, SettingsUserControlResource.Größe);
            tbAnredeFrau = AddTextEdit(allgemein, SettingsUserControlResource.AnredeFrau);
            tbAnredeMann = AddTextEdit(allgemein, SettingsUserControlResource.AnredeMann);
            tbAnredeDefault = AddTextEdit(allgemein, SettingsUserControlResource.SonstigeAnrede);
            cbMailPersoenlicheAnrede2 = AddCheckEdit(allgemein, SettingsUserControlResource.PersönlicheAnredeImEMailVerwenden);
        }

        /// <summary>
        /// Dunning panel: a radio group for the three levels, the template path with its buttons,
        /// four level fields with numeric masks and five text editors added directly to the panel.
        /// </summary>
        private void BuildMahnungenPanel()
        {
            dpMahnungen = new DocumentPanel { Caption = SettingsUserControlResource._12Mahnungen };
            var mahnungen = AddDocumentPanel(dpMahnungen);

            // Each level button has its own click handler; the three share this panel as parent,
            // so WPF keeps only one checked.
            rbZahlungserinnerung = AddRadioButton(mahnungen, RbZahlungserinnerung_OnClick, MahnungWindowRes.Zahlungserinnerung);
            rbErsteMahnung = AddRadioButton(mahnungen, RbErsteMahnung_OnClick, MahnungWindowRes.ErsteMahnung);
            rbLetzteMahnung = AddRadioButton(mahnungen, RbLetzteMahnung_OnClick, MahnungWindowRes.LetzteMahnung);

            tbMahnungVorlagenPfad = AddTextEdit(mahnungen, SettingsUserControlResource.VorlageFürDieMahnungen);
            AddButton(mahnungen, MahnungVorlageClick, SettingsUserControlResource.Auswählen);
            AddButton(mahnungen, MahnungEditClick, SettingsUserControlResource.DieGewählteVorlageBearbeiten);
            AddButton(mahnungen, MahnungImportClick, SettingsUserControlResource.DieVorlageImportieren);

            tbMahnungBezeichnung = AddTextEdit(mahnungen, SettingsUserControlResource.Bezeichnung);
            tbMahnungFrist = AddTextEdit(mahnungen, SettingsUserControlResource.FristTage);
            tbMahnungZinsen = AddTextEdit(mahnungen, SettingsUserControlResource.Verzugszinsen);
            tbMahnungGebühr = AddTextEdit(mahnungen, SettingsUserControlResource.Mahngebühr);
            // Numeric, so that Save reads the days as int and interest and fee as decimal.
            tbMahnungFrist.MaskType = tbMahnungZinsen.MaskType = tbMahnungGebühr.MaskType = MaskType.Numeric;
            // "d" keeps the days whole and "n2" shows interest and fee with two decimals, so an
            // entered 5 displays as 5.00, with the separator of the current culture.
            tbMahnungFrist.Mask = "d";
            tbMahnungZinsen.Mask = tbMahnungGebühr.Mask = "n2";

            // These editors go straight into the StackPanel through AddElement without a caption,
            // and WireEditor hooks their New, Delete and Standard events to the Mahnung handlers.
            MahnungKopftextRichTextEditorUc = AddElement(mahnungen, WireEditor(new RichTextOrTextBoxEditorUc(), MahnungKopftextNewClick, MahnungKopftextDeleteClick, MahnungKopftextStandardClick));
            MahnungHaupttextRichTextEditorUc = AddElement(mahnungen, WireEditor(new RichTextOrTextBoxEditorUc(), MahnungHaupttextNewClick, MahnungHaupttextDeleteClick, MahnungHaupttextStandardClick));
            MahnungExtratextRichTextEditorUc = AddElement(mahnungen, WireEditor(new RichTextOrTextBoxEditorUc(), MahnungExtratextNewClick, MahnungExtratextDeleteClick, MahnungExtratextStandardClick));
            MahnungSchlusstextRichTextEditorUc = AddElement(mahnungen, WireEditor(new RichTextOrTextBoxEditorUc(), MahnungSchlusstextNewClick, MahnungSchlusstextDeleteClick, MahnungSchlusstextStandardClick));
            MahnungEmailTextBoxEditorUc = AddElement(mahnungen, WireEditor(new RichTextOrTextBoxEditorUc(), MahnungEMailNewClick, MahnungEMailDeleteClick, MahnungEMailStandardClick));
        }

        /// <summary>
        /// Income and expense panel: fifteen account editors, the receipts folder with its buttons,
        /// the account plan type combo with its import and export buttons, a flag and a link.
        /// </summary>
        private void BuildEinnahmenAusgabenPanel()
        {
            dpEinnahmenAusgaben = new DocumentPanel { Caption = SettingsUserControlResource._13EinnahmenAusgaben };
            var konten = AddDocumentPanel(dpEinnahmenAusgaben);

            tbKontenplanErtrag = AddTextEdit(konten, SettingsUserControlResource.ErlöseBeiZahlungseingang);
            tbKontenplanErtragskontoEu0Prozent = AddTextEdit(konten, SettingsUserControlResource.Erlös0UStEUInnergemeinschaftlich);
            tbKontenplanErtragskontoAusland0Prozent = AddTextEdit(konten, SettingsUserControlResource.Erlös0UStAusland);
            tbKontenplanSonstigerErtrag = AddTextEdit(konten, SettingsUserControlResource.SonstigeErlöse);
            tbKontenplaZahlungsmittel = AddTextEdit(konten, SettingsUserControlResource.Zahlungsmittel);
            tbKontenplanPrivat = AddTextEdit(konten, SettingsUserControlResource.PrivatKonten);
            tbGeleisteteAnzahlungen = AddTextEdit(konten, SettingsUserControlResource.GeleisteteAnzahlungen);
            tbKontenplanGutschriften = AddTextEdit(konten, SettingsUserControlResource.ProvisionenGutschriften);
            tbKontenplanVerbindlichkeitenGutschrift = AddTextEdit(konten, SettingsUserControlResource.VerbindlichkeitenGutschriften);
            tbKontenplanGebühren = AddTextEdit(konten, SettingsUserControlResource.Gebühren);
            tbKontenplanBuchungen = AddTextEdit(konten, SettingsUserControlResource.Anfangsbestand);
            tbKontenplanOffeneForderung = AddTextEdit(konten, SettingsUserControlResource.OffenenForderungen);
            tbKontenplanVorsteuer = AddTextEdit(konten, SettingsUserControlResource.Vorsteuer);
            // The last two captions are literal strings; the combo items in BindSettings use the
            // same literals, so they stay the same text.
            tbKontenplanUmsatzsteuer = AddTextEdit(konten, "Umsatzsteuer");
            tbKontenplanAusgaben = AddTextEdit(konten, "Ausgaben");

            tbBelegeVerzeichnis = AddTextEdit(konten, SettingsUserControlResource.BelegePfadZumVerzeichnis);
            BelegeClearBtn = AddButton(konten, BtnClearBelegeVerzeichnisPfadClick, SettingsUserControlResource.Entfernen);
            AddButton(konten, BtnelectBelegeVerzeichnisPfadPfadClick, SettingsUserControlResource.Auswählen);

            // Passing false keeps picking a plan type from marking the settings dirty.
            cbImportKontenplanTyp = AddComboBoxEdit(konten, "Kontenplan für Import und Export", false);
            AddButton(konten, BtnImportKontenplanClick, "Kontenplan importieren");
            AddButton(konten, BtnExportKontenplanClick, "Kontenplan exportieren");
            ckAusgabenAlsoAuftrage = AddCheckEdit(konten);
            // AddHyperlink puts the link inside a TextBlock, because a Hyperlink is inline content
            // and cannot be a Panel child.
            AddHyperlink(konten, BtnGoToEaClick, "zu Einnahmen+Ausgaben");
        }

        /// <summary>
        /// Cash register panel: the start button, the RKHelper values, register number and template
        /// paths, the two RTF texts, payment and account fields, the barcode flag and the year-end,
        /// navigation and preview controls.
        /// </summary>
        private void BuildRegistrierkassePanel()
        {
            dpRegistrierkasse = new DocumentPanel { Caption = SettingsUserControlResource._14Registrierkasse };
            var kasse = AddDocumentPanel(dpRegistrierkasse);

            btnRegInitKasse = AddButton(kasse, BtnRegInitClick, SettingsUserControlResource.RegistrierkasseInBetriebNehmen);
            // Serial, ID and register number are created without dirty tracking; the AES editor
            // keeps it.
            tbRegSerial = AddTextEdit(kasse, SettingsUserControlResource.SignaturSerial, false);
            tbRegAES256 = AddTextEdit(kasse, SettingsUserControlResource.AES256);
            tbRegKassenidentifikationsnummer = AddTextEdit(kasse, SettingsUserControlResource.KassenID, false);
            tbRegKassennummer = AddTextEdit(kasse, "Kassennummer", false);
            tbRegistrierkasseVorlagePfad = AddTextEdit(kasse, "Vorlage des Registrierkassenbons");
            AddButton(kasse, BtnSelectRegistrierkassenVorlagenVerzeichnisPfadClick, SettingsUserControlResource.Auswählen);
            // RTF fields get a caption label from AddElement; their binding and ContentChanged
            // hook are in BindSettings.
            tbRegistrierkasseKopftext = AddElement(kasse, new RtfTextControl(), "Kopftext");
            tbRegistrierkasseFusstext = AddElement(kasse, new RtfTextControl(), SettingsUserControlResource.Fusstext);
            tbRegKassaBezahlarten = AddTextEdit(kasse, SettingsUserControlResource.Bezahlarten);
            tbRegKassenKontonummer = AddTextEdit(kasse, SettingsUserControlResource.KontonummerRegistrierkasse);
            tbRegKassaKontoEntnahmen = AddTextEdit(kasse, SettingsUserControlResource.KontonummerFürEntnahmen);
            chkRegKassenUseBarcode = AddCheckEdit(kasse, SettingsUserControlResource.BeiEingabeDesBarcodeProduktDirektVerrechnen);
            tbRegistrierkasseVorlagePfadEntnahme = AddTextEdit(kasse, SettingsUserControlResource.VorlagenFürEntnahmenUndEinlagenPfadZumVerzeichnis);
            AddButton(kasse, BtnSelectRegistrierkassenVorlagenVerzeichnisEntnahmePfadClick, SettingsUserControlResource.Auswählen);
            AddButton(kasse, BtnRegistrierkasseJahreswechselClick, SettingsUserControlResource.Jahreswechsel);
            AddHyperlink(kasse, BtnGoToRegistrierkasseClick, SettingsUserControlResource.ZurRegistrierkasse);
            AddButton(kasse, BtnShowRegisterKasseReportPreview, SettingsUserControlResource.Preview);
        }

        /// <summary>
        /// Further invoice series panel: a 3-row, 4-column grid, three template path rows with
        /// choose, edit and import buttons, and three preview buttons.
        /// </summary>
        private void BuildRechnungskreisPanel()
        {
            dpRechnungskreis = new DocumentPanel { Caption = SettingsUserControlResource._15WeitereRechnungen };
            var kreis = AddDocumentPanel(dpRechnungskreis);
            // Four star-width columns: text, Betreff, number and currency.
            var kreisGrid = CreateGrid(4);
            kreis.Children.Add(kreisGrid);

            rowRechnung2 = AddRow(kreisGrid);
            rowRechnung3 = AddRow(kreisGrid);
            rowRechnung4 = AddRow(kreisGrid);

            // Row indices 0–2 follow the AddRow order above: rowRechnung2, rowRechnung3,
            // rowRechnung4.
            tbRechnung2text = AddGridTextEdit(kreisGrid, 0, 0);
            tbBetreffRechnung2 = AddGridTextEdit(kreisGrid, 0, 1);
            tbRechnungnummer2 = AddGridTextEdit(kreisGrid, 0, 2);
            tbWaehrung2 = AddGridTextEdit(kreisGrid, 0, 3);
            tbRechnung3text = AddGridTextEdit(kreisGrid, 1, 0);
            tbBetreffRechnung3 = AddGridTextEdit(kreisGrid, 1, 1);
            tbRechnungnummer3 = AddGridTextEdit(kreisGrid, 1, 2);
            tbWaehrung3 = AddGridTextEdit(kreisGrid, 1, 3);
            tbRechnung4text = AddGridTextEdit(kreisGrid, 2, 0);
            tbBetreffRechnung4 = AddGridTextEdit(kreisGrid, 2, 1);
            tbRechnungnummer4 = AddGridTextEdit(kreisGrid, 2, 2);
            tbWaehrung4 = AddGridTextEdit(kreisGrid, 2, 3);

            // Unlabelled path editors, as in the template panel; each is followed by its three
            // buttons.
            tbRechnung2VorlagenPfad = AddTextEdit(kreis);
            AddButton(kreis, Rechnung2VorlageClick, SettingsUserControlResource.Auswählen);
            AddButton(kreis, Rechnung2EditClick, SettingsUserControlResource.DieGewählteVorlageBearbeiten);
            AddButton(kreis, Rechnung2ImportClick, SettingsUserControlResource.DieVorlageImportieren);

            tbRechnung3VorlagenPfad = AddTextEdit(kreis);
            AddButton(kreis, Rechnung3VorlageClick, SettingsUserControlResource.Auswählen);
            AddButton(kreis, Rechnung3EditClick, SettingsUserControlResource.DieGewählteVorlageBearbeiten);
            AddButton(kreis, Rechnung3ImportClick, SettingsUserControlResource.DieVorlageImportieren);

            tbRechnung4VorlagenPfad = AddTextEdit(kreis);
            AddButton(kreis, Rechnung4VorlageClick, SettingsUserControlResource.Auswählen);
            AddButton(kreis, Rechnung4EditClick, SettingsUserControlResource.DieGewählteVorlageBearbeiten);
            AddButton(kreis, Rechnung4ImportClick, SettingsUserControlResource.DieVorlageImportieren);

            AddButton(kreis, BtnRechnung2PreviewClick, SettingsUserControlResource.Rechnung2Test);
            AddButton(kreis, BtnRechnung3PreviewClick, SettingsUserControlResource.Rechnung3Test);
            AddButton(kreis, BtnRechnung4PreviewClick, SettingsUserControlResource.Rechnung4Test);
        }

        /// <summary>
        /// Amazon panel: five UserSettings credentials, four text selection combo boxes, a save
        /// button and the preview toolbar.
        /// </summary>
        private void BuildAmazonApiPanel()
        {
            dpAmazonAPI = new DocumentPanel { Caption = "Amazon-Schnittstelle" };
            var amazon = AddDocumentPanel(dpAmazonAPI);

            // Five UserSettings values, each bound two-way to a captioned, dirty-tracked TextEdit.
            foreach (var (vSetting, vCaption) in new[]
                     {
                         (nameof(UserSettings.AmazonSellerID), "Verkäufer-ID"), (nameof(UserSettings.AmazonMarketplaceID), "Marktplatz-ID"),
                         (nameof(UserSettings.AmazonAccessKey), "Zugriffsschlüssel"), (nameof(UserSettings.AmazonSecretKey), "Geheimer Schlüssel"),
                         (nameof(UserSettings.AmazonToken), "Token")
                     })
            {
                Bind(AddTextEdit(amazon, vCaption), vSetting);
            }

            // Each combo box shows and selects by the items' Name property; these combo boxes are
            // not bound to a setting here.
            CbAmazonKopftext = AddElement(amazon, new System.Windows.Controls.ComboBox { DisplayMemberPath = "Name", SelectedValuePath = "Name" }, "Kopftext");
            CbAmazonHaupttext = AddElement(amazon, new System.Windows.Controls.ComboBox { DisplayMemberPath = "Name", SelectedValuePath = "Name" }, "Haupttext");
            CbAmazonExtratext2 = AddElement(amazon, new System.Windows.Controls.ComboBox { DisplayMemberPath = "Name", SelectedValuePath = "Name" }, "Extratext");
            CbAmazonSchlusstext = AddElement(amazon, new System.Windows.Controls.ComboBox { DisplayMemberPath = "Name", SelectedValuePath = "Name" }, "Schlusstext");
            // This save button uses the BtnSaveClick handler; the Amazon panel has no separate
            // save path.
            AddButton(amazon, BtnSaveClick, SettingsUserControlResource.EinstellungSpeichern);
            Vorschau = AddElement(amazon, new DokumentVorschauToolBar());
            Vorschau.EditVorlage += VorschauEditVorlage;
        }

        /// <summary>
        /// Wraps a new StackPanel in a ScrollViewer with an automatic vertical scroll bar, adds the
        /// panel to the document group and returns the StackPanel for the caller to fill.
        /// </summary>
        private StackPanel AddDocumentPanel(DocumentPanel panel)
        {
            var content = new StackPanel();
            panel.Content = new ScrollViewer { Content = content, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            // The panel is added to the group at this point, so the order of the Build calls
            // decides where it appears.
            panelsDocumentGroup.Items.Add(panel);
            return content;
        }

        /// <summary>
        /// Returns the element with its own type so the caller can assign it to a typed field. A
        /// caption is shown in a label above the element.
        /// </summary>
        private static T AddElement<T>(Panel parent, T element, string caption = null) where T : UIElement
        {
            // Without a caption no label is added and the element stands alone.
            if (caption != null)
            {
                // The label comes first, so it sits above the element in a vertical StackPanel;
                // Target links it to the element for access-key focus.
                parent.Children.Add(new Label { Content = caption, Target = element });
            }
            parent.Children.Add(element);
            return element;
        }

        /// <summary>
        /// Creates a DevExpress TextEdit, hooks TextEditMarkDirty unless markDirty is false, and
        /// adds it with its optional label.
        /// </summary>
        private TextEdit AddTextEdit(Panel parent, string caption = null, bool markDirty = true)
        {
            var edit = new TextEdit();
            if (markDirty)
            {
                // The hook is attached before Bind runs; whether the first value pushed by the
                // binding raises EditValueChanged depends on the editor.
                edit.EditValueChanged += TextEditMarkDirty;
            }
            return AddElement(parent, edit, caption);
        }

        /// <summary>
        /// CheckEdit shows its caption as its own Content instead of a separate label, so
        /// AddElement is not used here.
        /// </summary>
        private CheckEdit AddCheckEdit(Panel parent, string caption = null, bool markDirty = true)
        {
            var check = new CheckEdit { Content = caption };
            if (markDirty)
            {
                check.EditValueChanged += TextEditMarkDirty;
            }
            parent.Children.Add(check);
            return check;
        }

        /// <summary>
        /// Same pattern as AddTextEdit for a ComboBoxEdit, with the same TextEditMarkDirty hook.
        /// </summary>
        private ComboBoxEdit AddComboBoxEdit(Panel parent, string caption = null, bool markDirty = true)
        {
            var combo = new ComboBoxEdit();
            if (markDirty)
            {
                combo.EditValueChanged += TextEditMarkDirty;
            }
            return AddElement(parent, combo, caption);
        }

        /// <summary>
        /// Plain WPF CheckBox with its caption as Content; it has no EditValueChanged, so Click
        /// carries the dirty handler.
        /// </summary>
        private System.Windows.Controls.CheckBox AddCheckBox(Panel parent, string caption)
        {
            var check = new System.Windows.Controls.CheckBox { Content = caption };
            check.Click += RadioButtonMarkDirty;
            parent.Children.Add(check);
            return check;
        }

        /// <summary>
        /// The click handler is the only wiring; callers keep the returned button only where they
        /// need a field.
        /// </summary>
        private static Button AddButton(Panel parent, RoutedEventHandler click, string caption = null)
        {
            var button = new Button { Content = caption };
            button.Click += click;
            parent.Children.Add(button);
            return button;
        }

        /// <summary>
        /// Radio buttons get no GroupName, so WPF groups them by parent panel: all radio buttons
        /// added to the same StackPanel form one group.
        /// </summary>
        private static RadioButton AddRadioButton(Panel parent, RoutedEventHandler click, string caption = null)
        {
            var radio = new RadioButton { Content = caption };
            radio.Click += click;
            parent.Children.Add(radio);
            return radio;
        }

        /// <summary>
        /// The caption goes into a Run inside the Hyperlink, and the TextBlock hosts the link in
        /// the panel.
        /// </summary>
        private static void AddHyperlink(Panel parent, RoutedEventHandler click, string caption = null)
        {
            var link = new System.Windows.Documents.Hyperlink(new System.Windows.Documents.Run(caption));
            link.Click += click;
            parent.Children.Add(new TextBlock(link));
        }

        /// <summary>
        /// New ColumnDefinitions default to one star width, so the columns split the grid's width
        /// equally.
        /// </summary>
        private static Grid CreateGrid(int columns)
        {
            var grid = new Grid();
            for (int i = 0; i < columns; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            return grid;
        }

        private static RowDefinition AddRow(Grid grid)
        {
            // Auto height lets each row size to its editors; the row's index is its position in
            // RowDefinitions.
            var row = new RowDefinition { Height = GridLength.Auto };
            grid.RowDefinitions.Add(row);
            return row;
        }

        /// <summary>
        /// AddTextEdit adds the editor to the grid's Children, and the attached Row and Column
        /// values then place it; WPF clamps an index past the last definition to the last row or
        /// column.
        /// </summary>
        private TextEdit AddGridTextEdit(Grid grid, int row, int column)
        {
            var edit = AddTextEdit(grid);
            Grid.SetRow(edit, row);
            Grid.SetColumn(edit, column);
            return edit;
        }

        /// <summary>
        /// DevExpress layout groups take layout items, so any plain control placed in the Texte or
        /// Pfad groups is wrapped here.
        /// </summary>
        private static LayoutControlItem CreateLayoutItem(UIElement control)
        {
            return new LayoutControlItem { Control = control };
        }

        /// <summary>
        /// Creates an editor, wires its events through WireEditor and adds it as a layout item of
        /// the given group.
        /// </summary>
        private RichTextOrTextBoxEditorUc AddEditor(LayoutGroup group, RoutedEventHandler pNew, RoutedEventHandler pDelete, RoutedEventHandler pStandard)
        {
            var editor = WireEditor(new RichTextOrTextBoxEditorUc(), pNew, pDelete, pStandard);
            group.Items.Add(CreateLayoutItem(editor));
            return editor;
        }

        /// <summary>
        /// Hands the editor's New, Delete and Save buttons to the handlers of its text type; an
        /// edit in it marks the settings dirty.
        /// </summary>
        private RichTextOrTextBoxEditorUc WireEditor(RichTextOrTextBoxEditorUc pEditor, RoutedEventHandler pNew, RoutedEventHandler pDelete, RoutedEventHandler pStandard)
        {
            pEditor.NewClick += pNew;
            pEditor.DeleteClick += pDelete;
            pEditor.StandardClick += pStandard;
            pEditor.ContentChanged += OnRichTextOrTextBoxContentChanged;
            return pEditor;
        }

        /// <summary>
        /// Binds the element's value to a static setting of AppSettings, UserSettings or RKHelper
        /// (by name); they announce changes through StaticPropertyChanged, so the element shows
        /// the stored value, and an edit writes it back (Save stores it, the save question's
        /// "No" reloads it).
        /// </summary>
        private static T Bind<T>(T pElement, string pSetting, BindingMode pMode = BindingMode.TwoWay, IValueConverter pConverter = null) where T : DependencyObject
        {
            // The lookup goes AppSettings first, then UserSettings, then RKHelper, so a name that
            // exists on more than one of them binds to the first; for example, CurrentLanguage
            // resolves only through UserSettings.
            var vSetting = typeof(AppSettings).GetProperty(pSetting) ?? typeof(UserSettings).GetProperty(pSetting) ?? typeof(RKHelper).GetProperty(pSetting);
            // BaseEdit, which covers TextEdit, CheckEdit and ComboBoxEdit, binds EditValue;
            // ToggleButton, which covers RadioButton and CheckBox, binds IsChecked; RtfTextControl
            // binds RtfText; every other element, here only the logo Image, binds Source.
            var vProperty = pElement is BaseEdit ? BaseEdit.EditValueProperty
                : pElement is ToggleButton ? ToggleButton.IsCheckedProperty
                : pElement is RtfTextControl ? RtfTextControl.RtfTextProperty
                : System.Windows.Controls.Image.SourceProperty;
            // PropertyPath("(0)", property) points the binding at the static property itself.
            // CurrentCulture is used because WPF otherwise converts with the element's Language,
            // en-US by default, so under a German culture 1.5 shows as 1,5 and not as 1.5.
            BindingOperations.SetBinding(pElement, vProperty, new Binding { Path = new PropertyPath("(0)", vSetting), Mode = pMode, Converter = pConverter, ConverterCulture = CultureInfo.CurrentCulture });
            // Returning the element lets callers chain an event subscription or set masks right
            // after binding.
            return pElement;
        }
    }
}
