/*
 * List box whose context menu is hidden on load unless some code has subscribed to OpenKunde;
 * clicking that menu raises the event, which bubbles to ancestors.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using SelroLor.Konfig;

#endregion

namespace SelroLor.SubControls
{
    public partial class KundeListBox
    {
        /// <summary>
        /// Set by the add accessor and never reset by remove.
        /// </summary>
        private bool _openKundeEventHandlerIsAdded;

        #region Delegates

        public delegate void OpenKundeEventHandler(object pSender, RoutedEventArgs pE);

        #endregion

        #region Dependency Properties

        public static RoutedEvent OpenKundeEvent = EventManager.RegisterRoutedEvent(
            "OpenKundeEventSolmeRel",
            RoutingStrategy.Bubble,
            typeof(OpenKundeEventHandler),
            typeof(KundeListBox)
        );

        public event OpenKundeEventHandler OpenKunde
        {
            add
            {
                AddHandler(OpenKundeEvent, value);
                _openKundeEventHandlerIsAdded = true;
            }
            remove
            {
                RemoveHandler(OpenKundeEvent, value);
            }
        }

        #endregion

        #region Constructor

        public KundeListBox()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Checked only at Loaded, so a handler added later does not bring the menu back.
        /// </summary>
        private void ListBoxLoaded(object pSender, RoutedEventArgs pE)
        {
            if (!_openKundeEventHandlerIsAdded)
            {
                contextMenu.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Plain RoutedEventArgs carry no data about the clicked entry; exceptions from handlers
        /// are logged, not shown.
        /// </summary>
        private void OpenKundeClick(object pSender, RoutedEventArgs pE)
        {
            try
            {
                var vRoutedEventArgs = new RoutedEventArgs { RoutedEvent = OpenKundeEvent };
                RaiseEvent(vRoutedEventArgs);
            }
            catch (Exception e)
            {
                Common.HandleException(e);
            }
        }

        #endregion
    }
}
