// Stand-in for DevExpress: theme names (application-wide and per element) and the splash-screen
// interface. The suite's themes are not rebuilt: a theme name is kept, and the elements keep the
// plain WPF look.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public static class ApplicationThemeHelper
    {
        /// <summary>The theme the application uses; new elements read it through ThemeManager.</summary>
        public static string ApplicationThemeName { get; set; }
    }

    public static class ThemeManager
    {
        public static readonly DependencyProperty ThemeNameProperty = DependencyProperty.RegisterAttached(
            "ThemeName", typeof(string), typeof(ThemeManager),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public static void SetThemeName(DependencyObject element, string value) => element.SetValue(ThemeNameProperty, value);
    }

    /// <summary>A splash screen that reports progress and closes itself.</summary>
    public interface ISplashScreen
    {
        void Progress(double value);
        void CloseSplashScreen();
        void SetProgressState(bool isIndeterminate);
    }
}
