using System;
using System.IO;
using SelroLor.AppDataSettings;
using Xunit;

namespace SelroLor.Tests
{
    /// <summary>
    /// User settings kept in SelroLorUserSettings.ini beside the program, written and read back
    /// through UserSettings.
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
                UserSettings.Save();

                var vText = File.ReadAllText(vFile);
                Assert.Contains("SchonDa=1", vText);
                Assert.Contains("OwnerName=Muster = GmbH", vText);

                UserSettings.OwnerName = "nicht gespeichert";
                UserSettings.MahnungOpenMahnungWindow = true;
                UserSettings.Load();

                Assert.Equal("Muster = GmbH", UserSettings.OwnerName);
                Assert.False(UserSettings.MahnungOpenMahnungWindow);
                Assert.Equal(new DateTime(2024, 2, 29), UserSettings.AmazonDateTo);
            }
            finally
            {
                File.Delete(vFile);
            }
        }
    }
}
