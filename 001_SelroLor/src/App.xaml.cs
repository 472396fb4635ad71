using System.Data.Common;
using System.Data.SqlClient;
using System.Windows;

namespace SelroLor
{
    /// <summary>
    /// The program's start.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // No machine.config registers the SqlClient provider on .NET, and EF opens DbDal through it.
            DbProviderFactories.RegisterFactory("System.Data.SqlClient", SqlClientFactory.Instance);
            base.OnStartup(e);
        }
    }
}
