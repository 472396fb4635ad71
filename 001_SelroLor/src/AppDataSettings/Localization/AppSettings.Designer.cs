namespace SelroLor.AppDataSettings.Localization {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde mit Hilfe der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen hinzuzufügen bzw. zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AppSettings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppSettings() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelroLor.AppDataSettings.Localization.AppSettings", typeof(AppSettings).Assembly);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die Angebot ähnelt.
        /// </summary>
        public static string AngebottextPrefix {
            get {
                return ResourceManager.GetString("AngebottextPrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Herr/Frau ähnelt.
        /// </summary>
        public static string AnredeDefault {
            get {
                return ResourceManager.GetString("AnredeDefault", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frau ähnelt.
        /// </summary>
        public static string AnredeFrau {
            get {
                return ResourceManager.GetString("AnredeFrau", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Herr ähnelt.
        /// </summary>
        public static string AnredeMann {
            get {
                return ResourceManager.GetString("AnredeMann", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 8125 ähnelt.
        /// </summary>
        public static string AppSettings_KontenplanErtragskontoAusland0Prozent_Umsatzerlöse0Export {
            get {
                return ResourceManager.GetString("AppSettings_KontenplanErtragskontoAusland0Prozent_Umsatzerlöse0Export", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Auftrag ähnelt.
        /// </summary>
        public static string AuftragtextPrefix {
            get {
                return ResourceManager.GetString("AuftragtextPrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 0 ähnelt.
        /// </summary>
        public static string AusgabenImportGKonto {
            get {
                return ResourceManager.GetString("AusgabenImportGKonto", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 0 ähnelt.
        /// </summary>
        public static string AusgabenImportKategorieErl {
            get {
                return ResourceManager.GetString("AusgabenImportKategorieErl", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 2100 ähnelt.
        /// </summary>
        public static string AusgabenImportKonto {
            get {
                return ResourceManager.GetString("AusgabenImportKonto", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 4900 ähnelt.
        /// </summary>
        public static string AusgabenImportKontoErl {
            get {
                return ResourceManager.GetString("AusgabenImportKontoErl", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bar ähnelt.
        /// </summary>
        public static string BarBankomatKreditkarte {
            get {
                return ResourceManager.GetString("BarBankomatKreditkarte", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Belgien ähnelt.
        /// </summary>
        public static string Belgien {
            get {
                return ResourceManager.GetString("Belgien", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Berechtigtes interesse des Verantwortlichen ähnelt.
        /// </summary>
        public static string BerechtigtesInteresseDesVerantwortlichen {
            get {
                return ResourceManager.GetString("BerechtigtesInteresseDesVerantwortlichen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Berechtigtes interesse Dritter ähnelt.
        /// </summary>
        public static string BerechtigtesInteresseDritter {
            get {
                return ResourceManager.GetString("BerechtigtesInteresseDritter", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestellung ähnelt.
        /// </summary>
        public static string BestellungNameVorlagePrefix {
            get {
                return ResourceManager.GetString("BestellungNameVorlagePrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Brief ähnelt.
        /// </summary>
        public static string BriefNameVorlagePrefix {
            get {
                return ResourceManager.GetString("BriefNameVorlagePrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bulgarien ähnelt.
        /// </summary>
        public static string Bulgarien {
            get {
                return ResourceManager.GetString("Bulgarien", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die d ähnelt.
        /// </summary>
        public static string d {
            get {
                return ResourceManager.GetString("d", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dänemark ähnelt.
        /// </summary>
        public static string Dänemark {
            get {
                return ResourceManager.GetString("Dänemark", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deutschland ähnelt.
        /// </summary>
        public static string Deutschland {
            get {
                return ResourceManager.GetString("Deutschland", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eingang ähnelt.
        /// </summary>
        public static string Eingang {
            get {
                return ResourceManager.GetString("Eingang", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einwilligung vorhanden ähnelt.
        /// </summary>
        public static string EinwilligungVorhanden {
            get {
                return ResourceManager.GetString("EinwilligungVorhanden", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erfüllung einer rechtlichen Verpflichtung ähnelt.
        /// </summary>
        public static string ErfüllungEinerRechtlichenVerpflichtung {
            get {
                return ResourceManager.GetString("ErfüllungEinerRechtlichenVerpflichtung", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erfüllung eines Vertrags ähnelt.
        /// </summary>
        public static string ErfüllungEinesVertrags {
            get {
                return ResourceManager.GetString("ErfüllungEinesVertrags", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erledigen bis ähnelt.
        /// </summary>
        public static string ErledigenBis {
            get {
                return ResourceManager.GetString("ErledigenBis", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erste Mahnung ähnelt.
        /// </summary>
        public static string ErsteMahnung {
            get {
                return ResourceManager.GetString("ErsteMahnung", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Estland ähnelt.
        /// </summary>
        public static string Estland {
            get {
                return ResourceManager.GetString("Estland", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fällig am ähnelt.
        /// </summary>
        public static string FälligAm {
            get {
                return ResourceManager.GetString("FälligAm", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Finnland ähnelt.
        /// </summary>
        public static string Finnland {
            get {
                return ResourceManager.GetString("Finnland", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frankreich ähnelt.
        /// </summary>
        public static string Frankreich {
            get {
                return ResourceManager.GetString("Frankreich", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Frau ähnelt.
        /// </summary>
        public static string Frau {
            get {
                return ResourceManager.GetString("Frau", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Griechenland ähnelt.
        /// </summary>
        public static string Griechenland {
            get {
                return ResourceManager.GetString("Griechenland", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gültig bis ähnelt.
        /// </summary>
        public static string GültigBis {
            get {
                return ResourceManager.GetString("GültigBis", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gutschrift ähnelt.
        /// </summary>
        public static string GutschrifttextPrefix {
            get {
                return ResourceManager.GetString("GutschrifttextPrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Herr ähnelt.
        /// </summary>
        public static string Herr {
            get {
                return ResourceManager.GetString("Herr", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Herr/Frau ähnelt.
        /// </summary>
        public static string HerrFrau {
            get {
                return ResourceManager.GetString("HerrFrau", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ing, Mag, DrDI ähnelt.
        /// </summary>
        public static string IngMagDrDI {
            get {
                return ResourceManager.GetString("IngMagDrDI", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Irland ähnelt.
        /// </summary>
        public static string Irland {
            get {
                return ResourceManager.GetString("Irland", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Italien ähnelt.
        /// </summary>
        public static string Italien {
            get {
                return ResourceManager.GetString("Italien", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kassa ähnelt.
        /// </summary>
        public static string Kassa {
            get {
                return ResourceManager.GetString("Kassa", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 9000 ähnelt.
        /// </summary>
        public static string KontenplanAnfangBuchungen {
            get {
                return ResourceManager.GetString("KontenplanAnfangBuchungen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 3050 ähnelt.
        /// </summary>
        public static string KontenplanAnzahlungenBestellungen {
            get {
                return ResourceManager.GetString("KontenplanAnzahlungenBestellungen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 7000 ähnelt.
        /// </summary>
        public static string KontenplanAusgaben {
            get {
                return ResourceManager.GetString("KontenplanAusgaben", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 4000 ähnelt.
        /// </summary>
        public static string KontenplanErtragskont {
            get {
                return ResourceManager.GetString("KontenplanErtragskont", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 4150 ähnelt.
        /// </summary>
        public static string KontenplanErtragskontoAusland0Prozent {
            get {
                return ResourceManager.GetString("KontenplanErtragskontoAusland0Prozent", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 4195 ähnelt.
        /// </summary>
        public static string KontenplanErtragskontoEu0Prozent {
            get {
                return ResourceManager.GetString("KontenplanErtragskontoEu0Prozent", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 7690 ähnelt.
        /// </summary>
        public static string KontenplanGebühr {
            get {
                return ResourceManager.GetString("KontenplanGebühr", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 7630 ähnelt.
        /// </summary>
        public static string KontenplanGutschrift {
            get {
                return ResourceManager.GetString("KontenplanGutschrift", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 1590 ähnelt.
        /// </summary>
        public static string KontenplanOffeneForderung {
            get {
                return ResourceManager.GetString("KontenplanOffeneForderung", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 0 ähnelt.
        /// </summary>
        public static string KontenplanPrivat {
            get {
                return ResourceManager.GetString("KontenplanPrivat", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 3060 ähnelt.
        /// </summary>
        public static string KontenplanSonstigeErtragskonto {
            get {
                return ResourceManager.GetString("KontenplanSonstigeErtragskonto", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 3500 ähnelt.
        /// </summary>
        public static string KontenplanUmsatzsteuer {
            get {
                return ResourceManager.GetString("KontenplanUmsatzsteuer", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 3630 ähnelt.
        /// </summary>
        public static string KontenplanVerbindlichkeitGutschrift {
            get {
                return ResourceManager.GetString("KontenplanVerbindlichkeitGutschrift", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 4700 ähnelt.
        /// </summary>
        public static string KontenplanVorsteuer {
            get {
                return ResourceManager.GetString("KontenplanVorsteuer", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 2800 ähnelt.
        /// </summary>
        public static string KontenplanZahlungsmittel {
            get {
                return ResourceManager.GetString("KontenplanZahlungsmittel", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Netto,0,0%,USt-frei ähnelt.
        /// </summary>
        public static string Lands {
            get {
                return ResourceManager.GetString("Lands", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Leistungsdatum (Datum des Dokuments) ähnelt.
        /// </summary>
        public static string LeistungsdatumDatumDesDokuments {
            get {
                return ResourceManager.GetString("LeistungsdatumDatumDesDokuments", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lettland ähnelt.
        /// </summary>
        public static string Lettland {
            get {
                return ResourceManager.GetString("Lettland", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lieferschein ähnelt.
        /// </summary>
        public static string LieferscheintextPrefix {
            get {
                return ResourceManager.GetString("LieferscheintextPrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lieferung bis ähnelt.
        /// </summary>
        public static string LieferungBis {
            get {
                return ResourceManager.GetString("LieferungBis", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Litauen ähnelt.
        /// </summary>
        public static string Litauen {
            get {
                return ResourceManager.GetString("Litauen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Luxemburg ähnelt.
        /// </summary>
        public static string Luxemburg {
            get {
                return ResourceManager.GetString("Luxemburg", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mahnung ähnelt.
        /// </summary>
        public static string MahnungNameVorlagePrefix {
            get {
                return ResourceManager.GetString("MahnungNameVorlagePrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Malta ähnelt.
        /// </summary>
        public static string Malta {
            get {
                return ResourceManager.GetString("Malta", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MandantÜberschrift ähnelt.
        /// </summary>
        public static string MandantAnschrift {
            get {
                return ResourceManager.GetString("MandantAnschrift", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Email ähnelt.
        /// </summary>
        public static string MandantEmail {
            get {
                return ResourceManager.GetString("MandantEmail", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mandant-Land ähnelt.
        /// </summary>
        public static string MandantLand {
            get {
                return ResourceManager.GetString("MandantLand", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mandant-Name ähnelt.
        /// </summary>
        public static string MandantName {
            get {
                return ResourceManager.GetString("MandantName", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mandant-Ort ähnelt.
        /// </summary>
        public static string MandantOrt {
            get {
                return ResourceManager.GetString("MandantOrt", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mandant-PLZ ähnelt.
        /// </summary>
        public static string MandantPlz {
            get {
                return ResourceManager.GetString("MandantPlz", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tel ähnelt.
        /// </summary>
        public static string MandantTelefon {
            get {
                return ResourceManager.GetString("MandantTelefon", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die UID ähnelt.
        /// </summary>
        public static string MandantUid {
            get {
                return ResourceManager.GetString("MandantUid", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Niederlande ähnelt.
        /// </summary>
        public static string Niederlande {
            get {
                return ResourceManager.GetString("Niederlande", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OffenerAuftrag ähnelt.
        /// </summary>
        public static string OffenerAuftragNameVorlagePrefix {
            get {
                return ResourceManager.GetString("OffenerAuftragNameVorlagePrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Österreich ähnelt.
        /// </summary>
        public static string Österreich {
            get {
                return ResourceManager.GetString("Österreich", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Polen ähnelt.
        /// </summary>
        public static string Polen {
            get {
                return ResourceManager.GetString("Polen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Portugal ähnelt.
        /// </summary>
        public static string Portugal {
            get {
                return ResourceManager.GetString("Portugal", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die @5 Tage,@7 Tage,@14 Tage,@30 Tage ähnelt.
        /// </summary>
        public static string Prompt5Tage7Tage14Tage30Tage {
            get {
                return ResourceManager.GetString("Prompt5Tage7Tage14Tage30Tage", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rechnung  ähnelt.
        /// </summary>
        public static string Rechnung2textPrefix {
            get {
                return ResourceManager.GetString("Rechnung2textPrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rechnung  ähnelt.
        /// </summary>
        public static string Rechnung3textPrefix {
            get {
                return ResourceManager.GetString("Rechnung3textPrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rechnung  ähnelt.
        /// </summary>
        public static string Rechnung4textPrefix {
            get {
                return ResourceManager.GetString("Rechnung4textPrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rechnung ähnelt.
        /// </summary>
        public static string RechnungtextPrefix {
            get {
                return ResourceManager.GetString("RechnungtextPrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Registrierkasse ähnelt.
        /// </summary>
        public static string RegistrierkasseNameVorlage {
            get {
                return ResourceManager.GetString("RegistrierkasseNameVorlage", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 0 ähnelt.
        /// </summary>
        public static string RegKassenKontonummer {
            get {
                return ResourceManager.GetString("RegKassenKontonummer", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 0 ähnelt.
        /// </summary>
        public static string RegKassenKontonummerEntnahme {
            get {
                return ResourceManager.GetString("RegKassenKontonummerEntnahme", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 0 ähnelt.
        /// </summary>
        public static string RegKassenLastSelectedBezahlart {
            get {
                return ResourceManager.GetString("RegKassenLastSelectedBezahlart", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rumänien ähnelt.
        /// </summary>
        public static string Rumänien {
            get {
                return ResourceManager.GetString("Rumänien", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sachbearbeite ähnelt.
        /// </summary>
        public static string Sachbearbeite {
            get {
                return ResourceManager.GetString("Sachbearbeite", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schutz lebenswichtiger Interessen ähnelt.
        /// </summary>
        public static string SchutzLebenswichtigeInteressen {
            get {
                return ResourceManager.GetString("SchutzLebenswichtigeInteressen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schweden ähnelt.
        /// </summary>
        public static string Schweden {
            get {
                return ResourceManager.GetString("Schweden", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Slowakei ähnelt.
        /// </summary>
        public static string Slowakei {
            get {
                return ResourceManager.GetString("Slowakei", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Slowenien ähnelt.
        /// </summary>
        public static string Slowenien {
            get {
                return ResourceManager.GetString("Slowenien", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Spanien ähnelt.
        /// </summary>
        public static string Spanien {
            get {
                return ResourceManager.GetString("Spanien", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stück,Liter,Meter,Kg,Cm ähnelt.
        /// </summary>
        public static string StückLiterMeterKgCm {
            get {
                return ResourceManager.GetString("StückLiterMeterKgCm", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tschechische Republik ähnelt.
        /// </summary>
        public static string TschechischeRepublik {
            get {
                return ResourceManager.GetString("TschechischeRepublik", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Umsatzsteuerbefreiung gem 7 UStG ähnelt.
        /// </summary>
        public static string UmsatzsteuerbefreiungGem7UStG {
            get {
                return ResourceManager.GetString("UmsatzsteuerbefreiungGem7UStG", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ungarn ähnelt.
        /// </summary>
        public static string Ungarn {
            get {
                return ResourceManager.GetString("Ungarn", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vereinigtes Königreich ähnelt.
        /// </summary>
        public static string VereinigtesKönigreich {
            get {
                return ResourceManager.GetString("VereinigtesKönigreich", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wareneingang ähnelt.
        /// </summary>
        public static string WareneingangNameVorlagePrefix {
            get {
                return ResourceManager.GetString("WareneingangNameVorlagePrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zahlung Eingang ähnelt.
        /// </summary>
        public static string ZahlungEingang {
            get {
                return ResourceManager.GetString("ZahlungEingang", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zahlungserinnerung ähnelt.
        /// </summary>
        public static string Zahlungserinnerung {
            get {
                return ResourceManager.GetString("Zahlungserinnerung", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zypern ähnelt.
        /// </summary>
        public static string Zypern {
            get {
                return ResourceManager.GetString("Zypern", resourceCulture);
            }
        }
    }
}
