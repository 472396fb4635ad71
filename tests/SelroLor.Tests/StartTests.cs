using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using LogicNP.CryptoLicensing;
using SelroLor.AppDataSettings;
using SelroLor.Konfig;
using Xunit;

namespace SelroLor.Tests
{
    /// <summary>
    /// The program's start and shell under its windows: where the start leads, the edition without
    /// a licence, the update check's reading of the download page, and the log file (the ini
    /// file's language, font size and theme: UserSettingsTests). Shares the user settings with
    /// UserSettingsTests.
    /// </summary>
    [Collection("UserSettings ini")]
    public class StartTests
    {
        [Fact]
        public void StartLeadsToTheLicenceOrSetupUnlessLicencedAndSetUp()
        {
            // the licence stand-in holds no licence: start page, also after the setup
            Assert.Equal(VersionSettings.StartWindow.StartPage, VersionSettings.GetStartWindow(new CryptoLicense().Status, true));
            Assert.Equal(VersionSettings.StartWindow.DemoExpiredWindow, VersionSettings.GetStartWindow(LicenseStatus.TrialExpired, true));
            Assert.Equal(VersionSettings.StartWindow.StartPage, VersionSettings.GetStartWindow(LicenseStatus.OK, false));
            Assert.Equal(VersionSettings.StartWindow.MainWindow, VersionSettings.GetStartWindow(LicenseStatus.OK, true));
        }

        [Fact]
        public void WithoutLicenceTheEditionStaysDemoWithItsAddOns()
        {
            VersionSettings.Version = VersionCodes.Demo;
            VersionSettings.RemainingDay = 12;
            VersionSettings.HasAmazon = true;

            VersionSettings.CheckFeatures(new CryptoLicense());

            Assert.Equal(VersionCodes.Demo, VersionSettings.Version);
            Assert.Equal(0, VersionSettings.RemainingDay);
            Assert.True(VersionSettings.HasKasse);
            Assert.True(VersionSettings.HasRechnungsKreis);
            Assert.False(VersionSettings.HasAmazon);
        }

        private static string _downloadPage;

        static StartTests()
        {
            // The download page comes from the test, not from the server.
            WebRequest.RegisterPrefix("https://www.software-vendor.example/", new PageRequestCreator());
        }

        [Theory]
        [InlineData("<p>Hier SolmeRel CyriVel 2 (3.42.1) herunterladen</p>", "3.42.1")]
        [InlineData("<p>Hier CyriVel 2 (3.43.0)</p>", "3.43.0")]
        [InlineData("<p>Hier CyriVel 2 (neu)</p>", null)]
        [InlineData("<p>Keine Version</p>", null)]
        public void UpdateCheckReadsTheVersionOfTheDownloadPage(string pPage, string pExpected)
        {
            _downloadPage = pPage;

            var vVersion = VersionSettings.GetInternetVersion();

            Assert.Equal(pExpected == null ? null : new Version(pExpected), vVersion);
        }

        [Fact]
        public void HandleExceptionWritesTheLogFileBesideTheProgram()
        {
            var vMarker = "Issue4 " + Guid.NewGuid();
            // the program's own form of the path: beside the program on Windows
            var vLog = Path.GetDirectoryName(Common.GetExecutingAssemblyPath() + "\\") + "\\" + Constants.LogFileNameK;

            Common.HandleException(new InvalidOperationException(vMarker), false, "beim Test");

            var vText = string.Empty;
            for (var i = 0; i < 50 && !vText.Contains(vMarker); i++)
            {
                Thread.Sleep(100);
                vText = File.Exists(vLog) ? File.ReadAllText(vLog) : string.Empty;
            }
            Assert.Contains("Exception message: " + vMarker, vText);
            Assert.Contains("beim Test", vText);
        }

        private class PageRequestCreator : IWebRequestCreate
        {
            public WebRequest Create(Uri pUri) => new PageRequest();
        }

#pragma warning disable SYSLIB0014
        private class PageRequest : WebRequest
        {
            public override WebResponse GetResponse() => new PageResponse();
        }

        private class PageResponse : WebResponse
        {
            public override Stream GetResponseStream() => new MemoryStream(Encoding.UTF8.GetBytes(_downloadPage));
        }
#pragma warning restore SYSLIB0014
    }
}
