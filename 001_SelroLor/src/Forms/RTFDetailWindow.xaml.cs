/*
 * Modal editor for the RTF text of one position. The position is bound as the layout's data
 * context. The cancel button closes without copying anything, while the Abbruch handler writes the
 * editor's RTF back into CurrentPos before closing with DialogResult true.
 */
using System;
using System.Windows;

using SelroLor.DAL;
using SelroLor.Konfig;

namespace SelroLor.Forms
{
    /// <summary>
    /// Interaction logic for RTFDetailWindow.xaml
    /// </summary>
    public partial class RTFDetailWindow
    {
        //====================================================================  
        /// <summary>
        /// Set/Get the aktual Position
        /// </summary>
        public Position CurrentPos { get; set; }

        //====================================================================  
        /// <summary>
        /// Create new instance of class RTFDetailWindow
        /// </summary>
        /// <param name="pGetCurrentPosition">Current Position</param>
        public RTFDetailWindow(Position pGetCurrentPosition)
        {
            CurrentPos = pGetCurrentPosition;

            InitializeComponent();

            DockLayoutManager.DataContext = CurrentPos;
        }

        //====================================================================  
        /// <summary>
        /// Cancell Button clicked => close window
        /// </summary>
        private void BtnCancelClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                // Closing without setting DialogResult makes ShowDialog return false to the
                // caller.
                Close();
            }
            catch (Exception ex)
            {
                Common.HandleException(ex, true);
                Common.ShowExceptionMessageBox(ex);
            }
        }

        //====================================================================  

        private void BtnAbbruchClick(object pSender, RoutedEventArgs pE)
        {
            // Copies the editor content into CurrentPos only on this path; the cancel handler
            // leaves RtfText untouched.
            CurrentPos.RtfText = rtfText.RtfText;
            DialogResult = true;
            Close();
        }
    }
}
