namespace SelroLor.UserControls.Localization {
    using System;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class SettingsUserControlResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SettingsUserControlResource() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelroLor.UserControls.Localization.SettingsUserControlResource", typeof(SettingsUserControlResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Konfiguration ähnelt.
        /// </summary>
        public static string _10Konfiguration {
            get {
                return ResourceManager.GetString("_10Konfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Optionen ähnelt.
        /// </summary>
        public static string _11Optionen {
            get {
                return ResourceManager.GetString("_11Optionen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mahnungen ähnelt.
        /// </summary>
        public static string _12Mahnungen {
            get {
                return ResourceManager.GetString("_12Mahnungen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einnahmen+Ausgaben ähnelt.
        /// </summary>
        public static string _13EinnahmenAusgaben {
            get {
                return ResourceManager.GetString("_13EinnahmenAusgaben", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Registrierkasse ähnelt.
        /// </summary>
        public static string _14Registrierkasse {
            get {
                return ResourceManager.GetString("_14Registrierkasse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die weitere Rechnungen ähnelt.
        /// </summary>
        public static string _15WeitereRechnungen {
            get {
                return ResourceManager.GetString("_15WeitereRechnungen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Basis Einstellungen ähnelt.
        /// </summary>
        public static string _1BasisEinstellungen {
            get {
                return ResourceManager.GetString("_1BasisEinstellungen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Logo+Kopf+Fusszeile ähnelt.
        /// </summary>
        public static string _2LogoKopfUFusszeile {
            get {
                return ResourceManager.GetString("_2LogoKopfUFusszeile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Texte ähnelt.
        /// </summary>
        public static string _3Texte {
            get {
                return ResourceManager.GetString("_3Texte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nummern+Name+Betreff ähnelt.
        /// </summary>
        public static string _4NummernNameBetreff {
            get {
                return ResourceManager.GetString("_4NummernNameBetreff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Umsatzsteuer (USt/MwSt) ähnelt.
        /// </summary>
        public static string _5UmsatzsteuerUStMwSt {
            get {
                return ResourceManager.GetString("_5UmsatzsteuerUStMwSt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorlagen ähnelt.
        /// </summary>
        public static string _6Vorlagen {
            get {
                return ResourceManager.GetString("_6Vorlagen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pfad und Datenbank ähnelt.
        /// </summary>
        public static string _7PfadUndDatenbank {
            get {
                return ResourceManager.GetString("_7PfadUndDatenbank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenz+Upgrade ähnelt.
        /// </summary>
        public static string _8LizenzUUpgrade {
            get {
                return ResourceManager.GetString("_8LizenzUUpgrade", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Freie Felder ähnelt.
        /// </summary>
        public static string _9FreieFelder {
            get {
                return ResourceManager.GetString("_9FreieFelder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abrufen ähnelt.
        /// </summary>
        public static string Abrufen {
            get {
                return ResourceManager.GetString("Abrufen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Absender ähnelt.
        /// </summary>
        public static string Absender {
            get {
                return ResourceManager.GetString("Absender", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bezug auf Rechnung Nr. ähnelt.
        /// </summary>
        public static string AdditionalDateTextGutschrift {
            get {
                return ResourceManager.GetString("AdditionalDateTextGutschrift", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ein Angebot ähnelt.
        /// </summary>
        public static string AddtionalDateTextAngebot {
            get {
                return ResourceManager.GetString("AddtionalDateTextAngebot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Auftragsbestätigung vom ähnelt.
        /// </summary>
        public static string AddtionalDateTextAuftragsbestätigung {
            get {
                return ResourceManager.GetString("AddtionalDateTextAuftragsbestätigung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestellung vom ähnelt.
        /// </summary>
        public static string AddtionalDateTextBestellung {
            get {
                return ResourceManager.GetString("AddtionalDateTextBestellung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lieferschein vom ähnelt.
        /// </summary>
        public static string AddtionalDateTextLieferschein {
            get {
                return ResourceManager.GetString("AddtionalDateTextLieferschein", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mahnung vom ähnelt.
        /// </summary>
        public static string AddtionalDateTextMahnung {
            get {
                return ResourceManager.GetString("AddtionalDateTextMahnung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rechnung vom ähnelt.
        /// </summary>
        public static string AddtionalDateTextRechnung {
            get {
                return ResourceManager.GetString("AddtionalDateTextRechnung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AES256 ähnelt.
        /// </summary>
        public static string AES256 {
            get {
                return ResourceManager.GetString("AES256", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AGBs in Email Pfad ähnelt.
        /// </summary>
        public static string AGBsInEmailPfad {
            get {
                return ResourceManager.GetString("AGBsInEmailPfad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alternativ Text ähnelt.
        /// </summary>
        public static string AlternativText {
            get {
                return ResourceManager.GetString("AlternativText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anfangsbestand ähnelt.
        /// </summary>
        public static string Anfangsbestand {
            get {
                return ResourceManager.GetString("Anfangsbestand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anrede +Frau ähnelt.
        /// </summary>
        public static string AnredeFrau {
            get {
                return ResourceManager.GetString("AnredeFrau", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anrede +Mann ähnelt.
        /// </summary>
        public static string AnredeMann {
            get {
                return ResourceManager.GetString("AnredeMann", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Are you sure to delete the existing data ähnelt.
        /// </summary>
        public static string AreYouSureToDeleteTheExistingData {
            get {
                return ResourceManager.GetString("AreYouSureToDeleteTheExistingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Attachments Pfad zum Verzeichnis ähnelt.
        /// </summary>
        public static string AttachmentsPfadZumVerzeichnis {
            get {
                return ResourceManager.GetString("AttachmentsPfadZumVerzeichnis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufmaß verwenden ähnelt.
        /// </summary>
        public static string AufmaßVerwenden {
            get {
                return ResourceManager.GetString("AufmaßVerwenden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Auftragsbestätig ähnelt.
        /// </summary>
        public static string Auftragsbestätig {
            get {
                return ResourceManager.GetString("Auftragsbestätig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Auftragsbestätigungen übernehmen ähnelt.
        /// </summary>
        public static string AuftragsbestätigungenÜbernehmen {
            get {
                return ResourceManager.GetString("AuftragsbestätigungenÜbernehmen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Auswählen ähnelt.
        /// </summary>
        public static string Auswählen {
            get {
                return ResourceManager.GetString("Auswählen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Barcode ähnelt.
        /// </summary>
        public static string Barcode {
            get {
                return ResourceManager.GetString("Barcode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bei Eingabe des Barcode Produkt direkt Verrechnen ähnelt.
        /// </summary>
        public static string BeiEingabeDesBarcodeProduktDirektVerrechnen {
            get {
                return ResourceManager.GetString("BeiEingabeDesBarcodeProduktDirektVerrechnen", resourceCulture);
            }
        }
        
        public static string BeimStartenWiederherstellen {
            get {
                return ResourceManager.GetString("BeimStartenWiederherstellen", resourceCulture);
            }
        }
        
        public static string BeimVerlassenSpeichern {
            get {
                return ResourceManager.GetString("BeimVerlassenSpeichern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Belege Pfad zum Verzeichnis ähnelt.
        /// </summary>
        public static string BelegePfadZumVerzeichnis {
            get {
                return ResourceManager.GetString("BelegePfadZumVerzeichnis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Belegnummer ähnelt.
        /// </summary>
        public static string Belegnummer {
            get {
                return ResourceManager.GetString("Belegnummer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestehende Werte verwenden ähnelt.
        /// </summary>
        public static string BestehendeWerteVerwenden {
            get {
                return ResourceManager.GetString("BestehendeWerteVerwenden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bezahlarten ähnelt.
        /// </summary>
        public static string Bezahlarten {
            get {
                return ResourceManager.GetString("Bezahlarten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bezeichnung ähnelt.
        /// </summary>
        public static string Bezeichnung {
            get {
                return ResourceManager.GetString("Bezeichnung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bilder ähnelt.
        /// </summary>
        public static string Bilder {
            get {
                return ResourceManager.GetString("Bilder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte wählen Sie den Pfad zum Anhangsverzeichnis ähnelt.
        /// </summary>
        public static string BitteWählenSieDenPfadZumAnhangsverzeichnis {
            get {
                return ResourceManager.GetString("BitteWählenSieDenPfadZumAnhangsverzeichnis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte wählen Sie den Pfad zum Sicherungs Verzeichnis. ähnelt.
        /// </summary>
        public static string BitteWählenSieDenPfadZumSicherungsVerzeichnis {
            get {
                return ResourceManager.GetString("BitteWählenSieDenPfadZumSicherungsVerzeichnis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte wählen Sie den Pfad zum Verzeichnis Ihrer Belege. ähnelt.
        /// </summary>
        public static string BitteWählenSieDenPfadZumVerzeichnisIhrerBelege {
            get {
                return ResourceManager.GetString("BitteWählenSieDenPfadZumVerzeichnisIhrerBelege", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte wählen Sie den Pfad zum Vorlagenverzeichnis. ähnelt.
        /// </summary>
        public static string BitteWählenSieDenPfadZumVorlagenverzeichnis {
            get {
                return ResourceManager.GetString("BitteWählenSieDenPfadZumVorlagenverzeichnis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte wählen Sie den Pfad zur Vorlage des Reistrierkassenbons ähnelt.
        /// </summary>
        public static string BitteWählenSieDenPfadZurVorlageDesRegistrierkassenbons {
            get {
                return ResourceManager.GetString("BitteWählenSieDenPfadZurVorlageDesRegistrierkassenbons", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte wählen Sie den Pfad zur Vorlage für die Entnahmen und Einlagen ähnelt.
        /// </summary>
        public static string BitteWählenSieDenPfadZurVorlageFürDieEntnahmenUndEinlagen {
            get {
                return ResourceManager.GetString("BitteWählenSieDenPfadZurVorlageFürDieEntnahmenUndEinlagen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte wählen Sie ein Bild ähnelt.
        /// </summary>
        public static string BitteWählenSieEinBild {
            get {
                return ResourceManager.GetString("BitteWählenSieEinBild", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte wählen Sie eine CyriVel1Datenbank(FakturaPlusDatabase).sdf aus ähnelt.
        /// </summary>
        public static string BitteWählenSieEineCyriVel1DatenbankFakturaPlusDatabaseSdfAus {
            get {
                return ResourceManager.GetString("BitteWählenSieEineCyriVel1DatenbankFakturaPlusDatabaseSdfAus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte wählen Sie eine Kontenplandatei ähnelt.
        /// </summary>
        public static string BitteWählenSieEineKontenplandatei {
            get {
                return ResourceManager.GetString("BitteWählenSieEineKontenplandatei", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte wählen Sie eine Texte-Zip-Datei ähnelt.
        /// </summary>
        public static string BitteWählenSieEineTexteZipDatei {
            get {
                return ResourceManager.GetString("BitteWählenSieEineTexteZipDatei", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte wählen Sie eine Zugangsdaten-Datei ähnelt.
        /// </summary>
        public static string BitteWählenSieEineZugangsdatenDatei {
            get {
                return ResourceManager.GetString("BitteWählenSieEineZugangsdatenDatei", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bitte wählen Sie ihre ABG&apos;s ähnelt.
        /// </summary>
        public static string BitteWählenSieIhreABGs {
            get {
                return ResourceManager.GetString("BitteWählenSieIhreABGs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Blog öffnen ähnelt.
        /// </summary>
        public static string BlogÖffnen {
            get {
                return ResourceManager.GetString("BlogÖffnen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Breite ähnelt.
        /// </summary>
        public static string Breite {
            get {
                return ResourceManager.GetString("Breite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Compact Einstellungen ähnelt.
        /// </summary>
        public static string CompactEinstellungen {
            get {
                return ResourceManager.GetString("CompactEinstellungen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ConnectionString ähnelt.
        /// </summary>
        public static string ConnectionString {
            get {
                return ResourceManager.GetString("ConnectionString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Databasename ähnelt.
        /// </summary>
        public static string DatabaseName {
            get {
                return ResourceManager.GetString("DatabaseName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datei nicht gefunden ähnelt.
        /// </summary>
        public static string DateiNichtGefunden {
            get {
                return ResourceManager.GetString("DateiNichtGefunden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenbank erzeugen ähnelt.
        /// </summary>
        public static string DatenbankErzeugen {
            get {
                return ResourceManager.GetString("DatenbankErzeugen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenbank und /oder den Vorlagenbereich sichern oder wiederherstellen. ähnelt.
        /// </summary>
        public static string DatenbankUndOderVorlagenSichernOderWiederherstellen {
            get {
                return ResourceManager.GetString("DatenbankUndOderVorlagenSichernOderWiederherstellen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datum 1 ähnelt.
        /// </summary>
        public static string Datum1 {
            get {
                return ResourceManager.GetString("Datum1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datum 2 ähnelt.
        /// </summary>
        public static string Datum2 {
            get {
                return ResourceManager.GetString("Datum2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datum 3 ähnelt.
        /// </summary>
        public static string Datum3 {
            get {
                return ResourceManager.GetString("Datum3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Db überschreiben ähnelt.
        /// </summary>
        public static string DBÜberschreiben {
            get {
                return ResourceManager.GetString("DBÜberschreiben", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delete Database Data ähnelt.
        /// </summary>
        public static string DeleteDatabaseData {
            get {
                return ResourceManager.GetString("DeleteDatabaseData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die ausgewählte Datenbank ist nicht CyriVel 2.x.?
        ///Bitte wählen Sie CyriVel 2 Datenbank. ähnelt.
        /// </summary>
        public static string DieAusgewählteDatenbankIstNichtSelroLorRNBitteWählenSieSelroLorDatenbank {
            get {
                return ResourceManager.GetString("DieAusgewählteDatenbankIstNichtSelroLorRNBitteWählenSieSelroLorDatenbank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die gewählte Vorlage bearbeiten ähnelt.
        /// </summary>
        public static string DieGewählteVorlageBearbeiten {
            get {
                return ResourceManager.GetString("DieGewählteVorlageBearbeiten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dies ist die interne Version der Datenbank. ähnelt.
        /// </summary>
        public static string DiesIstDieInterneVersionDerDatenbank {
            get {
                return ResourceManager.GetString("DiesIstDieInterneVersionDerDatenbank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Vorlage importieren ähnelt.
        /// </summary>
        public static string DieVorlageImportieren {
            get {
                return ResourceManager.GetString("DieVorlageImportieren", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Zugangsdaten Datei existiert nicht. ähnelt.
        /// </summary>
        public static string DieZugangsdatenDateiExistiertNicht {
            get {
                return ResourceManager.GetString("DieZugangsdatenDateiExistiertNicht", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dokument Felder ähnelt.
        /// </summary>
        public static string DokumentFelder {
            get {
                return ResourceManager.GetString("DokumentFelder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Druckvorlagen ähnelt.
        /// </summary>
        public static string Druckvorlagen {
            get {
                return ResourceManager.GetString("Druckvorlagen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einheit ähnelt.
        /// </summary>
        public static string Einheit {
            get {
                return ResourceManager.GetString("Einheit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einstellung speichern ähnelt.
        /// </summary>
        public static string EinstellungSpeichern {
            get {
                return ResourceManager.GetString("EinstellungSpeichern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EMailEMailEMail ähnelt.
        /// </summary>
        public static string EMailEMailEMail {
            get {
                return ResourceManager.GetString("EMailEMailEMail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Entfernen ähnelt.
        /// </summary>
        public static string Entfernen {
            get {
                return ResourceManager.GetString("Entfernen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erlös 0% USt Ausland ähnelt.
        /// </summary>
        public static string Erlös0UStAusland {
            get {
                return ResourceManager.GetString("Erlös0UStAusland", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erlös 0% USt EU innergemeinschaftlich ähnelt.
        /// </summary>
        public static string Erlös0UStEUInnergemeinschaftlich {
            get {
                return ResourceManager.GetString("Erlös0UStEUInnergemeinschaftlich", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erlöse bei Zahlungseingang ähnelt.
        /// </summary>
        public static string ErlöseBeiZahlungseingang {
            get {
                return ResourceManager.GetString("ErlöseBeiZahlungseingang", resourceCulture);
            }
        }
        
        public static string EsExistiertBereitsEineDatenbankÜberschreiben {
            get {
                return ResourceManager.GetString("EsExistiertBereitsEineDatenbankÜberschreiben", resourceCulture);
            }
        }
        
        public static string EsWurdeKeinNetzwerklaufwerkGefundenZBSXY {
            get {
                return ResourceManager.GetString("EsWurdeKeinNetzwerklaufwerkGefundenZBSXY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extra Preise ähnelt.
        /// </summary>
        public static string ExtraPreise {
            get {
                return ResourceManager.GetString("ExtraPreise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ExtratextExtratextExtratext ähnelt.
        /// </summary>
        public static string ExtratextExtratextExtratext {
            get {
                return ResourceManager.GetString("ExtratextExtratextExtratext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Falls sie in Netzwerk arbeiten, tragen Sie hier die Pfade vom Netzwerklaufwerk Z:\ zur Datenbank ähnelt.
        /// </summary>
        public static string FallsSieImNetzwerkArbeitenTragenSieHierPfadeVomNetzwerklaufwerkZBSXZurDatenbankFakturaPlusDatabaseSdfUndZumVorlagenverzeichnisEinDortBenötigtCyriVelLeseUndSchreibRechteAnsonstenBrauchenSieNICHTSZuÄndern {
            get {
                return ResourceManager.GetString("FallsSieImNetzwerkArbeitenTragenSieHierPfadeVomNetzwerklaufwerkZBSXZurDatenbankFakturaPlusDatabaseSdfUndZumVorlagenverzeichnisEinDortBenötigtCyriVelLeseUndSchreibRechteAnsonstenBrauchenSieNICHTSZuÄndern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Falls sie Probleme haben ihr Netzwerk einzurichten, kontaktieren sie unsere Webseite oder kostenlos unseren Support (Ortstarif Österreich). ähnelt.
        /// </summary>
        public static string FallsSieProblemHabenIhrNetzwerkEinzurichtenKontaktierenSieUnsereWebseiteWwwSolmerelItComSupportOderKostenlosUnserenSupportUnterOfficeSolmerelItComOder436506342878OrtstarifÖsterreich {
            get {
                return ResourceManager.GetString("FallsSieProblemHabenIhrNetzwerkEinzurichtenKontaktierenSieUnsereWebseiteWwwSolmerelItComSupportOderKostenlosUnserenSupportUnterOfficeSolmerelItComOder436506342878OrtstarifÖsterreich", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler bei Zugriff auf Netzwerk ähnelt.
        /// </summary>
        public static string FehlerBeiZugriff {
            get {
                return ResourceManager.GetString("FehlerBeiZugriff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler beim Zugriff auf ähnelt.
        /// </summary>
        public static string FehlerBeiZugriffAuf {
            get {
                return ResourceManager.GetString("FehlerBeiZugriffAuf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die _Feld 1 ähnelt.
        /// </summary>
        public static string Feld1 {
            get {
                return ResourceManager.GetString("Feld1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die _Feld 2 ähnelt.
        /// </summary>
        public static string Feld2 {
            get {
                return ResourceManager.GetString("Feld2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die _Feld 3 ähnelt.
        /// </summary>
        public static string Feld3 {
            get {
                return ResourceManager.GetString("Feld3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die _Feld 4 ähnelt.
        /// </summary>
        public static string Feld4 {
            get {
                return ResourceManager.GetString("Feld4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die _Feld 5 ähnelt.
        /// </summary>
        public static string Feld5 {
            get {
                return ResourceManager.GetString("Feld5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die _Feld 6 ähnelt.
        /// </summary>
        public static string Feld6 {
            get {
                return ResourceManager.GetString("Feld6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die _Feld 7 ähnelt.
        /// </summary>
        public static string Feld7 {
            get {
                return ResourceManager.GetString("Feld7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die _Feld 8 ähnelt.
        /// </summary>
        public static string Feld8 {
            get {
                return ResourceManager.GetString("Feld8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firma ähnelt.
        /// </summary>
        public static string Firma {
            get {
                return ResourceManager.GetString("Firma", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frist Tage ähnelt.
        /// </summary>
        public static string FristTage {
            get {
                return ResourceManager.GetString("FristTage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Für Kundentyp Privat und Anrede Frau: \z.B. Sehr geehrte^0^0^1^2^3^0^Anrede ähnelt.
        /// </summary>
        public static string FürKundentypPrivatUndAnredeFrauZBSehrGeehrte01230Anrede1Titel2Vorname3Nachname4Abteilung5Firma {
            get {
                return ResourceManager.GetString("FürKundentypPrivatUndAnredeFrauZBSehrGeehrte01230Anrede1Titel2Vorname3Nachname4Abteilung5Firma", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Für Kundentyp Privat und Anrede Mann: \z.B. Sehr geehrter^0^0^1^2^3^0^Anrede ähnelt.
        /// </summary>
        public static string FürKundentypPrivatUndAnredeMannZBSehrGeehrter01230Anrede1Titel2Vorname3Nachname4Abteilung5Firma {
            get {
                return ResourceManager.GetString("FürKundentypPrivatUndAnredeMannZBSehrGeehrter01230Anrede1Titel2Vorname3Nachname4Abteilung5Firma", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Für Kundentyp Privat und Anrede weder Mann noch Frau: \z.B. Sehr geehrte(r)^0^0^1^2^3^0^Anrede ähnelt.
        /// </summary>
        public static string FürKundentypPrivatUndAnredeWederMannNochFrauZBSehrGeehrteR1230Anrede1Titel2Vorname3Nachname4Abteilung5Firma {
            get {
                return ResourceManager.GetString("FürKundentypPrivatUndAnredeWederMannNochFrauZBSehrGeehrteR1230Anrede1Titel2Vorname3Nachname4Abteilung5Firma", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Für den Netzwerkbetrieb einrichten ähnelt.
        /// </summary>
        public static string FürNetzwerkbetriebEinrichten {
            get {
                return ResourceManager.GetString("FürNetzwerkbetriebEinrichten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fusstext ähnelt.
        /// </summary>
        public static string Fusstext {
            get {
                return ResourceManager.GetString("Fusstext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fußzeile ähnelt.
        /// </summary>
        public static string Fußzeile {
            get {
                return ResourceManager.GetString("Fußzeile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Datum 1 der KUNDE ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenDatum1DerKundeEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenDatum1DerKundeEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Datum 1 der PRODUKT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenDatum1DerProduktEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenDatum1DerProduktEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Datum 2 der DOKUMENT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenDatum2DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenDatum2DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Datum 2 der KUNDE ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenDatum2DerKundeEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenDatum2DerKundeEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Datum 2 der PRODUKT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenDatum2DerProduktEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenDatum2DerProduktEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Datum 3 der DOKUMENT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenDatum3DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenDatum3DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Datum 3 der KUNDE ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenDatum3DerKundeEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenDatum3DerKundeEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Datum 3 der PRODUKT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenDatum3DerProduktEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenDatum3DerProduktEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Zahl 1 der DOKUMENT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenZahl1DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenZahl1DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Zahl 1 der KUNDE ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenZahl1DerKundeEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenZahl1DerKundeEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Zahl 1 der PRODUKT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenZahl1DerProduktEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenZahl1DerProduktEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Zahl 2 der DOKUMENT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenZahl2DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenZahl2DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Zahl 2 der KUNDE ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenZahl2DerKundeEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenZahl2DerKundeEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Zahl 2 der PRODUKT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenZahl2DerProduktEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenZahl2DerProduktEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Zahl 3 der DOKUMENT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenZahl3DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenZahl3DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Zahl 3 der KUNDE ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenZahl3DerKundeEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenZahl3DerKundeEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Zahl 3 der PRODUKT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenZahl3DerProduktEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenZahl3DerProduktEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Zahl 4 der DOKUMENT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenZahl4DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenZahl4DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Zahl 4 der KUNDE ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenZahl4DerKundeEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenZahl4DerKundeEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Zahl 4 der PRODUKT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenZahl4DerProduktEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenZahl4DerProduktEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Zahl 5 der KUNDE ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenZahl5DerKundeEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenZahl5DerKundeEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung der individuellen Zahl 5 der PRODUKT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDerIndividuellenZahl5DerProduktEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDerIndividuellenZahl5DerProduktEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 1 der DOKUMENT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes1DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes1DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 1 der KUNDE ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes1DerKundeEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes1DerKundeEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 1 der PRODUKT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes1DerProduktEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes1DerProduktEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 2 der DOKUMENT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes2DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes2DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 2 der KUNDE ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes2DerKundeEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes2DerKundeEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 2 der PRODUKT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes2DerProduktEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes2DerProduktEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 3 der DOKUMENT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes3DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes3DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 3 der KUNDE ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes3DerKundeEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes3DerKundeEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 3 der PRODUKT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes3DerProduktEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes3DerProduktEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 4 der DOKUMENT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes4DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes4DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 4 der KUNDE ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes4DerKundeEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes4DerKundeEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 4 der PRODUKT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes4DerProduktEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes4DerProduktEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 5 der DOKUMENT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes5DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes5DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 5 der KUNDE ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes5DerKundeEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes5DerKundeEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 5 der PRODUKT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes5DerProduktEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes5DerProduktEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 6 der DOKUMENT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes6DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes6DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 6 der KUNDE ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes6DerKundeEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes6DerKundeEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 6 der PRODUKT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes6DerProduktEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes6DerProduktEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 7 der DOKUMENT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes7DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes7DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 7 der KUNDE ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes7DerKundeEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes7DerKundeEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 7 der PRODUKT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes7DerProduktEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes7DerProduktEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 8 der DOKUMENT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes8DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes8DerDokumentEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 8 der KUNDE ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes8DerKundeEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes8DerKundeEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie hier die Bezeichnung des individuelle Feldes 8 der PRODUKT ein. Ist es leer, dann wird es nicht verwendet. ähnelt.
        /// </summary>
        public static string GebenSieHierDieBezeichnungDesIndividuelleFeldes8DerProduktEinIstEsLeerDannWirdEsNichtVerwendet {
            get {
                return ResourceManager.GetString("GebenSieHierDieBezeichnungDesIndividuelleFeldes8DerProduktEinIstEsLeerDannWirdEsNichtVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gebühren ähnelt.
        /// </summary>
        public static string Gebühren {
            get {
                return ResourceManager.GetString("Gebühren", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geleistete Anzahlungen ähnelt.
        /// </summary>
        public static string GeleisteteAnzahlungen {
            get {
                return ResourceManager.GetString("GeleisteteAnzahlungen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gesamt Alle ähnelt.
        /// </summary>
        public static string GesamtAlle {
            get {
                return ResourceManager.GetString("GesamtAlle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GoB Sperre ähnelt.
        /// </summary>
        public static string GoBSperre {
            get {
                return ResourceManager.GetString("GoBSperre", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Größe ähnelt.
        /// </summary>
        public static string Größe {
            get {
                return ResourceManager.GetString("Größe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gruppe ähnelt.
        /// </summary>
        public static string Gruppe {
            get {
                return ResourceManager.GetString("Gruppe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HaupttextHaupttextHaupttext ähnelt.
        /// </summary>
        public static string HaupttextHaupttextHaupttext {
            get {
                return ResourceManager.GetString("HaupttextHaupttextHaupttext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Heimatland Funktion ähnelt.
        /// </summary>
        public static string HeimatlandFunktion {
            get {
                return ResourceManager.GetString("HeimatlandFunktion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hier können Sie das Netzwerklaufwerk auswählen und CyriVel für den Netzwerkbetrieb einreichten. ähnelt.
        /// </summary>
        public static string HierKönnenSieDasNetzwerklaufwerkAuswählenUndCyriVelFürDenNetzwerkbetriebEinreichten {
            get {
                return ResourceManager.GetString("HierKönnenSieDasNetzwerklaufwerkAuswählenUndCyriVelFürDenNetzwerkbetriebEinreichten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hier können Sie den Namen ähnelt.
        /// </summary>
        public static string HierKönnenSieDenNamen {
            get {
                return ResourceManager.GetString("HierKönnenSieDenNamen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hier können Sie den Namen und Betreff der Standardmä# ähnelt.
        /// </summary>
        public static string HierKönnenSieDenNamenUndBetreffDerStandardmä {
            get {
                return ResourceManager.GetString("HierKönnenSieDenNamenUndBetreffDerStandardmä", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hier können Sie den Pfad zum Sichungs Verzeichnis wählen ähnelt.
        /// </summary>
        public static string HierKönnenSieDenPfadZumSichungsVerzeichnisWählen {
            get {
                return ResourceManager.GetString("HierKönnenSieDenPfadZumSichungsVerzeichnisWählen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hier können Sie den Pfad zum Vorlagenverzeichnis wählen ähnelt.
        /// </summary>
        public static string HierKönnenSieDenPfadZumVorlagenverzeichnisWählen {
            get {
                return ResourceManager.GetString("HierKönnenSieDenPfadZumVorlagenverzeichnisWählen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hier können Sie den Pfad zur Datenbank wählen ähnelt.
        /// </summary>
        public static string HierKönnenSieDenPfadZurDatenbankWählen {
            get {
                return ResourceManager.GetString("HierKönnenSieDenPfadZurDatenbankWählen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hier können sie Textvorlagen importiern und exportieren ähnelt.
        /// </summary>
        public static string HierKönnenSieTextvorlagenImportiernUndExportieren {
            get {
                return ResourceManager.GetString("HierKönnenSieTextvorlagenImportiernUndExportieren", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Höhe ähnelt.
        /// </summary>
        public static string Höhe {
            get {
                return ResourceManager.GetString("Höhe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ist diese Option aktiviert, wird beim EMail Versand eine persönliche Anrede im EMailtext verwendet. ähnelt.
        /// </summary>
        public static string IstDieseOptionAktiviertWirdBeimEMailVersandtEinePersönlicheAnredeImEMailtextVerwendet {
            get {
                return ResourceManager.GetString("IstDieseOptionAktiviertWirdBeimEMailVersandtEinePersönlicheAnredeImEMailtextVerwendet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Jahreswechsel ähnelt.
        /// </summary>
        public static string Jahreswechsel {
            get {
                return ResourceManager.GetString("Jahreswechsel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Jahreswechsel erfolgreich durchgeführt, Nummer beginnt wieder bei 1! ähnelt.
        /// </summary>
        public static string JahreswechselErfolgreichDurchgeführtNummerBeginntWiederBei1 {
            get {
                return ResourceManager.GetString("JahreswechselErfolgreichDurchgeführtNummerBeginntWiederBei1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kassen ID ähnelt.
        /// </summary>
        public static string KassenID {
            get {
                return ResourceManager.GetString("KassenID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kategorie ähnelt.
        /// </summary>
        public static string Kategorie {
            get {
                return ResourceManager.GetString("Kategorie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kein Netzwerklaufwerk ähnelt.
        /// </summary>
        public static string KeinNetzwerklaufwerk {
            get {
                return ResourceManager.GetString("KeinNetzwerklaufwerk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kontakt ähnelt.
        /// </summary>
        public static string Kontakt {
            get {
                return ResourceManager.GetString("Kontakt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kontoinhaber ähnelt.
        /// </summary>
        public static string Kontoinhaber {
            get {
                return ResourceManager.GetString("Kontoinhaber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kontonummer für Entnahmen ähnelt.
        /// </summary>
        public static string KontonummerFürEntnahmen {
            get {
                return ResourceManager.GetString("KontonummerFürEntnahmen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kontonummer Registrierkasse ähnelt.
        /// </summary>
        public static string KontonummerRegistrierkasse {
            get {
                return ResourceManager.GetString("KontonummerRegistrierkasse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die KopftextKopftextKopftext ähnelt.
        /// </summary>
        public static string KopftextKopftextKopftext {
            get {
                return ResourceManager.GetString("KopftextKopftextKopftext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kopfzeile ähnelt.
        /// </summary>
        public static string Kopfzeile {
            get {
                return ResourceManager.GetString("Kopfzeile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kopfzeile, Fußzeile und Absender erstellen ähnelt.
        /// </summary>
        public static string KopfzeileFußzeileUndAbsenderErstellen {
            get {
                return ResourceManager.GetString("KopfzeileFußzeileUndAbsenderErstellen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kultur ähnelt.
        /// </summary>
        public static string Kultur {
            get {
                return ResourceManager.GetString("Kultur", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kultureinstellungen ähnelt.
        /// </summary>
        public static string Kultureinstellungen {
            get {
                return ResourceManager.GetString("Kultureinstellungen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kunde Felder ähnelt.
        /// </summary>
        public static string KundeFelder {
            get {
                return ResourceManager.GetString("KundeFelder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kürzel ähnelt.
        /// </summary>
        public static string Kürzel {
            get {
                return ResourceManager.GetString("Kürzel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lager ähnelt.
        /// </summary>
        public static string Lager {
            get {
                return ResourceManager.GetString("Lager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lagerverwaltung für Angebot: Ist dies Option aktiviert, dann wird bei Angeboten der Lagerbestand angepasst ähnelt.
        /// </summary>
        public static string LagerverwaltungFürAngebotIstDiesOptionAktiviertDannWirdBeiAngebotenDerLagerbestandAngepasst {
            get {
                return ResourceManager.GetString("LagerverwaltungFürAngebotIstDiesOptionAktiviertDannWirdBeiAngebotenDerLagerbestandAngepasst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lagerverwaltung für Auftragsbestätigungen: Ist dies Option aktiviert, dann wird bei Aufträgen der Lagerbestand angepasst ähnelt.
        /// </summary>
        public static string LagerverwaltungFürAuftragsbestätigungenIstDiesOptionAktiviertDannWirdBeiAufträgenDerLagerbestandAngepasst {
            get {
                return ResourceManager.GetString("LagerverwaltungFürAuftragsbestätigungenIstDiesOptionAktiviertDannWirdBeiAufträgenDerLagerbestandAngepasst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lagerverwaltung für Bestellungen: Ist dies Option aktiviert, dann wird bei Bestellungen der Lagerbestand angepasst ähnelt.
        /// </summary>
        public static string LagerverwaltungFürBestellungenIstDiesOptionAktiviertDannWirdBeiBestellungenDerLagerbestandAngepasst {
            get {
                return ResourceManager.GetString("LagerverwaltungFürBestellungenIstDiesOptionAktiviertDannWirdBeiBestellungenDerLagerbestandAngepasst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lagerverwaltung für Gutschriften: Ist dies Option aktiviert, dann wird bei Gutschriften der Lagerbestand angepasst ähnelt.
        /// </summary>
        public static string LagerverwaltungFürGutschriftenIstDiesOptionAktiviertDannWirdBeiGutschriftenDerLagerbestandAngepasst {
            get {
                return ResourceManager.GetString("LagerverwaltungFürGutschriftenIstDiesOptionAktiviertDannWirdBeiGutschriftenDerLagerbestandAngepasst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lagerverwaltung für Lieferscheine: Ist dies Option aktiviert, dann wird bei Lieferscheinen der Lagerbestand angepasst ähnelt.
        /// </summary>
        public static string LagerverwaltungFürLieferscheineIstDiesOptionAktiviertDannWirdBeiLieferscheinenDerLagerbestandAngepasst {
            get {
                return ResourceManager.GetString("LagerverwaltungFürLieferscheineIstDiesOptionAktiviertDannWirdBeiLieferscheinenDerLagerbestandAngepasst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lagerverwaltung für Rechnungen: Ist dies Option aktiviert, dann wird bei Rechnungen der Lagerbestand angepasst ähnelt.
        /// </summary>
        public static string LagerverwaltungFürRechnungenIstDiesOptionAktiviertDannWirdBeiRechnungenDerLagerbestandAngepasst {
            get {
                return ResourceManager.GetString("LagerverwaltungFürRechnungenIstDiesOptionAktiviertDannWirdBeiRechnungenDerLagerbestandAngepasst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lagerverwaltung für Wareneingang: Ist dies Option aktiviert, dann wird bei Wareneingang der Lagerbestand angepasst ähnelt.
        /// </summary>
        public static string LagerverwaltungFürWareneingangIstDiesOptionAktiviertDannWirdBeiWareneingangDerLagerbestandAngepasst {
            get {
                return ResourceManager.GetString("LagerverwaltungFürWareneingangIstDiesOptionAktiviertDannWirdBeiWareneingangDerLagerbestandAng" +
                        "epasst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lager verwenden ähnelt.
        /// </summary>
        public static string LagerVerwenden {
            get {
                return ResourceManager.GetString("LagerVerwenden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Land ähnelt.
        /// </summary>
        public static string Land {
            get {
                return ResourceManager.GetString("Land", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Layout ähnelt.
        /// </summary>
        public static string Layout {
            get {
                return ResourceManager.GetString("Layout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Layout Schrift und Schriftgröße ähnelt.
        /// </summary>
        public static string LayoutSchriftUndSchriftgröße {
            get {
                return ResourceManager.GetString("LayoutSchriftUndSchriftgröße", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Legen Sie die Standard-Schrift fest: Neue Texte werden mit dieser Schrift erstellt. Diese sollte zu den Vorlagen passen. Der Werkstandard ist Verdana. ähnelt.
        /// </summary>
        public static string LegenSieDieStandardSchriftFestNeueTexteWerdenMitDieserSchriftErstelltDieseSollteZuDenVorlagenPassenDerWerkstandardIstVerdana {
            get {
                return ResourceManager.GetString("LegenSieDieStandardSchriftFestNeueTexteWerdenMitDieserSchriftErstelltDieseSollteZuDenVorlag" +
                        "enPassenDerWerkstandardIstVerdana", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Legen Sie die Standard-Schriftgröße fest. Diese sollte zu den Vorlagen passen. Der Werkstandard ist Verdana. ähnelt.
        /// </summary>
        public static string LegenSieDieStandardSchriftgrößeFestDieseSollteZuDenVorlagenPassenDerWerkstandardIstVerdana {
            get {
                return ResourceManager.GetString("LegenSieDieStandardSchriftgrößeFestDieseSollteZuDenVorlagenPassenDerWerkstandardIstVerdana", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die LeistungsdatumText ähnelt.
        /// </summary>
        public static string LeistungsdatumText {
            get {
                return ResourceManager.GetString("LeistungsdatumText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lieferantennummer ähnelt.
        /// </summary>
        public static string Lieferantennummer {
            get {
                return ResourceManager.GetString("Lieferantennummer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lieferbedingungen ähnelt.
        /// </summary>
        public static string Lieferbedingungen {
            get {
                return ResourceManager.GetString("Lieferbedingungen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Links ähnelt.
        /// </summary>
        public static string Links {
            get {
                return ResourceManager.GetString("Links", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die LocaleConnection ähnelt.
        /// </summary>
        public static string LocalDBConnection {
            get {
                return ResourceManager.GetString("LocalDBConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die LocalDB Einstellungen ähnelt.
        /// </summary>
        public static string LocalDBEinstellungen {
            get {
                return ResourceManager.GetString("LocalDBEinstellungen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die LocalDB verwenden ähnelt.
        /// </summary>
        public static string LocalDBVerwenden {
            get {
                return ResourceManager.GetString("LocalDBVerwenden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Logo ähnelt.
        /// </summary>
        public static string Logo {
            get {
                return ResourceManager.GetString("Logo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mahngebühr ähnelt.
        /// </summary>
        public static string Mahngebühr {
            get {
                return ResourceManager.GetString("Mahngebühr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mandant ähnelt.
        /// </summary>
        public static string Mandant {
            get {
                return ResourceManager.GetString("Mandant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mandantenname in Sicherung ähnelt.
        /// </summary>
        public static string MandantennamenInSicherung {
            get {
                return ResourceManager.GetString("MandantennamenInSicherung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mandantenname in Sicherung aufnehmen? ähnelt.
        /// </summary>
        public static string MandantennamenInSicherungAufnehmen {
            get {
                return ResourceManager.GetString("MandantennamenInSicherungAufnehmen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Maximalbestand ähnelt.
        /// </summary>
        public static string Maximalbestand {
            get {
                return ResourceManager.GetString("Maximalbestand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Menge Nachkommastellen ähnelt.
        /// </summary>
        public static string MengeNachkommastellen {
            get {
                return ResourceManager.GetString("MengeNachkommastellen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Minimalbestand ähnelt.
        /// </summary>
        public static string Minimalbestand {
            get {
                return ResourceManager.GetString("Minimalbestand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Namen und Nummern ähnelt.
        /// </summary>
        public static string NamenUndNummern {
            get {
                return ResourceManager.GetString("NamenUndNummern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Netzwerk einrichten ähnelt.
        /// </summary>
        public static string NetzwerkEinrichten {
            get {
                return ResourceManager.GetString("NetzwerkEinrichten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Netzwerk Einstellungen ähnelt.
        /// </summary>
        public static string NetzwerkEinstellungen {
            get {
                return ResourceManager.GetString("NetzwerkEinstellungen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neue E-Mail ähnelt.
        /// </summary>
        public static string NeueEMail {
            get {
                return ResourceManager.GetString("NeueEMail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neuer Extratext ähnelt.
        /// </summary>
        public static string NeuerExtratext {
            get {
                return ResourceManager.GetString("NeuerExtratext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neuer Haupttext ähnelt.
        /// </summary>
        public static string NeuerHaupttext {
            get {
                return ResourceManager.GetString("NeuerHaupttext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neuer Kopftext ähnelt.
        /// </summary>
        public static string NeuerKopftext {
            get {
                return ResourceManager.GetString("NeuerKopftext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neuer Schlusstext ähnelt.
        /// </summary>
        public static string NeuerSchlusstext {
            get {
                return ResourceManager.GetString("NeuerSchlusstext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nur Produkt des Lieferanten anzeigen ähnelt.
        /// </summary>
        public static string NurProduktDesLieferantenAnzeigen {
            get {
                return ResourceManager.GetString("NurProduktDesLieferantenAnzeigen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nur Vorlagen ähnelt.
        /// </summary>
        public static string NurVorlagen {
            get {
                return ResourceManager.GetString("NurVorlagen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Offene Aufträge ähnelt.
        /// </summary>
        public static string OffeneAufträge {
            get {
                return ResourceManager.GetString("OffeneAufträge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Offenen Forderungen ähnelt.
        /// </summary>
        public static string OffenenForderungen {
            get {
                return ResourceManager.GetString("OffenenForderungen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ort ähnelt.
        /// </summary>
        public static string Ort {
            get {
                return ResourceManager.GetString("Ort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Password ähnelt.
        /// </summary>
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Persönliche Anrede im EMail verwenden ähnelt.
        /// </summary>
        public static string PersönlicheAnredeImEMailVerwenden {
            get {
                return ResourceManager.GetString("PersönlicheAnredeImEMailVerwenden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Persönliche Anreden ähnelt.
        /// </summary>
        public static string PersönlicheAnreden {
            get {
                return ResourceManager.GetString("PersönlicheAnreden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pfad ähnelt.
        /// </summary>
        public static string Pfad {
            get {
                return ResourceManager.GetString("Pfad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pfad zur Datenbank (nur CyriVel 2). ähnelt.
        /// </summary>
        public static string PfadZurDatenbankNurSelroLor {
            get {
                return ResourceManager.GetString("PfadZurDatenbankNurSelroLor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PLZ ähnelt.
        /// </summary>
        public static string PLZ {
            get {
                return ResourceManager.GetString("PLZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PostfachAbteilung ähnelt.
        /// </summary>
        public static string PostfachAbteilung {
            get {
                return ResourceManager.GetString("PostfachAbteilung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preis Nachkommastellen ähnelt.
        /// </summary>
        public static string PreisNachkommastellen {
            get {
                return ResourceManager.GetString("PreisNachkommastellen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Preview ähnelt.
        /// </summary>
        public static string Preview {
            get {
                return ResourceManager.GetString("Preview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Privat Konten ähnelt.
        /// </summary>
        public static string PrivatKonten {
            get {
                return ResourceManager.GetString("PrivatKonten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Produkt Felder ähnelt.
        /// </summary>
        public static string ProduktFelder {
            get {
                return ResourceManager.GetString("ProduktFelder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Provisionen+Gutschriften ähnelt.
        /// </summary>
        public static string ProvisionenGutschriften {
            get {
                return ResourceManager.GetString("ProvisionenGutschriften", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die prüfw. ähnelt.
        /// </summary>
        public static string Prüfw {
            get {
                return ResourceManager.GetString("Prüfw", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rechnung2Test ähnelt.
        /// </summary>
        public static string Rechnung2Test {
            get {
                return ResourceManager.GetString("Rechnung2Test", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rechnung3Test ähnelt.
        /// </summary>
        public static string Rechnung3Test {
            get {
                return ResourceManager.GetString("Rechnung3Test", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rechnung4Test ähnelt.
        /// </summary>
        public static string Rechnung4Test {
            get {
                return ResourceManager.GetString("Rechnung4Test", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rechts ähnelt.
        /// </summary>
        public static string Rechts {
            get {
                return ResourceManager.GetString("Rechts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Registrierkasse in Betrieb nehmen? ähnelt.
        /// </summary>
        public static string RegistrierkasseInBetriebNehmen {
            get {
                return ResourceManager.GetString("RegistrierkasseInBetriebNehmen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Restore database is not possible in demo version ähnelt.
        /// </summary>
        public static string RestoreDatabaseInDemo {
            get {
                return ResourceManager.GetString("RestoreDatabaseInDemo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sachbearbeiter ähnelt.
        /// </summary>
        public static string Sachbearbeiter {
            get {
                return ResourceManager.GetString("Sachbearbeiter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sachbearbeiter (Format) ähnelt.
        /// </summary>
        public static string SachbearbeiterFormat {
            get {
                return ResourceManager.GetString("SachbearbeiterFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SchlusstextSchlusstextSchlusstext ähnelt.
        /// </summary>
        public static string SchlusstextSchlusstextSchlusstext {
            get {
                return ResourceManager.GetString("SchlusstextSchlusstextSchlusstext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schrift ähnelt.
        /// </summary>
        public static string Schrift {
            get {
                return ResourceManager.GetString("Schrift", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Selber Pfad ähnelt.
        /// </summary>
        public static string SelberPfad {
            get {
                return ResourceManager.GetString("SelberPfad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Selber Pfad. Wählen Sie einen anderen Pfad im Programmordner. ähnelt.
        /// </summary>
        public static string SelberPfadWählenSieEinenAnderenPfad {
            get {
                return ResourceManager.GetString("SelberPfadWählenSieEinenAnderenPfad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ServerAddress ähnelt.
        /// </summary>
        public static string ServerAddress {
            get {
                return ResourceManager.GetString("ServerAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Setzen Sie den Pfad der Sicherung auf die Standardeinstellung zurück. ähnelt.
        /// </summary>
        public static string SetzenSieDenPfadDerSicherungAufDieStandardeinstellungZurück {
            get {
                return ResourceManager.GetString("SetzenSieDenPfadDerSicherungAufDieStandardeinstellungZurück", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Setzt den Pfad zum Vorlagenverzeichnis auf die Standardeinstellung zurück. ähnelt.
        /// </summary>
        public static string SetztDenPfadZumVorlagenverzeichnisAufDieStandardeinstellungZurück {
            get {
                return ResourceManager.GetString("SetztDenPfadZumVorlagenverzeichnisAufDieStandardeinstellungZurück", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sicherungen Pfad zum Verzeichnis ähnelt.
        /// </summary>
        public static string SicherungenPfadZumVerzeichnis {
            get {
                return ResourceManager.GetString("SicherungenPfadZumVerzeichnis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SignaturSerial ähnelt.
        /// </summary>
        public static string SignaturSerial {
            get {
                return ResourceManager.GetString("SignaturSerial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Soll das Layout beim Starten des Programmes wieder hergestellt werden.
        ///
        ///Wenn es zu Problem mit der Anzeige kommt, kann man diese Option deaktivieren. ähnelt.
        /// </summary>
        public static string SollDasLayoutBeimStartenDesProgrammesWiederHergestelltWerdenWennEsZuProblemMitDerAnzeigeKommtKannManDieseOptionDeaktivierenDannWirdDasLayoutMitDenWerkseinstellungenGestartet {
            get {
                return ResourceManager.GetString("SollDasLayoutBeimStartenDesProgrammesWiederHergestelltWerdenWennEsZuProblemMitDerAnzeigeKom" +
                        "mtKannManDieseOptionDeaktivierenDannWirdDasLayoutMitDenWerkseinstellungenGestartet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Soll das Währungssymbol links oder rechts vom Betrag stehen? ähnelt.
        /// </summary>
        public static string SollDasWährungssymbolLinksOderRechtsVomBetragStehen {
            get {
                return ResourceManager.GetString("SollDasWährungssymbolLinksOderRechtsVomBetragStehen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Soll der Mandantenname im Namen der Sicherung aufscheinen? ähnelt.
        /// </summary>
        public static string SollDerMandantennameImNamenDerSicherungAufscheinen {
            get {
                return ResourceManager.GetString("SollDerMandantennameImNamenDerSicherungAufscheinen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sollen AGBs aus dem gewähltem Pfad in Emails automatisch angefügt werden? Falls? Ja spezifizieren Sie den Pfad zu den Email. Und lassen den Namen des Emailtextes mit AGB enden. ähnelt.
        /// </summary>
        public static string SollenAGBsAusDemGewähltenPfadInEmailsAutomatischAngefügtWerdenFallsJaSpezifizierenDenPfadZuDenEmailUndLassenDenNamenDesEmailtextesMitAgbEnden {
            get {
                return ResourceManager.GetString("SollenAGBsAusDemGewähltenPfadInEmailsAutomatischAngefügtWerdenFallsJaSpezifizierenDenPfadZu" +
                        "DenEmailUndLassenDenNamenDesEmailtextesMitAgbEnden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sollen das Layout gespeichert werden? Das ist z.B. die Anordung der Spalten in den Übersichten, die Sortierfolge. ähnelt.
        /// </summary>
        public static string SollenDasLayoutGespeichertWerdenDasIstZBDieAnordungDerSpaltenInDenÜbersichtenDieSortierfolge {
            get {
                return ResourceManager.GetString("SollenDasLayoutGespeichertWerdenDasIstZBDieAnordungDerSpaltenInDenÜbersichtenDieSortierfolge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sollen nur die Produkt des gewähltem Lieferanten Anzegeit werden? Falls? Nein- dann stehen alle Produkt bei den Bestellungen zur Verfügung. ähnelt.
        /// </summary>
        public static string SollenNurDieProduktDesGewähltenLieferantenAnzegeitWerdenFallsNeinDannStehenAlleProduktBeiDenBestellungenZurVerfügung {
            get {
                return ResourceManager.GetString("SollenNurDieProduktDesGewähltenLieferantenAnzegeitWerdenFallsNeinDannStehenAlleProduktBeiDe" +
                        "nBestellungenZurVerfügung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sollen Preise für Firmen oder Private aus der Artikelverwaltung verwendet werden? Falls? Nein- dann wird der  Standardpreis des Artikels verwendet. Falls? Ja- der Preis für Firmen oder Private falls hinterlegt. ähnelt.
        /// </summary>
        public static string SollenPreiseFürFirmenOderPrivateAusDerArtikelverwaltungVerwendetWerdenFallsNeinDannWirdDerStandardpreisDesArtikelsVerwendetFallsJaDerPreisFürFirmenOderPrivateFallsHinterlegt {
            get {
                return ResourceManager.GetString("SollenPreiseFürFirmenOderPrivateAusDerArtikelverwaltungVerwendetWerdenFallsNeinDannWirdDerS" +
                        "tandardpreisDesArtikelsVerwendetFallsJaDerPreisFürFirmenOderPrivateFallsHinterlegt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sonstige Anrede ähnelt.
        /// </summary>
        public static string SonstigeAnrede {
            get {
                return ResourceManager.GetString("SonstigeAnrede", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sonstige Erlöse ähnelt.
        /// </summary>
        public static string SonstigeErlöse {
            get {
                return ResourceManager.GetString("SonstigeErlöse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SorryRN This function just available for SQLCE Database in Demo version! ähnelt.
        /// </summary>
        public static string SorryRNThisFunctionJustAvailableForSQLCEDatabaseInDemoVersion {
            get {
                return ResourceManager.GetString("SorryRNThisFunctionJustAvailableForSQLCEDatabaseInDemoVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Spezial Sortierung ähnelt.
        /// </summary>
        public static string SpezialSortierung {
            get {
                return ResourceManager.GetString("SpezialSortierung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SQL Server Einstellungen ähnelt.
        /// </summary>
        public static string SQLServerEinstellungen {
            get {
                return ResourceManager.GetString("SQLServerEinstellungen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SQL Server verwenden ähnelt.
        /// </summary>
        public static string SQLServerVerwenden {
            get {
                return ResourceManager.GetString("SQLServerVerwenden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die SQL Server-Zugangsdaten Datei ähnelt.
        /// </summary>
        public static string SqlServerZugangsdatenDatei {
            get {
                return ResourceManager.GetString("SqlServerZugangsdatenDatei", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Standard USt. ähnelt.
        /// </summary>
        public static string StandardUSt {
            get {
                return ResourceManager.GetString("StandardUSt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stellen Sie sicher, dass die Datenbank existiert und Sie die volle Schreib- und Leserechte besitzen. ähnelt.
        /// </summary>
        public static string StellenSieSicherDassDieDatenbankExistiertUndSieDieVolleSchreibUndLeseRechteBesitzen {
            get {
                return ResourceManager.GetString("StellenSieSicherDassDieDatenbankExistiertUndSieDieVolleSchreibUndLeseRechteBesitzen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die St.Nr.Steuernummer ähnelt.
        /// </summary>
        public static string StNrSteuernummer {
            get {
                return ResourceManager.GetString("StNrSteuernummer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UID Umsatzsteueridentifikationsnumme ähnelt.
        /// </summary>
        public static string UIDUmsatzsteueridentifikationsnummer {
            get {
                return ResourceManager.GetString("UIDUmsatzsteueridentifikationsnummer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Umsatzzähler ähnelt.
        /// </summary>
        public static string Umsatzzähler {
            get {
                return ResourceManager.GetString("Umsatzzähler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Upgrade ähnelt.
        /// </summary>
        public static string Upgrade {
            get {
                return ResourceManager.GetString("Upgrade", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die User ID ähnelt.
        /// </summary>
        public static string UserID {
            get {
                return ResourceManager.GetString("UserID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USt 1 ähnelt.
        /// </summary>
        public static string USt1 {
            get {
                return ResourceManager.GetString("USt1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USt 10 ähnelt.
        /// </summary>
        public static string USt10 {
            get {
                return ResourceManager.GetString("USt10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USt 11 ähnelt.
        /// </summary>
        public static string USt11 {
            get {
                return ResourceManager.GetString("USt11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USt 12 ähnelt.
        /// </summary>
        public static string USt12 {
            get {
                return ResourceManager.GetString("USt12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USt 13 ähnelt.
        /// </summary>
        public static string USt13 {
            get {
                return ResourceManager.GetString("USt13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USt 2 ähnelt.
        /// </summary>
        public static string USt2 {
            get {
                return ResourceManager.GetString("USt2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USt 3 ähnelt.
        /// </summary>
        public static string USt3 {
            get {
                return ResourceManager.GetString("USt3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USt 4 ähnelt.
        /// </summary>
        public static string USt4 {
            get {
                return ResourceManager.GetString("USt4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USt 5 ähnelt.
        /// </summary>
        public static string USt5 {
            get {
                return ResourceManager.GetString("USt5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USt 6 ähnelt.
        /// </summary>
        public static string USt6 {
            get {
                return ResourceManager.GetString("USt6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USt 7 ähnelt.
        /// </summary>
        public static string USt7 {
            get {
                return ResourceManager.GetString("USt7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USt 8 ähnelt.
        /// </summary>
        public static string USt8 {
            get {
                return ResourceManager.GetString("USt8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USt 9 ähnelt.
        /// </summary>
        public static string USt9 {
            get {
                return ResourceManager.GetString("USt9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USt allgemeiner ähnelt.
        /// </summary>
        public static string UStAllgemeiner {
            get {
                return ResourceManager.GetString("UStAllgemeiner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USt Befreiungstext ähnelt.
        /// </summary>
        public static string UStBefreiungsText {
            get {
                return ResourceManager.GetString("UStBefreiungsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UStBefreiungsText1 ähnelt.
        /// </summary>
        public static string UStBefreiungsText1 {
            get {
                return ResourceManager.GetString("UStBefreiungsText1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USt Befreiungstext2 ähnelt.
        /// </summary>
        public static string UStBefreiungsText2 {
            get {
                return ResourceManager.GetString("UStBefreiungsText2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UStBefreiungsText3 ähnelt.
        /// </summary>
        public static string UStBefreiungsText3 {
            get {
                return ResourceManager.GetString("UStBefreiungsText3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UStBefreiungsText4 ähnelt.
        /// </summary>
        public static string UStBefreiungsText4 {
            get {
                return ResourceManager.GetString("UStBefreiungsText4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USt Befreiungstext5 ähnelt.
        /// </summary>
        public static string UStBefreiungsText5 {
            get {
                return ResourceManager.GetString("UStBefreiungsText5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USt Befreiungstexte ähnelt.
        /// </summary>
        public static string UStBefreiungsTexte {
            get {
                return ResourceManager.GetString("UStBefreiungsTexte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USt Werte ähnelt.
        /// </summary>
        public static string UStWerte {
            get {
                return ResourceManager.GetString("UStWerte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verbindlichkeiten+Gutschriften ähnelt.
        /// </summary>
        public static string VerbindlichkeitenGutschriften {
            get {
                return ResourceManager.GetString("VerbindlichkeitenGutschriften", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verrechne USt. ähnelt.
        /// </summary>
        public static string VerrechneUSt {
            get {
                return ResourceManager.GetString("VerrechneUSt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Version der Datenbank ähnelt.
        /// </summary>
        public static string VersionDerDatenbank {
            get {
                return ResourceManager.GetString("VersionDerDatenbank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Versionen und Module ähnelt.
        /// </summary>
        public static string VersionenUndModule {
            get {
                return ResourceManager.GetString("VersionenUndModule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verwenden ähnelt.
        /// </summary>
        public static string Verwenden {
            get {
                return ResourceManager.GetString("Verwenden", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verzugszinsen ähnelt.
        /// </summary>
        public static string Verzugszinsen {
            get {
                return ResourceManager.GetString("Verzugszinsen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die von Textvorlagen ähnelt.
        /// </summary>
        public static string VonTextvorlagen {
            get {
                return ResourceManager.GetString("VonTextvorlagen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorlage für die Mahnungen ähnelt.
        /// </summary>
        public static string VorlageFürDieMahnungen {
            get {
                return ResourceManager.GetString("VorlageFürDieMahnungen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorlagen ähnelt.
        /// </summary>
        public static string Vorlagen {
            get {
                return ResourceManager.GetString("Vorlagen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorlagen für Entnahmen und Einlagen. Pfad zum Verzeichnis ähnelt.
        /// </summary>
        public static string VorlagenFürEntnahmenUndEinlagenPfadZumVerzeichnis {
            get {
                return ResourceManager.GetString("VorlagenFürEntnahmenUndEinlagenPfadZumVerzeichnis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorlagen Pfad zum Verzeichnis ähnelt.
        /// </summary>
        public static string VorlagenPfadZumVerzeichnis {
            get {
                return ResourceManager.GetString("VorlagenPfadZumVerzeichnis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorsteuer. ähnelt.
        /// </summary>
        public static string Vorsteuer {
            get {
                return ResourceManager.GetString("Vorsteuer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wählen Sie hier den Pfad zum Verzeichnis, in dem sich Ihre Vorlagen und Reports befinden, falls Sie im Netzwerk arbeiten. Ansonsten lassen Sie das Feld Leer. ähnelt.
        /// </summary>
        public static string WählenSieHierDenPfadZumVerzeichnisInDemSichIhreVorlagenUndReportsBefindenFallsSieImNetzwerkArbeitenAnsonstenLassenSieDasFeldLeer {
            get {
                return ResourceManager.GetString("WählenSieHierDenPfadZumVerzeichnisInDemSichIhreVorlagenUndReportsBefindenFallsSieImNetzwerk" +
                        "ArbeitenAnsonstenLassenSieDasFeldLeer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wählen Sie hier den Pfad zum Verzeichnis, in dem Sie gewöhnlich Ihre Sicherungen speichen wollen. ähnelt.
        /// </summary>
        public static string WählenSieHierDenPfadZumVerzeichnisInDemSieGewöhnlichIhreSicherungenSpeichenWollen {
            get {
                return ResourceManager.GetString("WählenSieHierDenPfadZumVerzeichnisInDemSieGewöhnlichIhreSicherungenSpeichenWollen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wählen Sie hier den Pfad zur Datenbankdatei SelroLorDatabase.sdf, falls Sie im Netzwerk arbeiten. Ansonsten lassen Sie das Feld Leer. ähnelt.
        /// </summary>
        public static string WählenSieHierDenPfadZurDatenbankdateiSelroLorDatabaseSdfFallsSieImNetzwerkArbeitenAnsonstenLassenSieDasFeldLeer {
            get {
                return ResourceManager.GetString("WählenSieHierDenPfadZurDatenbankdateiSelroLorDatabaseSdfFallsSieImNetzwerkArbeitenAnsonste" +
                        "nLassenSieDasFeldLeer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Währung ähnelt.
        /// </summary>
        public static string Währung {
            get {
                return ResourceManager.GetString("Währung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Währung 2 ähnelt.
        /// </summary>
        public static string Währung2 {
            get {
                return ResourceManager.GetString("Währung2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Währungssymbol ähnelt.
        /// </summary>
        public static string Währungssymbol {
            get {
                return ResourceManager.GetString("Währungssymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die \Wenn Sie Währung oder Kultur ändern, sollten Sie CyriVel neu starten!. ähnelt.
        /// </summary>
        public static string WennSieWährungOderKulturÄndernSolltenSieCyriVelNeuStarten {
            get {
                return ResourceManager.GetString("WennSieWährungOderKulturÄndernSolltenSieCyriVelNeuStarten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wollen Sie bestehende Datenbank überschreiben? \n\nPfad: ähnelt.
        /// </summary>
        public static string WollenSieBestehendeDatenbankÜberschreibenRNRNPfadRN {
            get {
                return ResourceManager.GetString("WollenSieBestehendeDatenbankÜberschreibenRNRNPfadRN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wollen Sie die bestehende Datenbank überscheiben? ähnelt.
        /// </summary>
        public static string WollenSieDieBestehendeDatenbankÜberscheibenRN {
            get {
                return ResourceManager.GetString("WollenSieDieBestehendeDatenbankÜberscheibenRN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wollen Sie mit der neuen Datenbank arbeiten ähnelt.
        /// </summary>
        public static string WollenSieMitDerNeuenDatenbankArbeiten {
            get {
                return ResourceManager.GetString("WollenSieMitDerNeuenDatenbankArbeiten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zahl 1 ähnelt.
        /// </summary>
        public static string Zahl1 {
            get {
                return ResourceManager.GetString("Zahl1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zahl 2 ähnelt.
        /// </summary>
        public static string Zahl2 {
            get {
                return ResourceManager.GetString("Zahl2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zahl 3 ähnelt.
        /// </summary>
        public static string Zahl3 {
            get {
                return ResourceManager.GetString("Zahl3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zahl 4 ähnelt.
        /// </summary>
        public static string Zahl4 {
            get {
                return ResourceManager.GetString("Zahl4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zahl 5 ähnelt.
        /// </summary>
        public static string Zahl5 {
            get {
                return ResourceManager.GetString("Zahl5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zahlungsmittel ähnelt.
        /// </summary>
        public static string Zahlungsmittel {
            get {
                return ResourceManager.GetString("Zahlungsmittel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zahlungsziel ähnelt.
        /// </summary>
        public static string Zahlungsziel {
            get {
                return ResourceManager.GetString("Zahlungsziel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zda ID ähnelt.
        /// </summary>
        public static string ZdaID {
            get {
                return ResourceManager.GetString("ZdaID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die zur Registrierkasse ähnelt.
        /// </summary>
        public static string ZurRegistrierkasse {
            get {
                return ResourceManager.GetString("ZurRegistrierkasse", resourceCulture);
            }
        }
    }
}
