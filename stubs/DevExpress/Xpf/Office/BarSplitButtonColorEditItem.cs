// Stand-in for DevExpress: DevExpress.Xpf.Office.UI.BarSplitButtonColorEditItem, a bar button whose
// popup offers colours; choosing one runs the item's command with that colour.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Office.UI
{
    public class BarSplitButtonColorEditItem : BarSplitButtonItem
    {
        private static readonly Color[] Colors =
        {
            System.Windows.Media.Colors.Black, System.Windows.Media.Colors.White, System.Windows.Media.Colors.Red,
            System.Windows.Media.Colors.Orange, System.Windows.Media.Colors.Yellow, System.Windows.Media.Colors.Green,
            System.Windows.Media.Colors.Blue, System.Windows.Media.Colors.Purple, System.Windows.Media.Colors.Gray
        };

        public BarSplitButtonColorEditItem()
        {
            ActAsDropDown = true;
            PopupControl = new PopupMenu();
            foreach (var color in Colors)
            {
                var item = new MenuItem { Header = new Border { Width = 40, Height = 14, Background = new SolidColorBrush(color), BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1) } };
                item.Click += (s, e) =>
                {
                    if (Command is RoutedCommand routed) routed.Execute(color, CommandTarget);
                    else if (Command?.CanExecute(color) == true) Command.Execute(color);
                };
                PopupControl.Items.Add(item);
            }
        }
    }
}
