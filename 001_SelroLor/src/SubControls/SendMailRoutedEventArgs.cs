/*
 * Routed event arguments carrying two extra strings, Text and Name.
 */
using System.Windows;

namespace SelroLor.SubControls
{
    public class SendMailRoutedEventArgs : RoutedEventArgs
    {
        public string Text { get; set; }
        public string Name { get; set; }
    }
}
