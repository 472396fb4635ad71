/*
 * The main shell window keeps one lazily created view per area and swaps it into a single content
 * area. Navigation requests from ribbon clicks, the start view, the child views and the static
 * events of two edit windows all arrive at HandleEvents, which creates the view on first use,
 * wires its ShowControl back to itself, initialises it with the request and shows it. Other
 * handlers change language, theme and font size through UserSettings, open external targets, and
 * import Zugferd XML or PDF files as documents. After the first render an optional background
 * check stores the online version in _internetVersion, which the update window later reads. On
 * closing, the layouts of the created views and the settings are saved, and the process then
 * exits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Forms;
using SelroLor.Konfig;
using SelroLor.UserControls;
using SelroLor.Windows;
using SelroLor.Zugferd;
using Application = System.Windows.Application;
using DockLayoutManager = DevExpress.Xpf.Docking.DockLayoutManager;
using ItemClickEventArgs = DevExpress.Xpf.Bars.ItemClickEventArgs;
using ItemClickEventHandler = DevExpress.Xpf.Bars.ItemClickEventHandler;
using MessageBox = SelroLor.Windows.MessageBox;
using Mouse = System.Windows.Input.Mouse;
using Cursors = System.Windows.Input.Cursors;

namespace SelroLor
{
    public partial class MainWindow 
    {
        /// <summary>
        /// Each view stays null until it is first requested and is then reused on later visits, so
        /// its state survives switching away; Window_Closing saves the layouts of five of these
        /// when they exist.
        /// </summary>
        public DokumentUserControl DokumentUserControl { get; set; }
        public ProduktUserControl ProduktUserControl { get; set; }
        public SettingsUserControl SettingsUserControl { get; set; }
        public KundeUserControl KundeUserControl { get; set; }
        public ReportsUserControl ReportsUserControl { get; set; }
        public VertragUserControl VertragUserControl { get; set; }
        public AusgabenUserControl AusgabenUserControl { get; set; }
        public KassaUserControl KassaUserControl { get; set; }

        /// <summary>
        /// The wiring order matters: ContentRendered is subscribed before anything else, and the
        /// radio-button setup runs only after InitializeComponent, because that call creates the
        /// named rb elements.
        /// </summary>
        public MainWindow()
        {
            // Deferring the update check to first render lets the window appear before the network
            // check starts.
            ContentRendered += MainWindow_ContentRendered;

            InitializeComponent();

            // The title comes from the localisation resources, so it follows the culture the
            // program was started with.
            Title = SelroLor.Resources.Localization.Resources.MainWindowTitle;

            // Both setters only mark a radio button to match the saved settings; they don't apply
            // a language or font size themselves.
            SetCurrentLanguageValue();
            SetCurrentFontSizeValue();

            // The edit windows expose static events, so after this call those windows can route
            // requests into this window without holding a reference to it.
            InitStaticRoutedEvents();
            // The version text is set once here and is not updated later.
            tbVersionInfo.Text = Helpers.GetVersion().ToString();

            // The start view shows from the start and opens documents through the same dispatcher.
            startUserControl.ShowControl += HandleEvents;
            // HandleEvents is async void and isn't awaited, so the constructor goes on past its
            // first await while the start view is still initialising.
            HandleEvents(this, new ShowEventsArgs { ControlType = ControlType.StartControl });
        }

        /// <summary>
        /// Written by WorkerDoWork on the worker thread and read by WorkerCompleted and
        /// UpdateClick; it stays null when AutoUpdates is off, when the check fails, or before the
        /// check has finished.
        /// </summary>
        System.Version _internetVersion;
        
        /// <summary>
        /// Runs when the window's content is first rendered; the settings flag decides whether the
        /// update check starts at all.
        /// </summary>
        private void MainWindow_ContentRendered(object sender, EventArgs e)
        {
            try
            {
                if (AppSettings.AutoUpdates)
                {
                    this.RunVersionBackgroundWorker();
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }
                
        #region Initialisation
        /// <summary>
        /// Subscribed once per window; if a second MainWindow were built, both would receive these
        /// static events.
        /// </summary>
        private void InitStaticRoutedEvents()
        {
            ProduktEditWindow.ShowControl += HandleEvents;
            KundeEditWindow.ShowControl += HandleEvents;
        }

        /// <summary>
        /// Compares the stored text with enum names, so "Middle" checks rbMiddle; a stored value
        /// that matches none of the three names leaves every font-size button unchecked.
        /// </summary>
        private void SetCurrentFontSizeValue()
        {
            if (UserSettings.FontSize == Konfig.FontSize.Small.ToString())
            {
                rbSmall.IsChecked = true;
            }
            else if (UserSettings.FontSize == Konfig.FontSize.Middle.ToString())
            {
                rbMiddle.IsChecked = true;
            }
            else if (UserSettings.FontSize == Konfig.FontSize.Big.ToString())
            {
                rbBig.IsChecked = true;
            }
        }
        

        /// <summary>
        /// The culture names tested here are the same four that BtnLanguageClicked writes; any
        /// other stored value leaves no language button checked.
        /// </summary>
        private void SetCurrentLanguageValue()
        {
            if (UserSettings.CurrentLanguage == "de-DE")
            {
                rbDe.IsChecked = true;
            }
            else if (UserSettings.CurrentLanguage == "en-GB")
            {
                rbEn.IsChecked = true;
            }
            else if (UserSettings.CurrentLanguage == "hu-HU")
            {
                rbHu.IsChecked = true;
            }
            else if (UserSettings.CurrentLanguage == "es-ES")
            {
                rbEs.IsChecked = true;
            }
        }
        #endregion

        #region Private Events

        /// <summary>
        /// Central dispatcher for every view switch: the wait cursor is set before the switch and
        /// cleared in finally, which runs only after the awaited Init calls have finished, so the
        /// cursor covers the whole load. Each view's ShowControl is subscribed only in the branch
        /// that creates it, so repeat visits don't add duplicate handlers. Content is assigned
        /// after Init, so the view appears already filled. A ControlType with no case leaves the
        /// current view in place. Failures are caught here because an async void method has no
        /// caller that could observe them.
        /// </summary>
        public async void HandleEvents(object pSender, ShowEventsArgs pE)
        {
            try
            {
                Common.Dbg("StartControlShowControl 1");
                Mouse.OverrideCursor = Cursors.Wait;
                switch (pE.ControlType)
                {
                    case ControlType.KundeControl:
                        if (KundeUserControl == null)
                        {
                            Common.DbgTimerStart("new KundeUserControl");
                            KundeUserControl = new KundeUserControl();
                            KundeUserControl.ShowControl += HandleEvents;
                            Common.DbgTimerStart("new KundeUserControl end");
                        }

                        Common.DbgTimerStart("KundeUserControl Content start");
                        await KundeUserControl.Init(pE);
                        mainContentControl.Content = KundeUserControl;
                        Common.DbgTimerStart("KundeUserControl Content end");
                        break;

                    case ControlType.StartControl:
                        // startUserControl is declared in the markup rather than created lazily,
                        // so it is never null here and needs no new subscription.
                        await this.startUserControl.Init(); 
                        mainContentControl.Content = startUserControl;
                        break;

                    case ControlType.ProduktControl:
                        if (ProduktUserControl == null)
                        {
                            ProduktUserControl = new ProduktUserControl();
                            ProduktUserControl.ShowControl += HandleEvents;
                        }
                        await ProduktUserControl.Init(pE);
                        mainContentControl.Content = ProduktUserControl;

                        break;

                    case ControlType.SettingsControl:
                        if (SettingsUserControl == null)
                        {
                            SettingsUserControl = new SettingsUserControl();
                            SettingsUserControl.ShowControl += HandleEvents;
                        }
                        // The tab handler is attached on every visit: the home tab detaches it.
                        SettingsUserControl.Init(pE, true, true);
                        mainContentControl.Content = SettingsUserControl;
                        break;

                    case ControlType.ReportsControl:
                        if (ReportsUserControl == null)
                        {
                            ReportsUserControl = new ReportsUserControl();
                            ReportsUserControl.ShowControl += HandleEvents;
                        }
                        // Reports, contracts, expenses and the till view are initialised the same
                        // way as settings: Init is called without await, then the view is shown.
                        ReportsUserControl.Init(pE);
                        mainContentControl.Content = ReportsUserControl;
                        break;

                    case ControlType.VertragControl:
                        if (VertragUserControl == null)
                        {
                            VertragUserControl = new VertragUserControl();
                            VertragUserControl.ShowControl += HandleEvents;
                        }
                        VertragUserControl.Init(pE);
                        mainContentControl.Content = VertragUserControl;
                        break;

                    // Thirteen document kinds share a single DokumentUserControl; only pE, which
                    // carries the ControlType, tells Init which kind to load, so switching kinds
                    // reuses the same grid and keeps its layout object.
                    case ControlType.AngeboteControl:
                    case ControlType.AufträgeControl:
                    case ControlType.LieferscheineControl:
                    case ControlType.RechnungenControl:
                    case ControlType.Rechnungen2Control:
                    case ControlType.Rechnungen3Control:
                    case ControlType.Rechnungen4Control:
                    case ControlType.GutschriftenControl:
                    case ControlType.BestellungControl:
                    case ControlType.MahnungenControl:
                    case ControlType.BriefControl:
                    case ControlType.WareneingangControl:
                    case ControlType.OffenerAuftragControl:
                        if (DokumentUserControl == null)
                        {
                            DokumentUserControl = new DokumentUserControl();
                            DokumentUserControl.ShowControl += HandleEvents;
                        }
                        await DokumentUserControl.Init(pE);
                        mainContentControl.Content = DokumentUserControl;
                        break;
                    case ControlType.AusgabenControl:
                        if (AusgabenUserControl == null)
                        {
                            AusgabenUserControl = new AusgabenUserControl();
                            AusgabenUserControl.ShowControl += HandleEvents;
                        }
                        AusgabenUserControl.Init(pE);
                        mainContentControl.Content = AusgabenUserControl;
                        break;

                    case ControlType.KassaControl:
                        if (KassaUserControl == null)
                        {
                            KassaUserControl = new KassaUserControl();
                            KassaUserControl.ShowControl += HandleEvents;
                        }
                        KassaUserControl.Init(pE);
                        mainContentControl.Content = KassaUserControl;
                        break;
                }
                Common.Dbg("StartControlShowControl 2");
            }
            catch (Exception e)
            {
                // The error is both logged and shown to the user, unlike the click handlers below,
                // which only log.
                Common.HandleException(e);
                Common.ShowExceptionMessageBox(e);

            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Each menu handler from here on builds a request for one area with ActionAlle and passes
        /// it to HandleEvents without awaiting; HandleEvents reports its own failures. Handlers
        /// with RoutedEventArgs come from ordinary buttons, those with ItemClickEventArgs from bar
        /// items.
        /// </summary>
        private void KundeClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vSendEvent = new ShowEventsArgs 
                { 
                    ControlType = ControlType.KundeControl,
                    Action = ControlAction.ActionAlle
                };
                this.HandleEvents(this, vSendEvent);
            }
            catch (Exception e)
            {
                Common.HandleException(e);
            }
           
        }

        private void ProduktClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vSendEvent = new ShowEventsArgs 
                { 
                    ControlType = ControlType.ProduktControl,
                    Action = ControlAction.ActionAlle
                };
                this.HandleEvents(this, vSendEvent);
            }
            catch (Exception e)
            {
                Common.HandleException(e);
            }
        }

        /// <summary>
        /// Offers go to the shared document view.
        /// </summary>
        private void AngebotClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vSendEvent = new ShowEventsArgs 
                { ControlType = ControlType.AngeboteControl,
                    Action = ControlAction.ActionAlle
                };
                this.HandleEvents(this, vSendEvent);
            }
            catch (Exception e)
            {
                Common.HandleException(e);
            }
            
        }

        /// <summary>
        /// Invoices go to the shared document view; the variants 2 to 4 have their own handlers
        /// further down.
        /// </summary>
        private void RechnungClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vSendEvent = new ShowEventsArgs 
                { 
                    ControlType = ControlType.RechnungenControl,
                    Action = ControlAction.ActionAlle
                };
                this.HandleEvents(this, vSendEvent);
            }
            catch (Exception e)
            {
                Common.HandleException(e);
            }
        }

        /// <summary>
        /// Letters are handled by the same document view as invoices and offers.
        /// </summary>
        private void BriefeClick(object pSender, ItemClickEventArgs pE)
        {
            try
            {
                var vSendEvent = new ShowEventsArgs 
                { 
                    ControlType = ControlType.BriefControl,
                    Action = ControlAction.ActionAlle
                };

                this.HandleEvents(this, vSendEvent);
            }
            catch (Exception e)
            {
                Common.HandleException(e);
            }
        }

        /// <summary>
        /// Opens the settings view with the same request form as the other areas.
        /// </summary>
        private void EinstellungClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vSendEvent = new ShowEventsArgs 
                { 
                    ControlType = ControlType.SettingsControl,
                    Action = ControlAction.ActionAlle
                };

                this.HandleEvents(this, vSendEvent);
            }
            catch (Exception e)
            {
                Common.HandleException(e);
            }
        }

        /// <summary>
        /// Orders use AufträgeControl in the shared document view.
        /// </summary>
        private void AuftragsbestClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                var vSendEvent = new ShowEventsArgs 
                { 
                    ControlType = ControlType.AufträgeControl,
                    Action = ControlAction.ActionAlle
                };
                this.HandleEvents(this, vSendEvent);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        /// <summary>
        /// Delivery notes go to the shared document view.
        /// </summary>
        private void LieferscheineClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                var vSendEvent = new ShowEventsArgs 
                { 
                    ControlType = ControlType.LieferscheineControl,
                    Action = ControlAction.ActionAlle
                };
                this.HandleEvents(this, vSendEvent);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }


        /// <summary>
        /// Credit notes go to the shared document view.
        /// </summary>
        private void GutschriftenClick(object pSender, ItemClickEventArgs pE)
        {
            try
            {
                var vSendEvent = new ShowEventsArgs 
                { 
                    ControlType = ControlType.GutschriftenControl,
                    Action = ControlAction.ActionAlle
                };

                this.HandleEvents(this, vSendEvent);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        /// <summary>
        /// Purchase orders go to the shared document view.
        /// </summary>
        private void BestellungenClick(object pSender, ItemClickEventArgs pE)
        {
            try
            {
                var vSendEvent = new ShowEventsArgs 
                { 
                    ControlType = ControlType.BestellungControl,
                    Action = ControlAction.ActionAlle
                };

                this.HandleEvents(this, vSendEvent);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        /// <summary>
        /// Goods receipts go to the shared document view.
        /// </summary>
        private void WareneingangClick(object pSender, ItemClickEventArgs pE)
        {
            try
            {
                var vSendEvent = new ShowEventsArgs 
                { 
                    ControlType = ControlType.WareneingangControl,
                    Action = ControlAction.ActionAlle
                };

                this.HandleEvents(this, vSendEvent);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        /// <summary>
        /// Open orders also use the shared document view.
        /// </summary>
        private void OffeneAufClick(object pSender, ItemClickEventArgs pE)
        {
            try
            {
                var vSendEvent = new ShowEventsArgs 
                { 
                    ControlType = ControlType.OffenerAuftragControl,
                    Action = ControlAction.ActionAlle
                };

                this.HandleEvents(this, vSendEvent);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        /// <summary>
        /// Expenses have their own lazily created view.
        /// </summary>
        private void AusgabenClick(object pSender, ItemClickEventArgs pE)
        {
            try
            {
                var vSendEvent = new ShowEventsArgs 
                { 
                    ControlType = ControlType.AusgabenControl,
                    Action = ControlAction.ActionAlle
                };

                this.HandleEvents(this, vSendEvent);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        /// <summary>
        /// Reports have their own view, initialised without await.
        /// </summary>
        private void ReportsClick(object pSender, ItemClickEventArgs pE)
        {
            try
            {
                var vSendEvent = new ShowEventsArgs
                {
                    ControlType = ControlType.ReportsControl,
                    Action = ControlAction.ActionAlle
                };

                this.HandleEvents(this, vSendEvent);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        /// <summary>
        /// Contracts have their own view, initialised without await.
        /// </summary>
        private void VerträgeClick(object pSender, ItemClickEventArgs pE)
        {
            try
            {
                var vSendEvent = new ShowEventsArgs
                {
                    ControlType = ControlType.VertragControl,
                    Action = ControlAction.ActionAlle
                };

                this.HandleEvents(this, vSendEvent);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        /// <summary>
        /// Reminders go to the shared document view.
        /// </summary>
        private void MahnungenClick(object pSender, ItemClickEventArgs pE)
        {
            try
            {
                var vSendEvent = new ShowEventsArgs
                {
                    ControlType = ControlType.MahnungenControl,
                    Action = ControlAction.ActionAlle
                };

                this.HandleEvents(this, vSendEvent);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        /// <summary>
        /// Rechnungen2Click, Rechnungen3Click and Rechnungen4Click differ only in the ControlType
        /// they send; all three land on the shared document view.
        /// </summary>
        private void Rechnungen2Click(object sender, ItemClickEventArgs e)
        {
            try
            {
                var vSendEvent = new ShowEventsArgs 
                { 
                    ControlType = ControlType.Rechnungen2Control,
                    Action = ControlAction.ActionAlle
                };
                this.HandleEvents(this, vSendEvent);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        private void Rechnungen3Click(object sender, ItemClickEventArgs e)
        {
            try
            {
                var vSendEvent = new ShowEventsArgs 
                { 
                    ControlType = ControlType.Rechnungen3Control,
                    Action = ControlAction.ActionAlle
                };
                this.HandleEvents(this, vSendEvent);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        private void Rechnungen4Click(object sender, ItemClickEventArgs e)
        {
            try
            {
                var vSendEvent = new ShowEventsArgs 
                { 
                    ControlType = ControlType.Rechnungen4Control,
                    Action = ControlAction.ActionAlle
                };
                this.HandleEvents(this, vSendEvent);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
        }

        /// <summary>
        /// UseShellExecute must be true so the operating system opens the link in the default
        /// browser instead of trying to start it as a program.
        /// </summary>
        private void HilfeClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://www.softwarehaus.example/support") { UseShellExecute = true });
            }
            catch (Exception e)
            {
                Common.HandleException(e);
                // The resource text holds the {0} placeholder and "{1}" is appended here, so
                // string.Format puts the link into {0} and the exception message into {1}.
                MessageBox.ShowError(string.Format(SelroLor.Resources.Localization.Resources.LeiderKonnte0NichtFürWeiterHilfeGeöffnetWerden + Environment.NewLine + Environment.NewLine + 
                                                   SelroLor.Resources.Localization.Resources.Fehlermeldung + Environment.NewLine + "{1}", "https://www.softwarehaus.example/support", e.Message), "", SelroLor.Resources.Localization.Resources.FehlerBeimÖffnenDerOnlineHilfe);
            }
        }

        /// <summary>
        /// The true flag marks a check the user asked for, while WorkerCompleted passes false;
        /// _internetVersion may still be null here if the background check was off, failed or has
        /// not finished.
        /// </summary>
        private void UpdateClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Window.GetWindow(this) gives the update window its owner.
                VersionSettings.ShowUpdateWindow(Window.GetWindow(this), this._internetVersion, true);
            }
            catch (Exception e)
            {
                Common.HandleException(e);
                Common.ShowExceptionMessageBox(e);
            }
        }

        /// <summary>
        /// A mailto target opened through the shell starts the default mail program with the
        /// subject already filled in.
        /// </summary>
        private void DemoMailClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mailto:office@softwarehaus.example?subject=SelroLor") { UseShellExecute = true });
            }
            catch (Exception e)
            {
                Common.HandleException(e);
                Common.ShowExceptionMessageBox(e);
            }
        }

        /// <summary>
        /// The support program is looked up in the folder of the running assembly, so it starts
        /// only if that file is there.
        /// </summary>
        private void TeamViewerClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // The remote-support program lies beside the program; it is not shipped.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(System.IO.Path.Combine(Common.GetExecutingAssemblyPath(), Constants.QuickSupportK)) { UseShellExecute = true });
            }
            catch (Exception e)
            {
                Common.HandleException(e);
                Common.ShowExceptionMessageBox(e);
            }
        }

        private void TornevioHyperlinkClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://www.softwarehaus.example/") { UseShellExecute = true });
            }
            catch (Exception e)
            {
                Common.HandleException(e);
                Common.ShowExceptionMessageBox(e);
            }
        }
        #endregion

        /// <summary>
        /// Layouts are saved only for views that were actually created, hence the null-conditional
        /// calls; the start view and the settings, reports and contract views are not included.
        /// UserSettings.Save runs last so that anything the SaveLayout calls put into the settings
        /// is written too.
        /// </summary>
        private void Window_Closing(object pSender, CancelEventArgs pE)
        {
            try
            {
                this.DokumentUserControl?.SaveLayout();
                this.KundeUserControl?.SaveLayout();
                this.ProduktUserControl?.SaveLayout();
                this.AusgabenUserControl?.SaveLayout();
                this.KassaUserControl?.SaveLayout();

                UserSettings.Save();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Environment.Exit(0) ends the whole process, including other open windows and any running
        /// background worker.
        /// </summary>
        private void Window_Closed(object pSender, EventArgs pE)
        {
            try
            {
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
            }
        }

        #region Private Events

        /// <summary>
        /// Maps the clicked radio button to a culture name and stores it with SaveCultureToIni; the
        /// new language takes effect only after a restart, since the resources and title were
        /// loaded at startup.
        /// </summary>
        private void BtnLanguageClicked(object pSender, RoutedEventArgs pE)
        {
            try
            {
                string language = string.Empty;

                if (pSender.Equals(rbDe))
                {
                    language = "de-DE";
                }
                else if (pSender.Equals(rbEn))
                {
                    language = "en-GB";
                }
                else if (pSender.Equals(rbHu))
                {
                    language = "hu-HU";
                }
                else if (pSender.Equals(rbEs))
                {
                    language = "es-ES";
                }

                Common.SaveCultureToIni(language);

                // If the user declines, the new culture is still saved and is used on the next
                // start.
                MessageBoxResult result = MessageBox.ShowQuestion(SelroLor.Resources.Localization.Resources.DoYouWantRestart);
                if (result == MessageBoxResult.Yes)
                {
                    //Starts a new instance of the program itself
                    System.Diagnostics.Process.Start(Environment.ProcessPath);
                    
                    //Closes the current process
                    Environment.Exit(0);
                }
            }

            catch (Exception e)
            {
                Common.HandleException(e);
                Common.ShowExceptionMessageBox(e);

            }

        }

        /// <summary>
        /// Matches the clicked bar item against the four theme buttons; for any other sender
        /// CurrentTheme keeps its previous value, which is then applied again if it is set.
        /// Settings are saved in both cases.
        /// </summary>
        private void ChangeThemeClick(object pSender, ItemClickEventArgs pE)
        {
            try
            {
                var vBtnItem = pSender as BarButtonItem;
                if (vBtnItem != null && vBtnItem.Equals(this.ThemeBlack))
                {
                    UserSettings.CurrentTheme = "MetropolisDark";
                }
                else if (vBtnItem != null && vBtnItem.Equals(this.ThemeBlue))
                {
                    UserSettings.CurrentTheme = "DeepBlue";
                }
                else if (vBtnItem != null && vBtnItem.Equals(this.ThemeGrey))
                {
                    UserSettings.CurrentTheme = "Office2016Colorful";
                }
                else if (vBtnItem != null && vBtnItem.Equals(this.ThemeWhite))
                {
                    UserSettings.CurrentTheme = "Office2016White";
                }

                if (!string.IsNullOrEmpty(UserSettings.CurrentTheme))
                {
                    Common.ChangeCurrentTheme(UserSettings.CurrentTheme);
                }
                
                UserSettings.Save();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// The file dialog is created outside the try, and selecting several files is allowed.
        /// After the files are parsed, each document is shown in its own dialog; the wait cursor is
        /// cleared while a dialog is open and set again after the user confirms. Only confirmed
        /// documents get the customer check and are created, and the caches are refreshed once
        /// after the loop rather than once per document.
        /// </summary>
        private async void ImportZugferdClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            var vOpenFileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Title = SelroLor.Resources.Localization.Resources.PleaseSelectTheImportFile,
                Filter = @" XML (*.xml)|*.xml|PDF (*.pdf)|*.pdf",
                Multiselect = true
            };
            try
            {
              
                if (vOpenFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    var vDokuments = CreateDokumentsFromZugferd(vOpenFileDialog.FileNames);

                    foreach (var vDokument in vDokuments)
                    {
                        var vWindow = new ImportZugferdWindow(vDokument);

                        Mouse.OverrideCursor = null;
                        if(vWindow.ShowDialog() == true)
                        {
                            Mouse.OverrideCursor = Cursors.Wait;
                            // The customer check runs before CreateAsync, so the document is
                            // stored only after its customer has been checked and added where
                            // needed.
                            await ZugferdHelper.CheckCustomerAndAdd(vDokument);
                            await DokumentDal.CreateAsync(vDokument.DokumentTyp, null, vDokument);
                        }
                    }

                    await AppData.RefreshAsync(AppData.CacheToRefresh.Position,
                        AppData.CacheToRefresh.Kunde, AppData.CacheToRefresh.Dokument,
                        AppData.CacheToRefresh.Produkt);

                    // The document view is rebound only if it already exists, and its row is set
                    // to the ID of the first document parsed from the selected files.
                    if (DokumentUserControl != null)
                    {
                        var vFirstDokumentFromImport = vDokuments?.FirstOrDefault();
                        if (vFirstDokumentFromImport != null)
                        {
                            await DokumentUserControl.DataBinAsync(keepAnchor:false,resetRowHandle: vFirstDokumentFromImport.ID);
                        }
                    }

                    // The start view is rebound as well so that it shows the new data.
                    startUserControl?.DataBindUi();
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Picks a reader by file ending after lower-casing, so "Rechnung.PDF" becomes
        /// "rechnung.pdf", ends with "pdf" and goes to the PDF reader. Files with other endings, or
        /// ones a reader returns null for, are dropped without a message, so the list can be
        /// shorter than the selection or empty. Each kept document gets the current time as
        /// LastDateChanged.
        /// </summary>
        private static List<Dokument> CreateDokumentsFromZugferd(string[] pImportFileNames)
        {
            var vDokuments = new List<Dokument>();
            foreach(var vFileName in pImportFileNames)
            { 
                Dokument vDokument = null;

                if (vFileName.ToLower().EndsWith("pdf"))
                {
                    vDokument = ZugferdHelper.ReadZugferdFromPdf(vFileName);
                }
                else if (vFileName.ToLower().EndsWith("xml"))
                {
                    vDokument = ZugferdHelper.ReadZugferdFromXml(vFileName);
                }

                if (vDokument != null)
                {
                    vDokument.LastDateChanged = DateTime.Now;
                    vDokuments.Add(vDokument);
                }
            }

            return vDokuments;

        } 
        #endregion

        
        /// <summary>
        /// Defaults to Small, so a click from rbSmall, or from any sender that is neither rbMiddle
        /// nor rbBig, selects Small.
        /// </summary>
        private void BtnFontSizeClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                FontSize vSelectedFontSize = Konfig.FontSize.Small;
                if (pSender.Equals(rbMiddle))
                {
                    vSelectedFontSize = Konfig.FontSize.Middle;
                }
                else if (pSender.Equals(rbBig))
                {
                    vSelectedFontSize = Konfig.FontSize.Big;
                }

                ChangeFontSize(vSelectedFontSize);
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
                  
        }

        /// <summary>
        /// The bar button's CommandParameter must hold a boxed FontSize; otherwise nothing changes.
        /// Unlike BtnFontSizeClick, this path also updates the radio buttons so both controls
        /// agree.
        /// </summary>
        private void FontSizeChangeClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                var vButton = sender as BarButtonItem;
                if (vButton?.CommandParameter is FontSize)
                {
                    var vSelectedFontSize = (FontSize)vButton.CommandParameter;
                    ChangeFontSize(vSelectedFontSize);
                    SetSelectedFontSizeRadioButton(vSelectedFontSize);
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
            }
            finally
            {
                // Clears the wait cursor even though this handler never sets it.
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// The setting is stored first because Common.ChangeFontSize receives the stored text
        /// rather than the enum, then the settings are saved.
        /// </summary>
        private static void ChangeFontSize(FontSize vSelectedFontSize)
        {
            UserSettings.FontSize = vSelectedFontSize.ToString();
            Common.ChangeFontSize(UserSettings.FontSize);
            UserSettings.Save();
        }
        
        /// <summary>
        /// All three buttons are set explicitly rather than relying on radio-group behaviour; a
        /// value outside the three cases leaves them unchanged.
        /// </summary>
        private void SetSelectedFontSizeRadioButton(FontSize commandParameter)
        {
            switch (commandParameter)
            {
                case Konfig.FontSize.Big:
                    this.rbBig.IsChecked = true;
                    this.rbMiddle.IsChecked = false;
                    this.rbSmall.IsChecked = false;
                    break;
                case Konfig.FontSize.Middle:
                    this.rbBig.IsChecked = false;
                    this.rbMiddle.IsChecked = true;
                    this.rbSmall.IsChecked = false;
                    break;
                case Konfig.FontSize.Small:
                    this.rbBig.IsChecked = false;
                    this.rbMiddle.IsChecked = false;
                    this.rbSmall.IsChecked = true;
                    break;
            }

        }

        /// <summary>
        /// The worker is a local that is started once; DoWork runs on a thread-pool thread, and
        /// RunWorkerCompleted is raised back on the UI thread because the worker is started from
        /// it.
        /// </summary>
        private void RunVersionBackgroundWorker()
        {
            BackgroundWorker vVersionBackgroundWorker = new BackgroundWorker();
            vVersionBackgroundWorker.WorkerReportsProgress = true;
            vVersionBackgroundWorker.WorkerSupportsCancellation = true;
            vVersionBackgroundWorker.DoWork += WorkerDoWork;
            vVersionBackgroundWorker.RunWorkerCompleted += WorkerCompleted;
            vVersionBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// The update window with the false flag opens only when a version was fetched; whether an
        /// update is actually offered is left to ShowUpdateWindow.
        /// </summary>
        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (this._internetVersion != null)
                {
                  
                    VersionSettings.ShowUpdateWindow(Window.GetWindow(this), this._internetVersion, false);
                }
            }
            catch (Exception ex)
            {
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        /// <summary>
        /// Runs on the worker thread; since the exception is caught here, the worker ends normally
        /// and WorkerCompleted runs with _internetVersion still null.
        /// </summary>
        private void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                this._internetVersion = VersionSettings.GetInternetVersion();
            }
            catch (Exception ex)
            {
               Common.HandleException(ex);
               Common.ShowExceptionMessageBox(ex);
            }
        }
    }
}
