using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using DradeTia.Management.Utility.Application_Shared;
using DradeTia.Management.Utility.Application_Workers;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The SQL Server stand-in from stubs/, on a free loopback port, for the tests of one class.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        public const string Password = "Sa;Secret=1";
        public readonly string Server;
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();

        public StandInServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = "127.0.0.1," + port;
            process = Mono("SqlServerStandIn.exe", port + " " + Password);
            process.StandardOutput.ReadLine();
            // Drains all later output into the shared buffer under its lock, keeping the pipe from
            // filling and letting Printed search it; a background thread does not keep the run
            // alive.
            new System.Threading.Thread(() =>
            {
                for (string line; (line = process.StandardOutput.ReadLine()) != null; )
                    lock (output) output.AppendLine(line);
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Whether the stand-in has printed the text, given its output a few seconds to arrive.
        /// </summary>
        public bool Printed(string text)
        {
            // The sleep sits in the increment, outside the lock, so the reader can append
            // meanwhile; 50 checks 100 ms apart give about five seconds.
            for (int i = 0; i < 50; i++, System.Threading.Thread.Sleep(100))
                lock (output)
                    if (output.ToString().Contains(text)) return true;
            return false;
        }

        public static Process Mono(string program, string arguments)
        {
            // Only the program path is quoted; arguments go as given. Output is redirected, so
            // callers must read it.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program) + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            };
            return Process.Start(start);
        }

        public SqlConnection Open(string database)
        {
            // Pooling off makes disposing really close the connection; the caller owns the open
            // connection returned.
            var connection = new SqlConnection(new SqlConnectionStringBuilder { DataSource = Server, InitialCatalog = database, UserID = "sa", Password = Password, Pooling = false }.ConnectionString);
            connection.Open();
            return connection;
        }

        public void Dispose()
        {
            process.Kill();
            process.Dispose();
        }
    }

    public class DatabaseUtilityTests : IClassFixture<StandInServer>
    {
        readonly StandInServer sql;

        public DatabaseUtilityTests(StandInServer sql) { this.sql = sql; }

        string RunUtility(string database, string password, out int exitCode)
        {
            // Database Dispatcher gives C:\Data\Dispatcher.mdf and C:\Data\Dispatcher_log.ldf,
            // followed by user sa and the password.
            using (var utility = StandInServer.Mono("DradeTia.Management.Utility.exe", string.Format(
                "\"{0}\" {1} \"C:\\Data\\{1}.mdf\" \"C:\\Data\\{1}_log.ldf\" sa {2}", sql.Server, database, password)))
            {
                // Reading to the end before WaitForExit keeps a child blocked on a full pipe from
                // stalling the wait.
                string text = utility.StandardOutput.ReadToEnd();
                utility.WaitForExit();
                exitCode = utility.ExitCode;
                return text;
            }
        }

        [Fact]
        public void CreatesTheDatabaseWithItsLoginRolesAndTablesAndRefusesASecondRun()
        {
            int exitCode;
            string text = RunUtility("Dispatcher", StandInServer.Password, out exitCode);
            Assert.Contains("OK: Success!", text);
            Assert.Equal(0, exitCode);

            var database = new DatabaseParam { ServerName = sql.Server, DatabaseName = "Dispatcher" };
            Assert.True(SQLDatabaseHelper.CheckSQLDatabaseExistence(database, false, "sa", StandInServer.Password));
            using (var connection = sql.Open("Dispatcher"))
            {
                // The helpers take the connection by ref, and a using variable cannot be passed by
                // ref.
                var open = connection;
                Assert.True(SQLDatabaseHelper.CheckUsrLoginExistence(ref open, "TTUser"));
                Assert.True(SQLDatabaseHelper.CheckSQLTableExistence(ref open, "VUEMApps"));
                Assert.False(SQLDatabaseHelper.CheckSQLTableExistence(ref open, "Other"));
            }
            Assert.True(sql.Printed("EXEC sp_addrolemember 'db_datareader','TTUser'"));
            Assert.True(sql.Printed("EXEC sp_addrolemember 'db_datawriter','TTUser'"));

            // The database from the first run still exists, so this run must fail with exit code
            // 1.
            text = RunUtility("Dispatcher", StandInServer.Password, out exitCode);
            Assert.Contains("FAILED: Создание Базы Данных", text);
            Assert.Equal(1, exitCode);
        }

        [Fact]
        public void NotificationSetUpEnablesTheBrokerAndCreatesTheMasterKeyOnce()
        {
            int exitCode;
            RunUtility("Notified", StandInServer.Password, out exitCode);
            Assert.Equal(0, exitCode);
            using (var connection = sql.Open("Notified"))
            {
                Assert.True(ChangesNotificationHelper.SetEnablebroker(connection));
                Assert.True(ChangesNotificationHelper.SetEnableNewbroker(connection));
                Assert.True(ChangesNotificationHelper.CreateMasterKeyWithPassword(connection, "Key'Secret1"));
                var refused = Assert.Throws<SqlException>(() => ChangesNotificationHelper.CreateMasterKeyWithPassword(connection, "Key'Secret1"));
                Assert.Equal(15578, refused.Number);
            }
        }

        [Fact]
        public void AWrongPasswordIsReportedAsBadCredentials()
        {
            int exitCode;
            string text = RunUtility("Refused", "wrong", out exitCode);
            Assert.Contains("Bad username or password.", text);
            Assert.Equal(1, exitCode);
        }

        [Fact]
        public void ScriptsAreSplitAtGoLines()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // GO lines appear in upper case, lower case and space-padded, two in a row with a
            // blank line after, and the last statement has no GO; all three tables must then
            // exist.
            File.WriteAllText(Path.Combine(folder, "01.sql"), "CREATE TABLE [A] (x INT)\r\nGO\r\nCREATE TABLE [B] (y INT)\r\ngo\r\n  GO  \r\n\r\nCREATE TABLE [C] (z INT)");
            // The database is made through master first, since the connection below names it as
            // initial catalog.
            using (var admin = sql.Open("master"))
            using (var create = new SqlCommand("CREATE DATABASE [Scripts]", admin))
                create.ExecuteNonQuery();
            using (var connection = sql.Open("Scripts"))
            {
                Assert.True(SQLScriptsExecutor.ExecuteSQLScriptFromFolder(connection, folder, false, StandInServer.Password));
                var open = connection;
                foreach (var table in new[] { "A", "B", "C" })
                    Assert.True(SQLDatabaseHelper.CheckSQLTableExistence(ref open, table), table);
            }
            Directory.Delete(folder, true);
        }
    }
}
