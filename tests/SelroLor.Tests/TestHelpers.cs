using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Transactions;
using SelroLor.AppDataSettings;
using SelroLor.DAL;
using SelroLor.Konfig;
using Xunit;

// The program keeps its caches and settings in static members, which most tests fill: run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelroLor.Tests
{
    /// <summary>
    /// What several test files share: the shipped model without a server, a stand-in for the server
    /// under the DAL's own contexts, an invoice in the caches, a payment booking, and a listener on
    /// this machine that answers in turn.
    /// </summary>
    internal static class TestHelpers
    {
        /// <summary>
        /// The shipped model (DAL.DbDal.csdl/.ssdl/.msl in the program) for SQL Server, with the
        /// provider registered as App does it; no connection is opened.
        /// </summary>
        internal static string ConnectionString
        {
            get
            {
                DbProviderFactories.RegisterFactory("System.Data.SqlClient", SqlClientFactory.Instance);
                return "metadata=res://*/DAL.DbDal.csdl|res://*/DAL.DbDal.ssdl|res://*/DAL.DbDal.msl;provider=System.Data.SqlClient;"
                       + "provider connection string=\"data source=(LocalDB)\\MSSQLLocalDB;initial catalog=SelroLor;integrated security=True\"";
            }
        }

        /// <summary>The shipped model without a server: saving fails, Create still hands the record back.</summary>
        internal static DbDal ModelOnly() => new DbDal(ConnectionString, true);

        /// <summary>
        /// The server for a DAL method that opens its own context on "DbDal" (testhost.dll.config names
        /// it on the shipped model), while in use: connections count as open without opening, each
        /// command's SQL is kept in Sql and each write with its parameter values in Writes, queries find
        /// the Rows of their table (none unless given), writes change one. EF saves in the ambient
        /// transaction this opens instead of beginning one on the connection, which is not open.
        /// </summary>
        internal sealed class NoServer : DatabaseLogFormatter, IDisposable
        {
            internal readonly List<string> Sql = new List<string>();
            internal readonly List<(string Sql, object[] Values)> Writes = new List<(string Sql, object[] Values)>();
            /// <summary>By table, e.g. "[dbo].[Dokumente]": the entities a query finds, under the query's column names.</summary>
            internal readonly Dictionary<string, object[]> Rows = new Dictionary<string, object[]>();
            private readonly HashSet<DbConnection> _open = new HashSet<DbConnection>();
            private readonly TransactionScope _transaction = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled);

            internal NoServer() : base(pX => { })
            {
                DbProviderFactories.RegisterFactory("System.Data.SqlClient", SqlClientFactory.Instance);
                DbInterception.Add(this);
            }

            public void Dispose()
            {
                _transaction.Dispose();
                DbInterception.Remove(this);
            }

            public override void ReaderExecuting(DbCommand c, DbCommandInterceptionContext<DbDataReader> x)
            {
                Sql.Add(c.CommandText);
                var vTable = new DataTable();
                var vRows = Rows.FirstOrDefault(pX => c.CommandText.Contains("FROM " + pX.Key + " ")).Value ?? new object[0];
                // the columns by the select list's names, only for a query that finds rows
                var vNames = vRows.Any() ? Regex.Matches(c.CommandText.Split("FROM")[0], @" AS \[(\w+)\]").Select(pX => pX.Groups[1].Value) : new string[0];
                foreach (var vName in vNames)
                {
                    var vType = vRows[0].GetType().GetProperty(vName)?.PropertyType ?? typeof(object);
                    vTable.Columns.Add(vName, Nullable.GetUnderlyingType(vType) ?? vType);
                }
                foreach (var vRow in vRows)
                    vTable.Rows.Add(vTable.Columns.Cast<DataColumn>().Select(pC => vRow.GetType().GetProperty(pC.ColumnName)?.GetValue(vRow) ?? DBNull.Value).ToArray());
                x.Result = vTable.CreateDataReader();
            }
            public override void NonQueryExecuting(DbCommand c, DbCommandInterceptionContext<int> x)
            {
                Sql.Add(c.CommandText);
                Writes.Add((c.CommandText, c.Parameters.Cast<DbParameter>().Select(pX => pX.Value).ToArray()));
                x.Result = 1;
            }
            public override void ScalarExecuting(DbCommand c, DbCommandInterceptionContext<object> x) { Sql.Add(c.CommandText); x.Result = null; }

            // EF follows the store connection's StateChange event and asks its State.
            public override void Opening(DbConnection c, DbConnectionInterceptionContext x) => x.SuppressExecution();
            public override void Opened(DbConnection c, DbConnectionInterceptionContext x)
            {
                _open.Add(c);
                typeof(DbConnection).GetMethod("OnStateChange", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(c, new object[] { new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open) });
            }
            public override void Closing(DbConnection c, DbConnectionInterceptionContext x) { x.SuppressExecution(); _open.Remove(c); }
            public override void Closed(DbConnection c, DbConnectionInterceptionContext x) { }
            public override void StateGetting(DbConnection c, DbConnectionInterceptionContext<ConnectionState> x) { if (_open.Contains(c)) x.Result = ConnectionState.Open; }
        }

        /// <summary>An open invoice of the positions, numbered in order, in the document and in AppData; no payments.</summary>
        internal static Dokument Invoice(params Position[] pPositions)
        {
            var vDokument = new Dokument { ID = Guid.NewGuid(), Typ = (int)DokumentTyp.Rechnung, Status = (int)DokumentStatus.Offen };
            var vIndex = 1;
            foreach (var vPosition in pPositions)
            {
                vPosition.ID = Guid.NewGuid();
                vPosition.DokumentID = vDokument.ID;
                vPosition.Index = vIndex++;
                vDokument.Position.Add(vPosition);
            }
            AppData.PositionList.Load(pPositions);
            AppData.BuchungList.Load(new Buchung[0]);
            return vDokument;
        }

        /// <summary>A booking as ZahlungWindow writes it (amount in Netto, no VAT).</summary>
        internal static Buchung Booking(Dokument pDokument, BuchungTyp pTyp, decimal pBetrag, int pNummer, DateTime? pDatum = null) =>
            new Buchung { ID = Guid.NewGuid(), Dokument_ID = pDokument.ID, Typ = (int)pTyp, Netto = pBetrag, Ust = 0m, Nummer = pNummer, Datum = pDatum };

        internal static int FreePort()
        {
            var vProbe = new TcpListener(IPAddress.Loopback, 0);
            vProbe.Start();
            var vPort = ((IPEndPoint)vProbe.LocalEndpoint).Port;
            vProbe.Stop();
            return vPort;
        }

        /// <summary>Answers the requests in turn with the status and body; gives the headers and body each one sent.</summary>
        internal static async Task<List<(NameValueCollection Headers, string Body)>> Serve(HttpListener pListener, params (int Status, string Body)[] pAnswers)
        {
            var vSent = new List<(NameValueCollection Headers, string Body)>();
            foreach (var vAnswer in pAnswers)
            {
                var vContext = await pListener.GetContextAsync().WaitAsync(TimeSpan.FromSeconds(30));
                using (var vReader = new StreamReader(vContext.Request.InputStream, Encoding.UTF8))
                {
                    vSent.Add((vContext.Request.Headers, await vReader.ReadToEndAsync()));
                }
                var vBytes = Encoding.UTF8.GetBytes(vAnswer.Body);
                vContext.Response.StatusCode = vAnswer.Status;
                vContext.Response.ContentType = "text/xml; charset=utf-8";
                await vContext.Response.OutputStream.WriteAsync(vBytes);
                vContext.Response.Close();
            }
            return vSent;
        }
    }
}
