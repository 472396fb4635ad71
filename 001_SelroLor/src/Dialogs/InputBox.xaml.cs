using System.Windows;

namespace SelroLor.Dialogs
{
    /// <summary>
    /// Asks for one line of text: the prompt above a text box, OK and Cancel.
    /// </summary>
    public partial class InputBox : Window
    {
        public InputBox(string pPrompt, string pTitle)
        {
            InitializeComponent();
            tbPrompt.Text = pPrompt;
            Title = pTitle;
        }

        public string ResponseText => tbResponse.Text;

        private void OkClick(object pSender, RoutedEventArgs pE)
        {
            DialogResult = true;
        }
    }
}
