using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Windows;
using LogicNP.CryptoLicensing;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using SelroLor.LicenseForms;

namespace SelroLor
{
    /// <summary>
    /// The program's start: user settings, culture, theme and font size; splash; database; licence;
    /// then the first window.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // No machine.config registers the SqlClient provider on .NET, and EF opens DbDal through it.
            DbProviderFactories.RegisterFactory("System.Data.SqlClient", SqlClientFactory.Instance);
            base.OnStartup(e);

            try
            {
                // The ini file beside the program; MainWindow only shows what it holds.
                UserSettings.Load();
                Common.SetCulture(UserSettings.CurrentLanguage);
                Common.ChangeCurrentTheme(UserSettings.CurrentTheme);
                Common.ChangeFontSize(UserSettings.FontSize);
                Common.ShowSplash();

                if (DbHelpers.RunSqlServer)
                {
                    DbHelpers.CheckSqlServerConnectionData(UserSettings.DatenbankSqlServerAddress, UserSettings.DatenbankSqlServerDbName,
                                                           UserSettings.DatenbankSqlServerPwd, UserSettings.DatenbankSqlServerUserId);
                }

                DbHelpers.UpdateDb(new DbDal("DbDal"));
                AppData.Load();
                // Again, now that the currency settings of the database are loaded.
                Common.SetCulture(UserSettings.CurrentLanguage);

                // The stored licence, set up as EnterLicenceControl.ValidateLicence stores it.
                var vLicense = new CryptoLicense
                {
                    ValidationKey = "<license-validation-key>",
                    LicenseServiceURL = ConstantsUrls.LicenseServiceUrlK,
                    StorageMode = LicenseStorageMode.UserFolder
                };
                UsageReporter.Init(vLicense);
                VersionSettings.CheckFeatures(vLicense);

                switch (VersionSettings.GetStartWindow(vLicense.Status, AppSettings.StartedFirstTime))
                {
                    case VersionSettings.StartWindow.DemoExpiredWindow:
                        Helpers.ShowWindowAndHideSplash(new DemoExpiredWindow());
                        break;
                    case VersionSettings.StartWindow.StartPage:
                        Helpers.ShowWindowAndHideSplash(new StartPage());
                        break;
                    default:
                        Helpers.ShowWindowAndHideSplash(new MainWindow(), true);
                        break;
                }
            }
            catch (Exception ex)
            {
                Common.HideSplash();
                Common.HandleException(ex);
                Common.ShowExceptionMessageBox(ex);
                Environment.Exit(0);
            }
        }
    }
}
