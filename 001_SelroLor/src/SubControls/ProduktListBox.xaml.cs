/*
 * Extends ListBox with a bubbling routed event, OpenProdukt, which ancestor elements can subscribe
 * to through the CLR event wrapper; the click handler OpenProduktClick raises it from the list box
 * itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SelroLor.Konfig;
using Common = SelroLor.Konfig.Common;

namespace SelroLor.SubControls
{
    /// <summary>
    /// Interaktionslogik für ProduktListBox.xaml
    /// </summary>
    public partial class ProduktListBox : ListBox
    {

        /// <summary>
        /// AddHandler and RemoveHandler go through this field, so the registered name string only
        /// matters to lookups by name.
        /// </summary>
        public static readonly RoutedEvent OpenProduktvent = EventManager.RegisterRoutedEvent("OpenProduktventSolmeRel", RoutingStrategy.Bubble, typeof(OpenProduktventHandler), typeof(ProduktListBox));
        public delegate void OpenProduktventHandler(object sender, RoutedEventArgs e);
        public event OpenProduktventHandler OpenProdukt
        {
            add => AddHandler(OpenProduktvent, value);
            remove => RemoveHandler(OpenProduktvent, value);
        }
        public ProduktListBox()
        {
            InitializeComponent();
        }

        private void OpenProduktClick(object sender, RoutedEventArgs e)
        {
            try
            {
                RoutedEventArgs args = new RoutedEventArgs
                {
                    RoutedEvent = OpenProduktvent
                };

                // Only the event is set, so RaiseEvent makes this list box the Source; handlers
                // get no item data from these args.
                this.RaiseEvent(args);
            }
            catch (Exception ex)
            {
                // Exceptions from handlers run during RaiseEvent end here instead of propagating.
                Common.HandleException(ex);
            }
        }
    }
}
