// Stand-in for DevExpress: DevExpress.Xpf.Core.DXWindow, the program's window base. A plain WPF
// window; the suite's own window chrome and themes are not rebuilt.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public class DXWindow : Window
    {
    }
}
