using System.Windows.Controls;

namespace SelroLor.SubControls
{
    /// <summary>
    /// A list of documents (name, status, customer, date, amount); the host sets ItemsSource and
    /// reads SelectedItem/SelectedItems.
    /// </summary>
    public partial class DokumentListBox : ListBox
    {
        public DokumentListBox()
        {
            InitializeComponent();
        }
    }
}
