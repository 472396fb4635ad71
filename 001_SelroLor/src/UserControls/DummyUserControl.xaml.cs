/*
 * WPF user control whose content comes from its XAML markup; DoNothing sets a fixed tooltip.
 */
using System.Windows.Controls;

namespace SelroLor.UserControls
{
    /// <summary>
    /// Interaction logic for DummyUserControl.xaml
    /// </summary>
    public partial class DummyUserControl : UserControl
    {
        public DummyUserControl()
        {
            InitializeComponent();
        }

        public void DoNothing()
        {
            // Overwrites any tooltip set in XAML.
            this.ToolTip = "asdqwe";
        }
    }
}
