using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using SelroLor.AppDataSettings;
using SelroLor.Konfig;
using SelroLor.SubControls;
using SelroLor.UserControls;

namespace SelroLor.LicenseForms
{
    /// <summary>
    ///     Interaction logic for EnterLicenceWindow.xaml
    /// </summary>
    public partial class EnterLicenceWindow
    {
        #region Init

        /// <summary>
        /// Initializes a new instance of the <see cref="EnterLicenceWindow"/> class.
        /// </summary>
        public EnterLicenceWindow()
        {
            InitializeComponent();
            // Exiting on close depends on the hosted control's ClosedFine flag, because the
            // licence handling happens inside EnterLicenceControl and not in this window.
            Closed += StartPage_Closed;
        }

        #endregion

        #region Events

        /// <summary>
        /// Handles the Closed event of the window.
        /// </summary>
        /// <param name="pSender">The source of the event.</param>
        /// <param name="pE">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void StartPage_Closed(object pSender, EventArgs pE)
        {
            // ClosedFine is a member of the hosted EnterLicenceControl; any close it has not
            // marked as fine ends the process.
            if (EnterLicenceControl.ClosedFine == false)
                Environment.Exit(0);
        }

        #endregion
    }
}
