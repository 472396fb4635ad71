/*
 * Two routed event argument types that each carry one view item, a KundePositionHistorieViewItem
 * or a ProduktPositionHistorieViewItem, to event handlers.
 */
using System.Windows;
using SelroLor.DAL.ViewItems;

namespace SelroLor.Reports.EventArgsHelpers
{
    public class KundePositionHistorieRoutedEventArgs : RoutedEventArgs
    {
        public KundePositionHistorieViewItem KundePositionHistorieViewItem { get; set; }
    }

    public class ProduktPositionHistorieRoutedEventArgs : RoutedEventArgs
    {
        public ProduktPositionHistorieViewItem ProduktPositionHistorieViewItem { get; set; }
    }
}
