/*
 * A progress window whose XAML binds to its own properties for a percentage and a status text.
 * Each setter raises PropertyChanged, with the property name filled in by CallerMemberName.
 * Callers push progress through UpdateParameters and set CancellationTokenSource themselves. The
 * cancel button cancels that source and sends any exception to Common.HandleException.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Threading;
using System.Runtime.CompilerServices;
using SelroLor.Konfig;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace SelroLor.Windows
{
    /// <summary>
    /// Interaction logic for ConverterLoadingWindow.xaml
    /// </summary>
    public partial class ConverterLoadingWindow : DXWindow, INotifyPropertyChanged
    {

        #region Public accessors

        private decimal _loadingPercentageValue;
        public decimal LoadingPercentageValue
        {
            get => _loadingPercentageValue;
            set
            {
                _loadingPercentageValue = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Public properties

        private string _rowsStatus;
        public string RowsStatus
        {
            get => _rowsStatus;
            set
            {
                _rowsStatus = value;
                OnPropertyChanged();
            }
        }

        public CancellationTokenSource CancellationTokenSource { get; set; }
        #endregion

        #region Constructor

        public ConverterLoadingWindow()
        {
            InitializeComponent();

            // Using the window as its own data context lets the XAML bindings resolve directly
            // against these properties.
            DataContext = this;
        }

        private void BtnCancel(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // This only signals the token; the window itself is not closed here.
                CancellationTokenSource.Cancel();
            }
            catch (Exception exception)
            {
                Common.HandleException(exception, true, null);
            }
        }
        #endregion

        /// <summary>
        /// The percentage is optional: passing only a status, such as "10/200", updates the text
        /// and leaves the last percentage unchanged.
        /// </summary>
        public void UpdateParameters(string pRowsStatus, decimal? pErcentage = null)
        {
            RowsStatus = pRowsStatus;

            if (pErcentage.HasValue)
                LoadingPercentageValue = pErcentage.Value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string pRopertyName = null)
        {
            // The null-conditional call skips raising the event when no binding has subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(pRopertyName));
        }
    }
}
