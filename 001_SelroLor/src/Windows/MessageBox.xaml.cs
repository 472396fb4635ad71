using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using SelroLor.AppDataSettings;



namespace SelroLor.Windows
{
    /// <summary>
    /// Interaktionslogik für MessageBox.xaml
    /// </summary>
    public partial class MessageBox : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the checkbox state after ShowQuestionWithCheckBox returns. It is null when the
        /// checkbox was not offered.
        /// </summary>
        public bool? CbxIsChecked;
        #region fields

        /// <summary>
        /// Every button gets the same fixed size, whatever its localized text.
        /// </summary>
        private static int _buttonWidth = 100;
        private static int _buttonHeight = 30;

        #endregion
       
        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageBox"/> class.
        /// </summary>
        public MessageBox(Window pOwner, string pMessage, string pTitle, string pDetails, MessageBoxButton pButton, MessageBoxImage pIcon,
            MessageBoxResult pDefaultResult, MessageBoxOptions pOptions = MessageBoxOptions.None, bool pShowDetailsInHyperlink = false)
        {
            this.InitializeComponent();

            // An owner is set only when the application's main window is a MainWindow and is
            // active. In every other case pOwner is ignored and the dialog opens unowned.
            if (Application.Current.MainWindow is MainWindow && Application.Current.MainWindow.IsActive)
            {
                this.Owner = pOwner ?? Application.Current.MainWindow;
            }

            Title = pTitle;

            CreateButtons(pButton, pDefaultResult);
            CreateImage(pIcon);
            this.messageText.Text = pMessage;
            // With no details the whole expander collapses, so neither the text nor the hyperlink
            // branch below has any visible effect.
            this.detailsExpander.Visibility = string.IsNullOrEmpty(pDetails) ? Visibility.Collapsed : Visibility.Visible;

            if (pShowDetailsInHyperlink)
            {
                // The TextBox and the hyperlink share one grid cell. Hidden keeps the hidden
                // element's layout space, so the cell is sized by both of them.
                this.detailsText.Visibility = Visibility.Hidden;
                if (string.IsNullOrEmpty(pDetails) == false)
                {
                    // When the hyperlink is used, pDetails must be an absolute URI. Otherwise the
                    // Uri constructor throws, and the exception reaches the catch in Show, which
                    // returns None.
                    this.hyperlink.NavigateUri = new Uri(pDetails);
                }
            }
            else
            {
                this.hyperlinkTb.Visibility = Visibility.Hidden;
                this.detailsText.Text = pDetails;
            }

            // CbxIsChecked is still null here, because its only assignment happens after
            // ShowDialog. The checkbox therefore starts unset, and stays that way unless
            // SetCheckBoxVisibility fills it.
            chkBox.IsChecked = CbxIsChecked;
            ApplyOptions(pOptions);
        }

        #endregion
        #region properties
        /// <summary>
        /// Only ButtonClick sets this value. Closing through the title bar or Alt+F4 leaves it at
        /// None. Escape counts as a click only when a Cancel button exists, because that button has
        /// IsCancel set.
        /// </summary>
        public MessageBoxResult MessageBoxResult { get; set; }


        #endregion

       
       

        #region private methods

        /// <summary>
        /// The buttons are created in display order. Each Create method reads
        /// buttonsPanel.Children.Count before its button is added, so only buttons after the first
        /// get a margin. That gives a 5-pixel gap, e.g. OK|Cancel or Yes|No|Cancel.
        /// </summary>
        private void CreateButtons(MessageBoxButton pButton, MessageBoxResult pDefaultResult)
        {
            switch (pButton)
            {
                case MessageBoxButton.OK:
                    buttonsPanel.Children.Add(CreateOkButton(pDefaultResult));
                    break;

                case MessageBoxButton.OKCancel:
                    buttonsPanel.Children.Add(CreateOkButton(pDefaultResult));
                    buttonsPanel.Children.Add(CreateCancelButton(pDefaultResult));
                    break;

                case MessageBoxButton.YesNoCancel:
                    buttonsPanel.Children.Add(CreateYesButton(pDefaultResult));
                    buttonsPanel.Children.Add(CreateNoButton(pDefaultResult));
                    buttonsPanel.Children.Add(CreateCancelButton(pDefaultResult));
                    break;

                case MessageBoxButton.YesNo:
                    buttonsPanel.Children.Add(CreateYesButton(pDefaultResult));
                    buttonsPanel.Children.Add(CreateNoButton(pDefaultResult));
                    break;
                
                default:
                    throw new ArgumentOutOfRangeException("pButton");
            }
        }

        private Button CreateOkButton(MessageBoxResult pDefaultResult)
        {
            var button = new Button
            {
                Name = "okButton",
                Content = SelroLor.Resources.Localization.Resources.Ok,
                IsDefault = (pDefaultResult == MessageBoxResult.OK),
                Tag = MessageBoxResult.OK,
            };

            button.Click += ButtonClick;
            button.Width = _buttonWidth;
            button.Height = _buttonHeight;

            // OK is always the first button in CreateButtons, so this margin is never applied
            // there.
            if (buttonsPanel.Children.Count > 0)
            {
                button.Margin = new Thickness(0, 0, 5, 0);
            }

            return button;
        }

        /// <summary>
        /// Creates the cancel button.
        /// </summary>
        /// <returns>
        /// The cancel button.
        /// </returns>
        private Button CreateCancelButton(MessageBoxResult pDefaultResult)
        {
            var button = new Button
            {
                Name = "cancelButton",
                Content = SelroLor.Resources.Localization.Resources.Cancel,
                IsDefault = (pDefaultResult == MessageBoxResult.Cancel),
                IsCancel = true,
                Tag = MessageBoxResult.Cancel,
            };

            button.Click += ButtonClick;
            button.Width = _buttonWidth;
            button.Height = _buttonHeight;

            if (buttonsPanel.Children.Count > 0)
            {
                // When Cancel follows No, it gets a 5-pixel margin on both sides. With the 5-pixel
                // left margin on No, this gives even gaps between all three buttons.
                button.Margin = new Thickness(5, 0, 5, 0);
            }

            return button;
        }

        /// <summary>
        /// Creates the yes button.
        /// </summary>
        /// <returns>
        /// The yes button.
        /// </returns>
        private Button CreateYesButton(MessageBoxResult pDefaultResult)
        {
            var button = new Button
            {
                Name = "yesButton",
                Content = SelroLor.Resources.Localization.Resources.Yes,
                IsDefault = (pDefaultResult == MessageBoxResult.Yes),
                Tag = MessageBoxResult.Yes
            };

            button.Click += ButtonClick;
            button.Width = _buttonWidth;
            button.Height = _buttonHeight;

            if (buttonsPanel.Children.Count > 0)
            {
                button.Margin = new Thickness(0, 0, 5, 0);
            }

            return button;
        }

        /// <summary>
        /// Creates the no button.
        /// </summary>
        /// <returns>
        /// The no button.
        /// </returns>
        private Button CreateNoButton(MessageBoxResult pDefaultResult)
        {
            var button = new Button
            {
                Name = "noButton",
                Content = SelroLor.Resources.Localization.Resources.No,
                IsDefault = (pDefaultResult == MessageBoxResult.No),
                Tag = MessageBoxResult.No
            };

            button.Click += ButtonClick;
            button.Width = _buttonWidth;
            button.Height = _buttonHeight;

            if (buttonsPanel.Children.Count > 0)
            {
                button.Margin = new Thickness(5, 0, 0, 0);
            }

            return button;
        }

        private void ButtonClick(object pSender, RoutedEventArgs pE)
        {
            // Every button created here carries a MessageBoxResult in its Tag. A button added
            // without one would fail at this cast.
            this.MessageBoxResult = (MessageBoxResult) ((Button) pSender).Tag;

            if (Equals(Application.Current.MainWindow, this))
            {
                // WPF makes the first window created in the application its MainWindow. If this
                // dialog ended up in that role, the reference is cleared so that MainWindow never
                // points at a closed dialog.
                Application.Current.MainWindow = null;
            }

            this.Close();
        }

        private void ApplyOptions(MessageBoxOptions pOptions)
        {
            // The options are flags, so RightAlign and RtlReading can be combined.
            if ((pOptions & MessageBoxOptions.RightAlign) == MessageBoxOptions.RightAlign)
            {
                this.messageText.TextAlignment = TextAlignment.Right;
                this.detailsText.TextAlignment = TextAlignment.Right;
            }

            if ((pOptions & MessageBoxOptions.RtlReading) == MessageBoxOptions.RtlReading)
            {
                // This mirrors the whole window, including the icon side and the button order.
                this.FlowDirection = FlowDirection.RightToLeft;
            }
        }

        private void CreateImage(MessageBoxImage pIcon)
        {
            var path = @"pack://application:,,,/DevExpress.Xpf.Core.v18.1;component/Core/Window/Icons/";
            string fileName = string.Empty;
            switch (pIcon)
            {
                // MessageBoxImage has alias values: Information equals Asterisk, Error and Stop
                // equal Hand, and Warning equals Exclamation. Those values therefore also land in
                // these cases.
                case MessageBoxImage.Asterisk:
                    fileName = "Information_48x48.png";
                    break;

                case MessageBoxImage.Hand:
                    fileName = "Error_48x48.png";
                    break;

                case MessageBoxImage.Exclamation:
                    fileName = "Warning_48x48.png";
                    break;

                case MessageBoxImage.None:
                    // Hidden, unlike Collapsed, keeps the 48x48 image slot and its 10-pixel right
                    // margin, so the message stays indented.
                    this.imagePlaceholder.Visibility = Visibility.Hidden;
                    return;

                case MessageBoxImage.Question:
                    fileName = "Question_48x48.png";
                    break;

                default:
                    throw new ArgumentOutOfRangeException("pIcon");
            }

            var imagePath = path + fileName;
            // The pack URI points into the DevExpress assembly named in path. That name must match
            // the assembly actually loaded, or the icon cannot be resolved.
            this.imagePlaceholder.Source = (ImageSource)new ImageSourceConverter().ConvertFromString(imagePath);
        }


        #endregion

        #region static methods

        /// <summary>
        /// Shows an information message box.
        /// </summary>
        /// <param name="pMessage">The message.</param> 
        /// <param name="pTitle">The title.</param> 
        /// <param name="pDetails">The details.</param> 
        /// <param name="pShowCancel">if set to <see langword="true"/> shows the cancel button.</param> 
        /// <param name="pOptions">The message box options.</param> 
        /// <returns>The message box result.</returns>                            
        public static MessageBoxResult ShowInformation(string pMessage, string pTitle = "", string pDetails = "", bool pShowCancel = false, MessageBoxOptions pOptions = MessageBoxOptions.None, bool pShowDetailsInHyperlink = false)
        {
            return ShowInformation(null, pMessage, pTitle, pDetails, pShowCancel, pOptions, pShowDetailsInHyperlink);
        }

        /// <summary>
        /// Shows an information message box.
        /// </summary>
        /// <param name="pOwner">The owner windows.</param>
        /// <param name="pMessage">The message.</param> 
        /// <param name="pTitle">The title.</param> 
        /// <param name="pDetails">The details.</param> 
        /// <param name="pShowCancel">if set to <see langword="true"/> shows the cancel button.</param> 
        /// <param name="pOptions">The message box options.</param> 
        /// <returns>The message box result.</returns>                            
        public static MessageBoxResult ShowInformation(Window pOwner, string pMessage, string pTitle = "", string pDetails = "", bool pShowCancel = false, MessageBoxOptions pOptions = MessageBoxOptions.None, bool pShowDetailsInHyperlink = false)
        {
            // OK is the default. When pShowCancel is set, Escape returns Cancel.
            return Show(pOwner, pMessage, pTitle, pDetails, pShowCancel ? MessageBoxButton.OKCancel : MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, pOptions, pShowDetailsInHyperlink);
        }

        /// <summary>
        /// Shows a question message box.
        /// </summary>
        /// <param name="pMessage">The message.</param>
        /// <param name="pTitle">The title.</param>
        /// <param name="pDetails">The details.</param>
        /// <param name="pShowCancel">if set to <see langword="true"/> shows the cancel button.</param> 
        /// <param name="pOptions">The message box options.</param> 
        /// <returns>The message box result.</returns>                            
        public static MessageBoxResult ShowQuestion(string pMessage, string pTitle = "", string pDetails = "", bool pShowCancel = false, MessageBoxOptions pOptions = MessageBoxOptions.None)
        {
            return ShowQuestion(null, pMessage, pTitle, pDetails, pShowCancel, pOptions);
        }

        /// <summary>
        /// Shows a question message box.
        /// </summary>
        /// <param name="pOwner">The owner windows.</param>
        /// <param name="pMessage">The message.</param>
        /// <param name="pTitle">The title.</param>
        /// <param name="pDetails">The details.</param>
        /// <param name="pShowCancel">if set to <see langword="true"/> shows the cancel button.</param> 
        /// <param name="pOptions">The message box options.</param> 
        /// <returns>The message box result.</returns>                            
        public static MessageBoxResult ShowQuestion(Window pOwner, string pMessage, string pTitle = "", string pDetails = "", bool pShowCancel = false, MessageBoxOptions pOptions = MessageBoxOptions.None)
        {
            // Yes is the default, so Enter answers Yes. Question boxes never use the hyperlink
            // mode.
            return Show(pOwner, pMessage, pTitle, pDetails, pShowCancel ? MessageBoxButton.YesNoCancel : MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes, pOptions, false);
        }

        /// <summary>
        /// Shows a warning message box.
        /// </summary>
        /// <param name="pMessage">The message.</param>
        /// <param name="pTitle">The title.</param>
        /// <param name="pDetails">The details.</param>
        /// <param name="pShowCancel">if set to <see langword="true"/> shows the cancel button.</param> 
        /// <param name="pOptions">The message box options.</param> 
        /// <returns>The message box result.</returns>                            
        public static MessageBoxResult ShowWarning(string pMessage, string pTitle = "", string pDetails = "", bool pShowCancel = false, MessageBoxOptions pOptions = MessageBoxOptions.None, bool pShowDetailsInHyperlink = false)
        {
            return ShowWarning(null, pMessage, pTitle, pDetails, pShowCancel, pOptions, pShowDetailsInHyperlink);
        }

        /// <summary>
        /// Shows a warning message box.
        /// </summary>
        /// <param name="pOwner">The owner windows.</param>
        /// <param name="pMessage">The message.</param>
        /// <param name="pTitle">The title.</param>
        /// <param name="pDetails">The details.</param>
        /// <param name="pShowCancel">if set to <see langword="true"/> shows the cancel button.</param> 
        /// <param name="pOptions">The message box options.</param> 
        /// <returns>The message box result.</returns>                            
        public static MessageBoxResult ShowWarning(Window pOwner, string pMessage, string pTitle = "", string pDetails = "", bool pShowCancel = false, MessageBoxOptions pOptions = MessageBoxOptions.None, bool pShowDetailsInHyperlink = false)
        {
            return Show(pOwner, pMessage, pTitle, pDetails, pShowCancel ? MessageBoxButton.OKCancel : MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, pOptions, pShowDetailsInHyperlink);
        }

        /// <summary>
        /// Shows an error message box.
        /// </summary>
        /// <param name="pException">The message.</param>
        /// <param name="pMessage">The message.</param>
        /// <param name="pTitle">The title.</param>
        /// <param name="pOptions">The message box options.</param> 
        /// <returns>The message box result.</returns>                            
        public static MessageBoxResult ShowError(Exception pException, string pMessage = "", string pTitle = "", MessageBoxOptions pOptions = MessageBoxOptions.None, bool pShowDetailsInHyperlink = false)
        {
            return ShowError(null, pException, pMessage, pTitle, pOptions, pShowDetailsInHyperlink);
        }

         

        /// <summary>
        /// Shows an error message box.
        /// </summary>
        /// <param name="pMessage">The message.</param>
        /// <param name="pTitle">The title.</param>
        /// <param name="pDetails">The details.</param>
        /// <param name="pShowCancel">if set to <see langword="true"/> shows the cancel button.</param> 
        /// <param name="pOptions">The message box options.</param> 
        /// <returns>The message box result.</returns>                            
        public static MessageBoxResult ShowError(string pMessage, string pTitle = "", string pDetails = "", bool pShowCancel = false, MessageBoxOptions pOptions = MessageBoxOptions.None, bool pShowDetailsInHyperlink = false)
        {
            return ShowError(null, pMessage, pTitle, pDetails, pShowCancel, pOptions, pShowDetailsInHyperlink);
        }

        /// <summary>
        /// Shows an error message box.
        /// </summary>
        /// <param name="pOwner">The owner windows.</param>
        /// <param name="pException">The exception.</param>
        /// <param name="pMessage">The message.</param>
        /// <param name="pTitle">The title.</param>
        /// <param name="pOptions">The message box options.</param> 
        /// <returns>The message box result.</returns>                            
        public static MessageBoxResult ShowError(Window pOwner, Exception pException, string pMessage = "", string pTitle = "", MessageBoxOptions pOptions = MessageBoxOptions.None, bool pShowDetailsInHyperlink = false)
        {
            string details = string.Empty;
            // pException is dereferenced here, before Show's try block, whenever pMessage is null
            // or empty. In that case it must not be null.
            return Show(pOwner, string.IsNullOrEmpty(pMessage) ? pException.Message : pMessage, pTitle, details, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, pOptions, false);
        }

        /// <summary>
        /// Shows an error message box.
        /// </summary>
        /// <param name="pOwner">The owner windows.</param>
        /// <param name="pMessage">The message.</param>
        /// <param name="pTitle">The title.</param>
        /// <param name="pDetails">The details.</param>
        /// <param name="pShowCancel">if set to <see langword="true"/> shows the cancel button.</param> 
        /// <param name="pOptions">The message box options.</param> 
        /// <returns>The message box result.</returns>                            
        public static MessageBoxResult ShowError(Window pOwner, string pMessage, string pTitle = "", string pDetails = "", bool pShowCancel = false, MessageBoxOptions pOptions = MessageBoxOptions.None, bool pShowDetailsInHyperlink = false)
        {
            return Show(pOwner, pMessage, pTitle, pDetails, pShowCancel ? MessageBoxButton.OKCancel : MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, pOptions, pShowDetailsInHyperlink);
        }

        /// <summary>
        /// Displays a message box with a specified message, title bar caption, buttons, icon, default button, options and details.
        /// </summary>
        /// <param name="pMessage">The message.</param>
        /// <param name="pTitle">The title.</param>
        /// <param name="pDetails">The details.</param>
        /// <param name="pButton">The buttons.</param>
        /// <param name="pIcon">The icon.</param>
        /// <param name="pDefaultResult">The default result.</param>
        /// <param name="pOptions">The message box options.</param> 
        /// <returns>The message box result.</returns>                            
        public static MessageBoxResult Show(string pMessage, string pTitle = "", string pDetails = "", MessageBoxButton pButton = MessageBoxButton.OK,
            MessageBoxImage pIcon = MessageBoxImage.None, MessageBoxResult pDefaultResult = MessageBoxResult.None, MessageBoxOptions pOptions = MessageBoxOptions.None, bool pShowDetailsInHyperlink = false)
        {
            return Show(null, pMessage, pTitle, pDetails, pButton, pIcon, pDefaultResult, pOptions, pShowDetailsInHyperlink);
        }

        /// <summary>
        /// Displays a message box with a specified message, title bar caption, buttons, icon, default button, options and details.
        /// </summary>
        /// <param name="pOwner">The owner windows.</param>
        /// <param name="pMessage">The message.</param>
        /// <param name="pTitle">The title.</param>
        /// <param name="pButton">The buttons.</param>
        /// <param name="pIcon">The icon.</param>
        /// <param name="pDefaultResult">The default result.</param>
        /// <param name="pOptions">The message box options.</param> 
        /// <returns>The message box result.</returns>                            
        public static MessageBoxResult Show(Window pOwner, string pMessage, string pTitle = "", MessageBoxButton pButton = MessageBoxButton.OK,
           MessageBoxImage pIcon = MessageBoxImage.None, MessageBoxResult pDefaultResult = MessageBoxResult.None, MessageBoxOptions pOptions = MessageBoxOptions.None, bool pShowDetailsInHyperlink = false)
        {
            return Show(pOwner, pMessage, pTitle, string.Empty, pButton, pIcon, pDefaultResult,
                pOptions, pShowDetailsInHyperlink);
        }

        /// <summary>
        /// Displays a message box with a specified message, title bar caption, buttons, icon, default button, options and details.
        /// </summary>
        /// <param name="pOwner">The owner windows.</param>
        /// <param name="pMessage">The message.</param>
        /// <param name="pTitle">The title.</param>
        /// <param name="pDetails">The details.</param>
        /// <param name="pButton">The buttons.</param>
        /// <param name="pIcon">The icon.</param>
        /// <param name="pDefaultResult">The default result.</param>
        /// <param name="pOptions">The message box options.</param> 
        /// <returns>The message box result.</returns>                            
        public static MessageBoxResult Show(Window pOwner, string pMessage, string pTitle = "", string pDetails = "", MessageBoxButton pButton = MessageBoxButton.OK,
            MessageBoxImage pIcon = MessageBoxImage.None, MessageBoxResult pDefaultResult = MessageBoxResult.None, MessageBoxOptions pOptions = MessageBoxOptions.None, bool pShowDetailsInHyperlink = false)
        {
            MessageBoxResult result = MessageBoxResult.None;

            try
            {
                // Window creation and ShowDialog must run on the UI thread, so Show can also be
                // called from worker threads. On the UI thread itself, Invoke runs the delegate
                // directly.
                result = Application.Current.Dispatcher.Invoke(() =>
                {
                    var messageBox = new MessageBox(pOwner, pMessage, pTitle, pDetails, pButton, pIcon, pDefaultResult, pOptions, pShowDetailsInHyperlink);
                    messageBox.ShowDialog();

                    return messageBox.MessageBoxResult;
                });
            }
            catch (Exception ex)
            {
                // Any exception thrown while building or showing the dialog lands here, such as an
                // unknown button or icon value or a bad hyperlink URI. The caller then receives
                // None.
                Konfig.Common.HandleException(ex, true);
            }

            return result;
        }
        //Including CheckBox, for Stock-Question
        public MessageBoxResult ShowQuestionWithCheckBox(string pCheckBoxContent, Konfig.DokumentTyp pCurrentDokumentTyp)
        {
            MessageBoxResult result = MessageBoxResult.None;

            try
            {
                result = Application.Current.Dispatcher.Invoke(() =>
                {
                    SetCheckBoxVisibility(pCheckBoxContent,  pCurrentDokumentTyp);
                    ShowDialog();
                    // The checkbox is read after ShowDialog returns, so this is its final state
                    // after the window closed. If the checkbox was never shown, it still holds the
                    // null set in the constructor, so CbxIsChecked comes back null.
                    CbxIsChecked = chkBox.IsChecked;

                    return MessageBoxResult;
                });
            }
            catch (Exception ex)
            {
                Konfig.Common.HandleException(ex, true);
            }

            return result;
        }
        
        private void SetCheckBoxVisibility(string pCheckBoxContent, Konfig.DokumentTyp pCurrentDokumentTyp)
        {
            // The checkbox appears only when stock keeping is on globally and content is given. An
            // empty string still shows the checkbox, with no text beside it.
            if (AppSettings.UsesLager && pCheckBoxContent != null)
            {
                bool usesStockInThisInvoiceType = false;

                // Document types not listed here leave usesStockInThisInvoiceType false, so the
                // checkbox stays collapsed.
                switch (pCurrentDokumentTyp)
                {
                    case Konfig.DokumentTyp.Angebot:
                        usesStockInThisInvoiceType = AppSettings.LagerAngebot;
                        break;
                    case Konfig.DokumentTyp.Rechnung:
                        usesStockInThisInvoiceType = AppSettings.LagerRechnung;
                        break;
                    case Konfig.DokumentTyp.Auftragsbestätigung:
                        usesStockInThisInvoiceType = AppSettings.LagerAuftrag;
                        break;
                    case Konfig.DokumentTyp.Lieferschein:
                        usesStockInThisInvoiceType = AppSettings.LagerLieferschein;
                        break;
                    case Konfig.DokumentTyp.Gutschrift:
                        usesStockInThisInvoiceType = AppSettings.LagerGutschrift;
                        break;
                    case Konfig.DokumentTyp.Bestellung:
                        usesStockInThisInvoiceType = AppSettings.LagerBestellung;
                        break;
                    case Konfig.DokumentTyp.Wareneingang:
                        usesStockInThisInvoiceType = AppSettings.LagerWareneingang;
                        break;
                }

                if (usesStockInThisInvoiceType)
                {
                    // Without three states, clicking toggles only between checked and unchecked.
                    chkBox.IsThreeState = false;
                    chkBox.Visibility = Visibility.Visible;
                    ChkBoxText.Text = pCheckBoxContent;
                    // The saved user preference pre-fills the checkbox each time the dialog is
                    // shown.
                    chkBox.IsChecked = AppDataSettings.UserSettings.ChangeStock;
                }
            }
        }
        

        #endregion

        private void Hyperlink_OnClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // NavigateUri comes from pDetails, set in the constructor in hyperlink mode.
                Konfig.Common.StartProcess(((Hyperlink)pSender).NavigateUri.ToString());
            }
            catch (Exception ex)
            {
                // A failure here is both logged and shown to the user, because the dialog stays
                // open after the click.
                Konfig.Common.HandleException(ex, true);
                Konfig.Common.ShowExceptionMessageBox(ex);
            }
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string pPropertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(pPropertyName));
        }

        #endregion
    }
}
