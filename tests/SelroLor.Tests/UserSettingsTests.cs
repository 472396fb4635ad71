using System;
using System.IO;
using SelroLor.AppDataSettings;
using SelroLor.Konfig;
using Xunit;

namespace SelroLor.Tests
{
    /// <summary>
    /// User settings kept in SelroLorUserSettings.ini beside the program, written and read back
    /// through UserSettings, the language through Common.SaveCultureToIni.
    /// </summary>
    [Collection("UserSettings ini")]
    public class UserSettingsTests
    {
        [Fact]
        public void SavedSettingsAreReadBackFromTheIniFile()
        {
            var vFile = Path.Combine(AppContext.BaseDirectory, "SelroLorUserSettings.ini");
            File.WriteAllText(vFile, "; kept from an earlier run\nSchonDa=1\n");
            try
            {
                UserSettings.OwnerName = "Muster = GmbH";
                UserSettings.MahnungOpenMahnungWindow = false;
                UserSettings.AmazonDateTo = new DateTime(2024, 2, 29);
                UserSettings.CurrentTheme = "MetropolisDark";
                UserSettings.FontSize = FontSize.Big.ToString();
                // the language page saves through Common.SaveCultureToIni, the other settings through Save
                UserSettings.Save();
                Common.SaveCultureToIni("en-GB");

                var vText = File.ReadAllText(vFile);
                Assert.Contains("SchonDa=1", vText);
                Assert.Contains("OwnerName=Muster = GmbH", vText);

                UserSettings.OwnerName = "nicht gespeichert";
                UserSettings.MahnungOpenMahnungWindow = true;
                UserSettings.CurrentTheme = "DeepBlue";
                UserSettings.FontSize = "small";
                UserSettings.CurrentLanguage = "hu-HU";
                UserSettings.Load();

                Assert.Equal("Muster = GmbH", UserSettings.OwnerName);
                Assert.False(UserSettings.MahnungOpenMahnungWindow);
                Assert.Equal(new DateTime(2024, 2, 29), UserSettings.AmazonDateTo);
                Assert.Equal("MetropolisDark", UserSettings.CurrentTheme);
                Assert.Equal("Big", UserSettings.FontSize);
                Assert.Equal("en-GB", UserSettings.CurrentLanguage);

                // a size stored in lower case still names its dictionary Themes/Small.xaml
                UserSettings.FontSize = "small";
                Assert.Equal("Small", UserSettings.FontSize);
            }
            finally
            {
                File.Delete(vFile);
            }
        }
    }
}
