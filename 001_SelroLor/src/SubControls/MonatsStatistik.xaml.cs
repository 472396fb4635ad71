/*
 * Shows a month-by-month statistic of the documents in the DataContext and lets the user filter it
 * by document type, status, year and gross or net prices. The click handlers change the Selected*
 * fields, and some of them also write a user setting. Then they call Calculate, either directly or
 * through Refresh. Calculate filters and groups the documents and writes each month's count and
 * sum into twelve month hyperlinks and one total hyperlink. SetShowDokumentStatus then bolds the
 * active filter links. Clicking a month or the total stores a date range in
 * SelectedStartDate/SelectedEndDate and raises the bubbling OpenDokumentsEvent, so a parent
 * element can react to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.ComponentModel;

using Konfig=SelroLor.Konfig;
using Common=SelroLor.Konfig.Common;
using AppDataSettings = SelroLor.AppDataSettings;
using UserControls = SelroLor.UserControls;
using DAL = SelroLor.DAL;

namespace SelroLor.SubControls
{
    /// <summary>
    /// Interaktionslogik für MonatsStatistik.xaml
    /// </summary>
    public partial class MonatsStatistik
    {
        /// <summary>
        /// Set together with SelectedDokumentTyp by each document-type click handler; it is kept
        /// here beside the type and is not used in this class.
        /// </summary>
        internal UserControls.ControlType            SelectedControlType           = UserControls.ControlType.RechnungenControl;
        /// <summary>
        /// Compared as an int with Dokument.Typ in Calculate; only documents of this type are
        /// counted.
        /// </summary>
        public   Konfig.DokumentTyp                  SelectedDokumentTyp           = Konfig.DokumentTyp.Rechnung;
        /// <summary>
        /// A value of 0 disables the year filter in Calculate, and HyperlinkClick then falls back
        /// to the current year. Calculate may overwrite this value to match the years found in the
        /// data.
        /// </summary>
        public   int?                                SelectedYear                  = DateTime.Now.Year;
        /// <summary>
        /// Start of the range built by HyperlinkClick; it is always the first day of a month or of
        /// a year.
        /// </summary>
        public   DateTime?                           SelectedStartDate;
        /// <summary>
        /// Inclusive end of the range: HyperlinkClick subtracts one day from the exclusive end, so
        /// March 2015 ends on 31 March 2015.
        /// </summary>
        public   DateTime?                           SelectedEndDate;
        /// <summary>
        /// Reloaded from AppDataSettings.UserSettings.ShowStatistikBruttoPreise at the start of
        /// every Calculate, so setting only this field has no lasting effect.
        /// </summary>
        public   bool                                SelectedBruttoPreise;
        /// <summary>
        /// Null means the default status set (see Calculate). The user setting stores that case as
        /// -1, and Calculate turns -1 back into null.
        /// </summary>
        public   int?                                SelectedDokumentStatus;
        
        /// <summary>
        /// Bubbling routed event raised by HyperlinkClick. It carries only plain RoutedEventArgs,
        /// so handlers must read the range and type from this control's public fields.
        /// </summary>
        public static RoutedEvent OpenDokumentsEvent = EventManager.RegisterRoutedEvent("OpenDokumentsEvent", RoutingStrategy.Bubble, typeof(OpenDokumentsEventHandler), typeof(MonatsStatistik));
        public delegate void OpenDokumentsEventHandler(object pSender, RoutedEventArgs pE);
        /// <summary>
        /// CLR wrapper so handlers can be attached to the routed event with normal event syntax or
        /// in XAML.
        /// </summary>
        public event OpenDokumentsEventHandler OpenDokuments { add {AddHandler(OpenDokumentsEvent, value);} remove {RemoveHandler(OpenDokumentsEvent, value); } }
        
        public MonatsStatistik()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Skipped in the designer so that version settings are not read there; only the Standard
        /// version changes the UI, by hiding sbPremium.
        /// </summary>
        private void UserControlLoaded(object pSender, RoutedEventArgs pE)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            
            switch (AppDataSettings.VersionSettings.Version)
            {
                case AppDataSettings.VersionCodes.Demo:
                case AppDataSettings.VersionCodes.Free:
                    break;
                case AppDataSettings.VersionCodes.Standard:
                    sbPremium.Visibility = Visibility.Collapsed;
                    break;
                case AppDataSettings.VersionCodes.Mobile:
                case AppDataSettings.VersionCodes.Premium:
                case AppDataSettings.VersionCodes.Abo:
                case AppDataSettings.VersionCodes.Ultimate:
                    break;
            }
        }

        /// <summary>
        /// Rebuilds all month and total texts from DataContext. It does nothing unless DataContext
        /// is an IList of Dokument. Before filtering, it re-reads the gross/net and status choices
        /// from the user settings.
        /// </summary>
        private void Calculate()
        {
            var lDokumente = DataContext as IList<DAL.Dokument>;
            if (lDokumente == null) return;

            //if the documents are from different year, display them
            var lList = lDokumente.Where(vX => vX.Status != 200).GroupBy(vX => vX.Datum.ToNullYear()).Select(vG => vG.Key).ToList();
            // The year bar is shown if there are documents from two or more years, or only from
            // one year that is not the current year. If all documents are from the current year,
            // it stays hidden. Documents with status 200 are left out of this year list.
            if (lList.Count > 1 || lList.Count == 1 && lList[0] != DateTime.Now.Year)
            {
                spJahre.Visibility = Visibility.Visible;
                // Only the year links 2011–2019 exist; each one is shown only if that year appears
                // in lList.
                GetValue(lList, 2011, tbJahr2011);
                GetValue(lList, 2012, tbJahr2012);
                GetValue(lList, 2013, tbJahr2013);
                GetValue(lList, 2014, tbJahr2014);
                GetValue(lList, 2015, tbJahr2015);
                GetValue(lList, 2016, tbJahr2016);
                GetValue(lList, 2017, tbJahr2017);
                GetValue(lList, 2018, tbJahr2018);
                GetValue(lList, 2019, tbJahr2019);
                //if currently selected year is not in the list
                if (lList.All(pX => pX != SelectedYear))
                {
                    // GroupBy keeps keys in order of first appearance, so this picks the year of
                    // whichever group came last in the document list, not necessarily the highest
                    // year. Example: documents from 2016 then 2014, selected year 2019, gives
                    // 2014.
                    SelectedYear = lList[lList.Count - 1];
                }
            }
            else
            {
                // With an empty list, SelectedYear keeps its previous value.
                spJahre.Visibility = Visibility.Collapsed;
                //select the only year
                if (lList.Count == 1)
                {
                    // A single year that is not the current year is handled by the branch above;
                    // here lList can only hold the current year.
                    SelectedYear = lList[0];
                }
            }

            // Must be read before building lResult, because the month texts and the total use it.
            SelectedBruttoPreise = AppDataSettings.UserSettings.ShowStatistikBruttoPreise;

            // -1 in the settings maps to null, which selects the default status set below.
            SelectedDokumentStatus = AppDataSettings.UserSettings.ShowDokumentStatus == -1 ? null : AppDataSettings.UserSettings.ShowDokumentStatus;

            // With a status S selected, documents with status S or S+10 are accepted, e.g. 4
            // matches 4 and 14. With null, only statuses 1, 2, 4, 11, 12 and 14 are accepted. A
            // year of 0 accepts every year. The result is a dictionary keyed by month, and missing
            // GesamtPreis values count as 0.
            var lResult = lDokumente
                .Where(vX => vX.Typ == (int) SelectedDokumentTyp
                && (vX.Status == SelectedDokumentStatus
                || vX.Status - 10 == SelectedDokumentStatus
                || SelectedDokumentStatus == null && vX.Status == 14
                || SelectedDokumentStatus == null && vX.Status == 11
                || SelectedDokumentStatus == null && vX.Status == 12
                || SelectedDokumentStatus == null && vX.Status == 4
                || SelectedDokumentStatus == null && vX.Status == 1
                || SelectedDokumentStatus == null && vX.Status == 2)
                && (SelectedYear == 0 || SelectedYear.ToString() == vX.Datum.ToNullYearString())
            )
                .GroupBy(vX => vX.Datum.ToNullMonth())
                .Select(vG => new Monatswerte { Monat = vG.Key, Anzahl = vG.Count(), SummeBrutto = vG.Sum(pX => pX.GesamtPreisBrutto ?? 0), SummeNetto = vG.Sum(pX => pX.GesamtPreisNetto ?? 0) })
                .ToDictionary(pX => pX.Monat);

            // Months without matching documents are not keys in lResult, so their hyperlinks are
            // cleared and left empty.
            SetControl(hl01, lResult, 1, SelectedBruttoPreise);
            SetControl(hl02, lResult, 2, SelectedBruttoPreise);
            SetControl(hl03, lResult, 3, SelectedBruttoPreise);
            SetControl(hl04, lResult, 4, SelectedBruttoPreise);
            SetControl(hl05, lResult, 5, SelectedBruttoPreise);
            SetControl(hl06, lResult, 6, SelectedBruttoPreise);
            SetControl(hl07, lResult, 7, SelectedBruttoPreise);
            SetControl(hl08, lResult, 8, SelectedBruttoPreise);
            SetControl(hl09, lResult, 9, SelectedBruttoPreise);
            SetControl(hl10, lResult, 10, SelectedBruttoPreise);
            SetControl(hl11, lResult, 11, SelectedBruttoPreise);
            SetControl(hl12, lResult, 12, SelectedBruttoPreise);

            // The total adds up the per-month sums and counts, so it covers exactly the documents
            // shown in the month links.
            if (SelectedBruttoPreise)
            {
                SetControl(hlGesamt, lResult.Sum(pX => pX.Value.SummeBrutto), lResult.Sum(pX => pX.Value.Anzahl));
            }
            else
            {
                SetControl(hlGesamt, lResult.Sum(pX => pX.Value.SummeNetto), lResult.Sum(pX => pX.Value.Anzahl));
            }
        }

        /// <summary>
        /// Only toggles visibility: the TextBlock is shown if pYear is in pYearList and collapsed
        /// otherwise.
        /// </summary>
        private static void GetValue(IEnumerable<int> pYearList, int pYear, TextBlock pTextBlock)
        {
            if (pYearList.All(pX => pX != pYear))
            {
                pTextBlock.Visibility = Visibility.Collapsed;
                return;
            }
            
            pTextBlock.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Replaces the hyperlink's content with "(count)  sum" for the month, using the currency
        /// format of the current culture, e.g. "(3)  1.234,50 €" under a German culture. If the
        /// month has no entry, the link stays empty.
        /// </summary>
        private static void SetControl(Hyperlink pTextBlock, Dictionary<int, Monatswerte> pResult, int pMonat, bool pBruttoPreise)
        {
            // Cleared first so that repeated Calculate calls do not append text to what is already
            // there.
            pTextBlock.Inlines.Clear();

            if (pResult.ContainsKey(pMonat))
            {
                string lText;
                if (pBruttoPreise)
                    lText = $"({pResult[pMonat].Anzahl})  {pResult[pMonat].SummeBrutto:c2}";
                else
                    lText = $"({pResult[pMonat].Anzahl})  {pResult[pMonat].SummeNetto:c2}";

                pTextBlock.Inlines.Add(new Run(lText));
            }
        }

        /// <summary>
        /// Writes the total in the same "(count) sum" form, with one space instead of two; it is
        /// always filled, even when the count is 0.
        /// </summary>
        private static void SetControl(Hyperlink pTextBlock, decimal pSumme, int pAnzahl)
        {
            pTextBlock.Inlines.Clear();
            var lText = $"({pAnzahl}) {pSumme:c2}";
            pTextBlock.Inlines.Add(new Run(lText));
        }

        /// <summary>
        /// Sets the bold text to match the current status, price mode and year. Each group is first
        /// reset to normal, so that only the active link stays bold. The statuses S and S+10 bold
        /// the same link, in line with the pairing in Calculate.
        /// </summary>
        private void SetShowDokumentStatus()
        {
            hlOffen.FontWeight = FontWeights.Normal;
            hlStorniert.FontWeight = FontWeights.Normal;
            hlBezahlt.FontWeight = FontWeights.Normal;
            hlFaellig.FontWeight = FontWeights.Normal;
            hlAlle.FontWeight = FontWeights.Normal;
            // Null and -1 both mean the default set, so "Alle" is bold in either case.
            if (SelectedDokumentStatus == null || SelectedDokumentStatus == -1)      hlAlle.FontWeight = FontWeights.Bold;
            else if (SelectedDokumentStatus == 1 || SelectedDokumentStatus == 11)    hlOffen.FontWeight = FontWeights.Bold;
            else if (SelectedDokumentStatus == 4 || SelectedDokumentStatus == 14)    hlBezahlt.FontWeight = FontWeights.Bold;
            else if (SelectedDokumentStatus == 6 || SelectedDokumentStatus == 16)    hlStorniert.FontWeight = FontWeights.Bold;
            else if (SelectedDokumentStatus == 2 || SelectedDokumentStatus == 12)    hlFaellig.FontWeight = FontWeights.Bold;

            // Mirrors SelectedBruttoPreise; this repeats the bolding done in
            // BruttoClick/NettoClick, which also covers the values loaded from settings.
            if (SelectedBruttoPreise)
            {
                hlBrutto.FontWeight = FontWeights.Bold;
                hlNetto.FontWeight = FontWeights.Normal;
            }
            else
            {
                hlBrutto.FontWeight = FontWeights.Normal;
                hlNetto.FontWeight = FontWeights.Bold;
            }
            
            // A SelectedYear outside 2011–2019, including 0, leaves every year link normal.
            hlJahr2011.FontWeight = FontWeights.Normal;
            hlJahr2012.FontWeight = FontWeights.Normal;
            hlJahr2013.FontWeight = FontWeights.Normal;
            hlJahr2014.FontWeight = FontWeights.Normal;
            hlJahr2015.FontWeight = FontWeights.Normal;
            hlJahr2016.FontWeight = FontWeights.Normal;
            hlJahr2017.FontWeight = FontWeights.Normal;
            hlJahr2018.FontWeight = FontWeights.Normal;
            hlJahr2019.FontWeight = FontWeights.Normal;
            if (SelectedYear == 2011)           hlJahr2011.FontWeight = FontWeights.Bold;
            else if (SelectedYear == 2012)      hlJahr2012.FontWeight = FontWeights.Bold;
            if (SelectedYear == 2013)           hlJahr2013.FontWeight = FontWeights.Bold;
            if (SelectedYear == 2014)           hlJahr2014.FontWeight = FontWeights.Bold;
            if (SelectedYear == 2015)           hlJahr2015.FontWeight = FontWeights.Bold;
            if (SelectedYear == 2016)           hlJahr2016.FontWeight = FontWeights.Bold;
            if (SelectedYear == 2017)           hlJahr2017.FontWeight = FontWeights.Bold;
            if (SelectedYear == 2018)           hlJahr2018.FontWeight = FontWeights.Bold;
            if (SelectedYear == 2019)           hlJahr2019.FontWeight = FontWeights.Bold;
        }
        
        /// <summary>
        /// The hyperlink's Tag holds the month: 1–12 for one month and 13 for the total (whole
        /// year). A Tag that cannot be read gives 0, which makes the DateTime constructor throw.
        /// The year is SelectedYear, or the current year if SelectedYear is null or 0.
        /// </summary>
        private void HyperlinkClick(object pSender, RoutedEventArgs pE)
        {
            var lHyperlink = pSender as Hyperlink;
            if (lHyperlink == null) return;
            
            var lMonth = Common.GetInteger(lHyperlink.Tag) ?? 0;
            var lYear = DateTime.Now.Year;
            if (SelectedYear != null && SelectedYear != 0)
                lYear = (int)SelectedYear;
            
            if (lMonth == 13)
            {
                SelectedStartDate = new DateTime(lYear, 1, 1);
                // For month 13 the range runs from 1 January to 31 December of lYear, once one day
                // is subtracted below.
                SelectedEndDate = SelectedStartDate.Value.AddYears(1);
            }
            else
            {
                SelectedStartDate = new DateTime(lYear, lMonth, 1);
                SelectedEndDate = SelectedStartDate.Value.AddMonths(1);
            }
            // Turns the exclusive end (first day of the next month or year) into the inclusive
            // last day, e.g. 1 Mar 2015 to 1 Apr 2015 becomes 1 Mar to 31 Mar.
            SelectedEndDate = SelectedEndDate.Value.AddDays(-1);
            
            // Raised only after both dates are set, so handlers always read a complete range.
            var lRoutedEventArgs = new RoutedEventArgs { RoutedEvent = OpenDokumentsEvent };
            RaiseEvent(lRoutedEventArgs);
        }
        
        /// <summary>
        /// Each type handler sets the type and control type, bolds only its own link among the nine
        /// type links, and recalculates. It does not save settings or call SetShowDokumentStatus,
        /// because the status and year highlights do not depend on the type.
        /// </summary>
        private void AngebotClick(object pSender, RoutedEventArgs pE)
        {
            SelectedDokumentTyp = Konfig.DokumentTyp.Angebot;
            SelectedControlType = UserControls.ControlType.AngeboteControl;
            hlAngebote.FontWeight = FontWeights.Bold;
            hlRechnung.FontWeight = FontWeights.Normal;
            hlRechnung2.FontWeight = FontWeights.Normal;
            hlRechnung3.FontWeight = FontWeights.Normal;
            hlRechnung4.FontWeight = FontWeights.Normal;
            hlGutschriften.FontWeight = FontWeights.Normal;
            hlAufträge.FontWeight = FontWeights.Normal;
            hlLieferscheine.FontWeight = FontWeights.Normal;
            hlKasse.FontWeight = FontWeights.Normal;
            Calculate();
        }

        /// <summary>
        /// Rechnung is also the initial type, matching the field initializers.
        /// </summary>
        private void RechnungClick(object pSender, RoutedEventArgs pE)
        {
            SelectedDokumentTyp = Konfig.DokumentTyp.Rechnung;
            SelectedControlType = UserControls.ControlType.RechnungenControl;
            hlAngebote.FontWeight = FontWeights.Normal;
            hlRechnung.FontWeight = FontWeights.Bold;
            hlRechnung2.FontWeight = FontWeights.Normal;
            hlRechnung3.FontWeight = FontWeights.Normal;
            hlRechnung4.FontWeight = FontWeights.Normal;
            hlGutschriften.FontWeight = FontWeights.Normal;
            hlAufträge.FontWeight = FontWeights.Normal;
            hlLieferscheine.FontWeight = FontWeights.Normal;
            hlKasse.FontWeight = FontWeights.Normal;
            Calculate();
        }
        
        private void GutschriftenClick(object pSender, RoutedEventArgs pE)
        {
            SelectedDokumentTyp = Konfig.DokumentTyp.Gutschrift;
            SelectedControlType = UserControls.ControlType.GutschriftenControl;
            hlAngebote.FontWeight = FontWeights.Normal;
            hlRechnung.FontWeight = FontWeights.Normal;
            hlRechnung2.FontWeight = FontWeights.Normal;
            hlRechnung3.FontWeight = FontWeights.Normal;
            hlRechnung4.FontWeight = FontWeights.Normal;
            hlGutschriften.FontWeight = FontWeights.Bold;
            hlAufträge.FontWeight = FontWeights.Normal;
            hlLieferscheine.FontWeight = FontWeights.Normal;
            hlKasse.FontWeight = FontWeights.Normal;
            Calculate();
        }

        private void AufträgeClick(object pSender, RoutedEventArgs pE)
        {
            SelectedDokumentTyp = Konfig.DokumentTyp.Auftragsbestätigung;
            SelectedControlType = UserControls.ControlType.AufträgeControl;
            hlAngebote.FontWeight = FontWeights.Normal;
            hlRechnung.FontWeight = FontWeights.Normal;
            hlRechnung2.FontWeight = FontWeights.Normal;
            hlRechnung3.FontWeight = FontWeights.Normal;
            hlRechnung4.FontWeight = FontWeights.Normal;
            hlGutschriften.FontWeight = FontWeights.Normal;
            hlAufträge.FontWeight = FontWeights.Bold;
            hlLieferscheine.FontWeight = FontWeights.Normal;
            hlKasse.FontWeight = FontWeights.Normal;
            Calculate();
        }

        private void LieferscheineClick(object pSender, RoutedEventArgs pE)
        {
            SelectedDokumentTyp = Konfig.DokumentTyp.Lieferschein;
            SelectedControlType = UserControls.ControlType.LieferscheineControl;
            hlAngebote.FontWeight = FontWeights.Normal;
            hlRechnung.FontWeight = FontWeights.Normal;
            hlRechnung2.FontWeight = FontWeights.Normal;
            hlRechnung3.FontWeight = FontWeights.Normal;
            hlRechnung4.FontWeight = FontWeights.Normal;
            hlGutschriften.FontWeight = FontWeights.Normal;
            hlAufträge.FontWeight = FontWeights.Normal;
            hlLieferscheine.FontWeight = FontWeights.Bold;
            hlKasse.FontWeight = FontWeights.Normal;
            Calculate();
        }

        private void KasseClick(object pSender, RoutedEventArgs pE)
        {
            SelectedDokumentTyp = Konfig.DokumentTyp.Registrierkasse;
            SelectedControlType = UserControls.ControlType.KassaControl;
            hlAngebote.FontWeight = FontWeights.Normal;
            hlRechnung.FontWeight = FontWeights.Normal;
            hlRechnung2.FontWeight = FontWeights.Normal;
            hlRechnung3.FontWeight = FontWeights.Normal;
            hlRechnung4.FontWeight = FontWeights.Normal;
            hlGutschriften.FontWeight = FontWeights.Normal;
            hlAufträge.FontWeight = FontWeights.Normal;
            hlLieferscheine.FontWeight = FontWeights.Normal;
            hlKasse.FontWeight = FontWeights.Bold;
            Calculate();
        }

        /// <summary>
        /// The setting is written as well as the field, because Calculate reloads
        /// SelectedBruttoPreise from the settings; Refresh then saves and recalculates.
        /// </summary>
        private void BruttoClick(object pSender, RoutedEventArgs pE)
        {
            hlBrutto.FontWeight = FontWeights.Bold;
            hlNetto.FontWeight = FontWeights.Normal;
            SelectedBruttoPreise = true;
            AppDataSettings.UserSettings.ShowStatistikBruttoPreise = true;
            Refresh();
        }

        /// <summary>
        /// Same as BruttoClick but for net prices; the setting must be written before Refresh, or
        /// Calculate would restore the old mode.
        /// </summary>
        private void NettoClick(object pSender, RoutedEventArgs pE)
        {
            hlBrutto.FontWeight = FontWeights.Normal;
            hlNetto.FontWeight = FontWeights.Bold;
            SelectedBruttoPreise = false;
            AppDataSettings.UserSettings.ShowStatistikBruttoPreise = false;
            Refresh();
        }

        /// <summary>
        /// The status is stored in the settings before Refresh, because Calculate re-reads
        /// ShowDokumentStatus and would otherwise undo the choice.
        /// </summary>
        private void StatusOffenClick(object pSender, RoutedEventArgs pE)
        {
            SelectedDokumentStatus = (int)Konfig.DokumentStatus.Offen;
            AppDataSettings.UserSettings.ShowDokumentStatus = (int) SelectedDokumentStatus;
            Refresh();
        }

        private void StatusBezahltClick(object pSender, RoutedEventArgs pE)
        {
            SelectedDokumentStatus = (int)Konfig.DokumentStatus.Bezahlt;
            AppDataSettings.UserSettings.ShowDokumentStatus = (int) SelectedDokumentStatus;
            Refresh();
        }

        private void StatusStorniertClick(object pSender, RoutedEventArgs pE)
        {
            SelectedDokumentStatus = (int)Konfig.DokumentStatus.Storniert;
            AppDataSettings.UserSettings.ShowDokumentStatus = (int) SelectedDokumentStatus;
            Refresh();
        }

        private void StatusFaelligClick(object pSender, RoutedEventArgs pE)
        {
            SelectedDokumentStatus = (int)Konfig.DokumentStatus.Fällig;
            AppDataSettings.UserSettings.ShowDokumentStatus = (int) SelectedDokumentStatus;
            Refresh();
        }

        /// <summary>
        /// -1 is the stored form of "no status selected"; Calculate maps it back to null.
        /// </summary>
        private void StatusAlleClick(object pSender, RoutedEventArgs pE)
        {
            SelectedDokumentStatus = null;
            AppDataSettings.UserSettings.ShowDokumentStatus = -1;
            Refresh();
        }

        /// <summary>
        /// Calculate reads DataContext directly rather than pDokuments. SetShowDokumentStatus runs
        /// after it, so the highlights reflect any year that Calculate chose.
        /// </summary>
        public void DataBind(IEnumerable<DAL.Dokument> pDokuments)
        {
            Calculate();
            SetShowDokumentStatus();
        }

        /// <summary>
        /// Saves the user settings first, so that the values Calculate re-reads are the ones just
        /// set. It then recalculates and updates the highlights, in that order, because Calculate
        /// may change SelectedYear.
        /// </summary>
        public void Refresh()
        {
            AppDataSettings.UserSettings.Save();
            Calculate();
            SetShowDokumentStatus();
        }

        /// <summary>
        /// Each year handler sets SelectedYear and refreshes. If the year is not among the document
        /// years, Calculate replaces it when the year bar is shown.
        /// </summary>
        private void Jahr2011Click(object pSender, RoutedEventArgs pE)
        {
            SelectedYear = 2011;
            Refresh();
        }

        private void Jahr2012Click(object pSender, RoutedEventArgs pE)
        {
            SelectedYear = 2012;
            Refresh();
        }

        private void Jahr2013Click(object pSender, RoutedEventArgs pE)
        {
            SelectedYear = 2013;
            Refresh();
        }
        
        private void Jahr2014Click(object pSender, RoutedEventArgs pE)
        {
            SelectedYear = 2014;
            Refresh();
        }
        
        private void Jahr2015Click(object pSender, RoutedEventArgs pE)
        {
            SelectedYear = 2015;
            Refresh();
        }
        
        private void Jahr2016Click(object pSender, RoutedEventArgs pE)
        {
            SelectedYear = 2016;
            Refresh();
        }
        
        private void Jahr2017Click(object pSender, RoutedEventArgs pE)
        {
            SelectedYear = 2017;
            Refresh();
        }
        
        private void Jahr2018Click(object pSender, RoutedEventArgs pE)
        {
            SelectedYear = 2018;
            Refresh();
        }
        
        private void Jahr2019Click(object pSender, RoutedEventArgs pE)
        {
            SelectedYear = 2019;
            Refresh();
        }

        /// <summary>
        /// Each new DataContext recalculates the statistic and the highlights without saving
        /// settings.
        /// </summary>
        private void MonatsStatistik_OnDataContextChanged(object pSender, DependencyPropertyChangedEventArgs pE)
        {
            DataBind(DataContext as IEnumerable<DAL.Dokument>);
        }
        
        /// <summary>
        /// Rechnung2–Rechnung4 follow the same pattern as the other type handlers, each with its
        /// own DokumentTyp and ControlType.
        /// </summary>
        private void Rechnung2Click(object sender, RoutedEventArgs e)
        {
            SelectedDokumentTyp = Konfig.DokumentTyp.Rechnung2;
            SelectedControlType = UserControls.ControlType.Rechnungen2Control;
            hlAngebote.FontWeight = FontWeights.Normal;
            hlRechnung.FontWeight = FontWeights.Normal;
            hlRechnung2.FontWeight = FontWeights.Bold;
            hlRechnung3.FontWeight = FontWeights.Normal;
            hlRechnung4.FontWeight = FontWeights.Normal;
            hlGutschriften.FontWeight = FontWeights.Normal;
            hlAufträge.FontWeight = FontWeights.Normal;
            hlLieferscheine.FontWeight = FontWeights.Normal;
            hlKasse.FontWeight = FontWeights.Normal;
            Calculate();
        }

        private void Rechnung3Click(object sender, RoutedEventArgs e)
        {
            SelectedDokumentTyp = Konfig.DokumentTyp.Rechnung3;
            SelectedControlType = UserControls.ControlType.Rechnungen3Control;
            hlAngebote.FontWeight = FontWeights.Normal;
            hlRechnung.FontWeight = FontWeights.Normal;
            hlRechnung2.FontWeight = FontWeights.Normal;
            hlRechnung3.FontWeight = FontWeights.Bold;
            hlRechnung4.FontWeight = FontWeights.Normal;
            hlGutschriften.FontWeight = FontWeights.Normal;
            hlAufträge.FontWeight = FontWeights.Normal;
            hlLieferscheine.FontWeight = FontWeights.Normal;
            hlKasse.FontWeight = FontWeights.Normal;
            Calculate();
        }

        private void Rechnung4Click(object sender, RoutedEventArgs e)
        {
            SelectedDokumentTyp = Konfig.DokumentTyp.Rechnung4;
            SelectedControlType = UserControls.ControlType.Rechnungen4Control;
            hlAngebote.FontWeight = FontWeights.Normal;
            hlRechnung.FontWeight = FontWeights.Normal;
            hlRechnung2.FontWeight = FontWeights.Normal;
            hlRechnung3.FontWeight = FontWeights.Normal;
            hlRechnung4.FontWeight = FontWeights.Bold;
            hlGutschriften.FontWeight = FontWeights.Normal;
            hlAufträge.FontWeight = FontWeights.Normal;
            hlLieferscheine.FontWeight = FontWeights.Normal;
            hlKasse.FontWeight = FontWeights.Normal;
            Calculate();
        }
    }
}
