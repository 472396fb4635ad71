namespace SelroLor.Windows
{
    /// <summary>
    /// Interaction logic for LoadingWindow.xaml
    /// </summary>
    public partial class LoadingWindow
    {
        /// <summary>
        /// LoadingWindow.
        /// </summary>
        public LoadingWindow()
        {
            // Builds the XAML-defined elements; they do not exist before this call.
            InitializeComponent();
        }
    }
}
