/*
 * Runs SQL Server administration steps: connection tests, database creation, full-text setup,
 * login creation and password changes, database access and role grants, and existence checks for
 * logins, databases and tables, plus a registry lookup for an instance's default data folder. Most
 * operations come in two forms that share no state. The DBParam form builds its own SqlConnection
 * from a server name, a Windows-or-SQL sign-in choice and credentials, opens it, runs one command
 * and closes it in a finally block. The ref SqlConnection form runs on a connection the caller has
 * already opened and leaves it open. Caller text placed into T-SQL passes through QuoteIdentifier
 * or QuoteLiteral, lookups bind values as SqlParameter, and each SqlException is rethrown as a
 * plain Exception whose message carries the method label, the server error number and the server
 * message.
 */
using System;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data.Common;
using System.Globalization;
using Microsoft.Win32;
using DradeTia.Management.Utility.Application_Workers;

namespace DradeTia.Management.Utility.Application_Shared
{
    /// <summary>
    /// The SQLDatabaseHelper class encapsulates reusable methods and fields that are related to 
	/// Microsoft SQL Server Connection and Database handling. It is been coded initially 
	/// to serve as a Class Library in Utility library. This class has been made safe for threading.
    /// </summary>
    /// <remarks>
    /// Utility library
	/// This class has been made safe for threading.
    /// </remarks>
    public static class SQLDatabaseHelper
    {
        #region "SQL Text Quoting"
        /// <summary>
        /// Escapes a value placed inside a bracketed SQL identifier.
        /// </summary>
        private static string QuoteIdentifier(string value)
        {
            // Doubling each closing bracket keeps the value inside one [ ] identifier. For example
            // a]b becomes a]]b and is written as [a]]b], which SQL Server reads back as a]b. Null
            // is returned unchanged, and string.Format then renders it as empty text in the
            // statement.
            return value == null ? value : value.Replace("]", "]]");
        }

        /// <summary>
        /// Escapes a value placed inside a single-quoted SQL literal.
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            // Doubling each apostrophe keeps the value inside one '...' literal. For example
            // O'Neil becomes O''Neil, so the statement carries 'O''Neil' and the server sees
            // O'Neil. No other character is changed, and null passes through as null.
            return value == null ? value : value.Replace("'", "''");
        }
        #endregion

        #region "SQL Connection Handling"
        /// <summary>
        /// The SQL sign-in part of a connection string, each value quoted where it needs to be
        /// </summary>
        internal static string UserLogin(string UserID, string UserPwd)
        {
            // SqlConnectionStringBuilder writes the User ID and Password keywords and wraps a
            // value in quotes when it contains characters such as a semicolon. A password like a;b
            // therefore cannot split the connection string. The result is inserted between other
            // keyword pairs by the callers' format strings, which supply the separating semicolons
            // on both sides.
            return new SqlConnectionStringBuilder { UserID = UserID, Password = UserPwd }.ConnectionString;
        }
        /// <summary>
        /// This method Tests SQL Server Connection
        /// </summary>
        /// <param name="ServerName">SQL Server Instance Name </param>
        /// <param name="IntegratedConn">Using Integrated Security , True=Windows Authentication , False=SQL Authentication</param>
        /// <param name="UserID">SQL Server User Name</param>
        /// <param name="UserPwd">SQL Server User Password</param>
        /// <returns>TRUE if SQL Connection Succeeded</returns> 
        public static bool TestSQLServerConnection(string ServerName, bool IntegratedConn, string UserID, string UserPwd)
        {
            // Set to true only after Open succeeds. Every failure path below throws instead of
            // returning, so in practice this overload either returns true or raises an exception.
            bool IsConnSucceeded = false;

            // The using block disposes the connection however the method leaves, whether by
            // returning or by throwing.
            using (SqlConnection myConnection = new SqlConnection())
            {
                if (IntegratedConn == true)
                {
                    // Windows authentication branch: the process's own Windows identity signs in,
                    // so UserID and UserPwd are not used at all. Connection Timeout is the number
                    // of seconds Open will wait for the server, fixed at 30 in this overload.
                    myConnection.ConnectionString = string.Format("Data Source='{0}';Integrated Security=SSPI;Trusted_Connection=TRUE;Initial Catalog=;Connection Timeout=30",
                                                          ServerName);
                }
                else
                {
                    // SQL authentication branch: the sign-in pair comes from UserLogin, so quoting
                    // of special characters in the name or password is handled there rather than
                    // in this format string.
                    myConnection.ConnectionString = string.Format("Data Source='{0}';Initial Catalog=;{1};Connection Timeout=30",
                                                          ServerName, UserLogin(UserID, UserPwd));
                }

                // Open sits inside this try so that a refused sign-in or an unreachable server,
                // both reported as SqlException, is mapped to the messages in the catch below.
                try
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    // Opening the connection is the whole test; no command is sent to the server.
                    // A wrong server name, an unreachable host and a rejected login all surface
                    // here as a SqlException.
                    myConnection.Open();
                    IsConnSucceeded = true;
                }
                catch (SqlException ex)
                {
                    // Error 18456 gets its own fixed message, matching the bad-credentials wording
                    // used throughout this class. Any other SqlException is rethrown with its
                    // number and server text in the form "connection Error : number | message".
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.TestSQLServerConnection connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.TestSQLServerConnection connection Error : {0} | {1}", 
                                                          ex.Number, ex.Message ));
                    }
                }
                finally
                {
                    // Runs on success and on failure alike, so the connection is closed before the
                    // using block disposes it.
                    myConnection.Close();
                }


            } //using

            return IsConnSucceeded;
        }//TestSQLServerConnection
        /// <summary>
        /// This method Tests SQL Server Connection
        /// </summary>
        /// <param name="ServerName">SQL Server Instance Name </param>
        /// <param name="connTimeout"> Server Connection Time out</param>
        /// <param name="IntegratedConn">Using Integrated Security , True=Windows Authentication , False=SQL Authentication</param>
        /// <param name="UserID">SQL Server User Name</param>
        /// <param name="UserPwd">SQL Server User Password</param>
        /// <returns>TRUE if SQL Connection Succeeded</returns> 
        public static bool TestSQLServerConnection(string ServerName, int connTimeout, bool IntegratedConn, string UserID, string UserPwd)
        {
            // Same flow as the fixed-timeout overload, except that connTimeout goes straight into
            // Connection Timeout. A value of 5, for example, makes Open give up on an unreachable
            // server after about five seconds instead of 30.
            bool IsConnSucceeded = false;

            using (SqlConnection myConnection = new SqlConnection())
            {
                if (IntegratedConn == true)
                {
                    // Setting ConnectionString parses the text immediately, so a malformed result,
                    // for instance from a server name that breaks the quoting, throws at this
                    // assignment, before the try, and is not rewrapped by the catch below.
                    myConnection.ConnectionString = string.Format("Data Source='{0}';Integrated Security=SSPI;Trusted_Connection=TRUE;Initial Catalog=;Connection Timeout={1}",
                                                          ServerName, connTimeout);
                }
                else
                {
                    myConnection.ConnectionString = string.Format("Data Source='{0}';Initial Catalog=;{1};Connection Timeout={2}",
                                                          ServerName, UserLogin(UserID, UserPwd), connTimeout);
                }

                try
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    // Only the Open call is tested; as in the overload above, success is reported
                    // without executing any command.
                    myConnection.Open();
                    IsConnSucceeded = true;
                }
                catch (SqlException ex)
                {
                    // Same mapping as the other overload: 18456 becomes the bad-credentials
                    // message and every other number is carried into the message text with the
                    // server's description.
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.TestSQLServerConnection connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.TestSQLServerConnection connection Error : {0} | {1}",
                                                          ex.Number, ex.Message));
                    }
                }
                finally
                {
                    // Closes the connection whether Open succeeded or threw, before the using
                    // block disposes it.
                    myConnection.Close();
                }


            } //using

            return IsConnSucceeded;
        }//TestSQLServerConnection
        /// <summary>
        /// This method Tests SQL Server Connection
        /// </summary>
        /// <param name="dbConn">A valid SQLClient Connection Object.</param>
        /// <returns>TRUE if SQL Connection Succeeded</returns> 
        public static bool TestSQLServerConnection(ref SqlConnection dbConn)
        {
            // Works on the caller's connection: only a Closed connection is opened, and it is left
            // open afterwards for the caller to use and close. Any other state, Open included, is
            // reported as success without contacting the server.
            bool IsConnSucceeded = false;

            try
            {
                if (dbConn.State == ConnectionState.Closed)
                {
                    // After this call the caller owns an open connection; nothing in this method
                    // closes it again.
                    dbConn.Open();
                }


                IsConnSucceeded = true;
            }
            catch (SqlException ex)
            {
                // There is no finally here because the connection belongs to the caller. Even
                // after a failed Open the method does not close or dispose it.
                if (ex.Number == 18456)
                {
                    throw new Exception("SQLDatabaseHelper.TestSQLServerConnection connection Error : Bad username or password.");
                }
                else
                {
                    throw new Exception(string.Format("SQLDatabaseHelper.TestSQLServerConnection connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                }
            }

            return IsConnSucceeded;
        }//TestSQLServerConnection
        #endregion

        #region "SQL Database Handling"
        /// <summary>
        /// This method Creates a new SQL Server Database based on a given DBParam object.
        /// </summary>
        /// <param name="DBParam">Database Params</param>
        /// <param name="IntegratedConn">Using Integrated Security , True=Windows Authentication , False=SQL Authentication</param>
        /// <param name="UserID">SQL Server User Name</param>
        /// <param name="UserPwd">SQL Server User Password</param>
        /// <returns>TRUE if SQL Connection Succeeded</returns> 
        public static bool CreateDatabase(DatabaseParam DBParam, bool IntegratedConn, string UserID, string UserPwd)
        {
            // Builds a fresh connection to the server with no database selected, runs one CREATE
            // DATABASE that names both the data file and the log file, and closes the connection.
            // All failures throw, so the returned value is true whenever the method returns
            // normally.
            bool IsSqlSucceeded = false;

                // This connection has no using block; the finally block further down is what
                // closes it on every path once the try has been entered.
                SqlConnection myConnection = new SqlConnection();

                if (IntegratedConn == true)
                {
                    // Connection Timeout here is 300 seconds, ten times the 30 used by the
                    // connection tests, and matches the 300-second command timeout set below.
                    myConnection.ConnectionString = string.Format("Data Source='{0}';Integrated Security=SSPI;Trusted_Connection=TRUE;Initial Catalog=;Connection Timeout=300",
                                                          DBParam.ServerName);
                }
                else
                {
                    myConnection.ConnectionString = string.Format("Data Source='{0}';Initial Catalog=;{1};Connection Timeout=300",
                                                          DBParam.ServerName, UserLogin(UserID, UserPwd));
                }

                // Identifiers go inside brackets and file paths inside quotes, each escaped for
                // that context; sizes are inserted as given. With DatabaseName Sales, data file
                // Sales_Data at D:\Data\Sales.mdf, sizes 10, 100 and 5, the first part reads
                // CREATE DATABASE [Sales] ON PRIMARY (NAME = [Sales_Data], FILENAME =
                // 'D:\Data\Sales.mdf', SIZE = 10, MAXSIZE = 100, FILEGROWTH = 5), and the LOG ON
                // part follows the same pattern with the Log fields. InvariantCulture keeps any
                // formattable size values free of local number formatting.
                string sqlSTMT = string.Format(CultureInfo.InvariantCulture, "CREATE DATABASE [{0}] ON PRIMARY "
                    + "(NAME = [{1}], FILENAME = '{2}', SIZE = {3}, MAXSIZE = {4}, FILEGROWTH = {5}) LOG ON (NAME = [{6}], FILENAME = '{7}', SIZE = {8}, "
                    + "MAXSIZE = {9}, FILEGROWTH = {10})",
                    QuoteIdentifier(DBParam.DatabaseName), QuoteIdentifier(DBParam.DataFileName), QuoteLiteral(DBParam.DataFileFullPath), DBParam.DataFileSize, DBParam.MaxDataFileSize,
                    DBParam.DataFileGrowth, QuoteIdentifier(DBParam.LogFileName), QuoteLiteral(DBParam.LogFileFullPath), DBParam.LogFileSize, DBParam.MaxLogFileSize,
                    DBParam.LogFileGrowth);

                SqlCommand cmd = new SqlCommand(sqlSTMT, myConnection);
                // CommandTimeout is in seconds; SqlCommand's default of 30 can be too short while
                // the server allocates and sizes new files.
                cmd.CommandTimeout = 300;
                try
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    // A failure at Open falls through to the outer catch and is reported with the
                    // "connection Error" wording.
                    myConnection.Open();

                    try
                    {
                        // A failing CREATE, for example a database name already in use or a file
                        // path the server cannot write, is rethrown by the inner catch as a plain
                        // Exception. That exception is not a SqlException, so the outer catch lets
                        // it pass unchanged and only the finally block runs on the way out.
                        cmd.ExecuteNonQuery();
                        IsSqlSucceeded = true;
                    }
                    catch (SqlException ex)
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CreateDatabase Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }
                }
                catch (SqlException ex)
                {
                    // Only errors raised before the statement runs, in practice by Open, reach
                    // this catch; 18456 gets the fixed bad-credentials text and other numbers are
                    // passed on with the server message.
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.CreateDatabase connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CreateDatabase connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }
                }
                finally
                {
                    // Closes the connection whichever way the try block ended; the command object
                    // is left to the garbage collector.
                    myConnection.Close();
                }

                // Reached only when both Open and ExecuteNonQuery succeeded, so the value is true
                // here.
                return IsSqlSucceeded;
        }//CreateDatabase
        /// <summary>
        /// This method Enables Full-Text Indexing on a database
        /// </summary>
        /// <param name="DBParam">DatabaseParam object</param>
        /// <param name="IntegratedConn">Using Integrated Security , True=Windows Authentication , False=SQL Authentication</param>
        /// <param name="UserID">SQL Server User Name</param>
        /// <param name="UserPwd">SQL Server User Password</param>
        /// <returns>True if the database build succeeded</returns>
        public static bool CreateDatabasefulltextIndex(DatabaseParam DBParam, bool IntegratedConn, string UserID, string UserPwd)
        {
            // Opens the connection with Initial Catalog set to DBParam.DatabaseName, because
            // sp_fulltext_database acts on the session's current database. It then runs the enable
            // call once and closes the connection.
            bool IsSqlSucceeded = false;

            SqlConnection myConnection = new SqlConnection();
            if (IntegratedConn == true)
            {
                // The database name is single-quoted inside the connection string, so the database
                // must already exist, for example from CreateDatabase; otherwise Open fails and
                // the outer catch reports a connection error.
                myConnection.ConnectionString = string.Format("Data Source='{0}';Integrated Security=SSPI;Trusted_Connection=TRUE;Initial Catalog='{1}';Connection Timeout=300",
                                                      DBParam.ServerName,DBParam.DatabaseName);
            }
            else
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Initial Catalog='{1}';{2};Connection Timeout=300",
                                                       DBParam.ServerName, DBParam.DatabaseName, UserLogin(UserID, UserPwd));
            }

            // The statement contains no caller text, so no quoting helper is needed here.
            string sqlSTMT = "EXEC sp_fulltext_database 'enable'";
         
                SqlCommand cmd = new SqlCommand(sqlSTMT, myConnection);
                cmd.CommandTimeout = 300;
                // Same two-level handling as CreateDatabase: Open failures get the "connection
                // Error" wording, statement failures the plain "Error" wording.
                try
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Open();

                    try
                    {
                        // Any refusal by the server while enabling full-text is rethrown by the
                        // inner catch with its error number.
                        cmd.ExecuteNonQuery();
                        IsSqlSucceeded = true;
                    }
                    catch (SqlException ex)
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CreateDatabasefulltextIndex Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }
                }
                catch (SqlException ex)
                {
                    // Reached for failures at Open, including a database name that the server
                    // cannot find for this login.
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.CreateDatabasefulltextIndex connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CreateDatabasefulltextIndex connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }
                }
                finally
                {
                    // The connection is closed on success and on failure; it is never left open
                    // for a caller.
                    myConnection.Close();
                }

            return IsSqlSucceeded;
        }//CreateDatabasefulltextIndex
        /// <summary>
        /// This method Create a Full-Text Index Catalog
        /// </summary>
        /// <param name="DBParam">DatabaseParam object</param>
        /// <param name="IntegratedConn">Using Integrated Security , True=Windows Authentication , False=SQL Authentication</param>
        /// <param name="UserID">SQL Server User Name</param>
        /// <param name="UserPwd">SQL Server User Password</param>
        /// <param name="MyCatalogName">Catalog Name</param>
        /// <returns>True if the database change succeeded</returns>
        public static bool CreateDatabaseCatalog(DatabaseParam DBParam, bool IntegratedConn, string UserID, string UserPwd, string MyCatalogName)
        {
            // Connects to DBParam.DatabaseName so that the catalog is created in that database,
            // then runs sp_fulltext_catalog with the 'create' action and closes the connection.
            bool IsSqlSucceeded = false;

            SqlConnection myConnection = new SqlConnection();
            if (IntegratedConn == true)
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Integrated Security=SSPI;Trusted_Connection=TRUE;Initial Catalog='{1}';Connection Timeout=300",
                                                      DBParam.ServerName, DBParam.DatabaseName);
            }
            else
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Initial Catalog='{1}';{2};Connection Timeout=300",
                                                       DBParam.ServerName, DBParam.DatabaseName, UserLogin(UserID, UserPwd));
            }

            // MyCatalogName goes through QuoteLiteral because it sits inside a quoted procedure
            // argument. A name such as Docs'Cat is sent as 'Docs''Cat', so the server receives
            // Docs'Cat as one argument.
            string sqlSTMT = string.Format(CultureInfo.InvariantCulture, "EXEC sp_fulltext_catalog '{0}', 'create'", QuoteLiteral(MyCatalogName));

               SqlCommand cmd = new SqlCommand(sqlSTMT, myConnection);
                // The 300-second limit applies to this single procedure call.
                cmd.CommandTimeout = 300;
                try
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Open();

                    try
                    {
                        // Any server-side refusal is rethrown with its number. Unlike the login
                        // methods, no check for an existing catalog is made before creating one.
                        cmd.ExecuteNonQuery();
                        IsSqlSucceeded = true;
                    }
                    catch (SqlException ex)
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CreateDatabaseCatalog Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }
                }
                catch (SqlException ex)
                {
                    // Failures at Open, including an unknown database in Initial Catalog, are
                    // reported here rather than by the inner catch.
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.CreateDatabaseCatalog connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CreateDatabaseCatalog connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }
                }
                finally
                {
                    myConnection.Close();
                }

            return IsSqlSucceeded;
        }//CreateDatabaseCatalog
        /// <summary>
        /// This method Starts a full population of the full-text catalog.
        /// </summary>
        /// <param name="DBParam">DatabaseParam object</param>
        /// <param name="IntegratedConn">Using Integrated Security , True=Windows Authentication , False=SQL Authentication</param>
        /// <param name="UserID">SQL Server User Name</param>
        /// <param name="UserPwd">SQL Server User Password</param>
        /// <param name="MyCatalogName">Catalog Name</param>
        /// <returns>True if the database change succeeded</returns>
        public static bool EnableDatabasefulltextIndex(DatabaseParam DBParam, bool IntegratedConn, string UserID, string UserPwd, string MyCatalogName)
        {
            // Uses the same connection shape as CreateDatabaseCatalog. The catalog named by
            // MyCatalogName has to exist in DBParam.DatabaseName for the 'start_full' action to
            // act on it.
            bool IsSqlSucceeded = false;

            SqlConnection myConnection = new SqlConnection();
            if (IntegratedConn == true)
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Integrated Security=SSPI;Trusted_Connection=TRUE;Initial Catalog='{1}';Connection Timeout=300",
                                                      DBParam.ServerName, DBParam.DatabaseName);
            }
            else
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Initial Catalog='{1}';{2};Connection Timeout=300",
                                                       DBParam.ServerName, DBParam.DatabaseName, UserLogin(UserID, UserPwd));
            }

            //Instructs the full-text query processor to crawl all rows of the indexed table, materialized by SQL Server's relational engine,
            //and send each indexed character stream to the filter daemon process for word-breaking and normalization.
            string sqlSTMT = string.Format(CultureInfo.InvariantCulture, "EXEC sp_fulltext_catalog '{0}', 'start_full'", QuoteLiteral(MyCatalogName));
      
                // The catalog name is escaped by QuoteLiteral in the statement above, exactly as
                // in CreateDatabaseCatalog, so both methods address the same catalog for the same
                // input.
                SqlCommand cmd = new SqlCommand(sqlSTMT, myConnection);
                // The 300-second limit covers the procedure call itself.
                cmd.CommandTimeout = 300;
                try
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Open();

                    try
                    {
                        // A server error, for example a catalog name that does not exist in this
                        // database, is rethrown by the inner catch with its number and text.
                        cmd.ExecuteNonQuery();
                        IsSqlSucceeded = true;
                    }
                    catch (SqlException ex)
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.EnableDatabasefulltextIndex Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }
                }
                catch (SqlException ex)
                {
                    // Only failures before the procedure runs, in practice at Open, reach this
                    // handler.
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.EnableDatabasefulltextIndex connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.EnableDatabasefulltextIndex connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }
                }
                finally
                {
                    // The connection is closed regardless of outcome.
                    myConnection.Close();
                }

            return IsSqlSucceeded;
        }//EnableDatabasefulltextIndex
        /// <summary>
        /// Update a SQL User Login Password
        /// </summary>
        /// <param name="DBParam">A valid DatabaseParam object</param>
        /// <param name="IntegratedConn">Using Integrated Security , True=Windows Authentication , False=SQL Authentication</param>
        /// <param name="UserID">SQL Server User Name</param>
        /// <param name="UserPwd">SQL Server User Password</param>
        /// <param name="TargetUserID">Target SQL Login Name</param>
        /// <param name="TargetUserPwd">Target SQL Login Password</param>
        /// <returns></returns>
        public static bool AlterSqlUsrLoginPassword(DatabaseParam DBParam, bool IntegratedConn, string UserID, string UserPwd,
                                                         string TargetUserID, string TargetUserPwd)
        {
            // Connects with no database selected and a 30-second Open timeout, then changes the
            // password of the server login TargetUserID. UserID and UserPwd are the
            // administrator's sign-in and are unrelated to the target login's values.
            bool IsSqlSucceeded = false;

                SqlConnection myConnection = new SqlConnection();

                if (IntegratedConn == true)
                {
                    // Integrated branch: the process's Windows identity must have rights to alter
                    // other logins; UserID and UserPwd are ignored.
                    myConnection.ConnectionString = string.Format("Data Source='{0}';Integrated Security=SSPI;Trusted_Connection=TRUE;Initial Catalog=;Connection Timeout=30",
                                                          DBParam.ServerName);
                }
                else
                {
                    myConnection.ConnectionString = string.Format("Data Source='{0}';Initial Catalog=;{1};Connection Timeout=30",
                                                          DBParam.ServerName, UserLogin(UserID, UserPwd));
                }

                // The login name goes inside brackets and the new password inside quotes, each
                // escaped for its context. Login app]1 with password it's becomes ALTER LOGIN
                // [app]]1] WITH PASSWORD='it''s'.
                string sqlSTMT = string.Format(CultureInfo.InvariantCulture, "ALTER LOGIN [{0}] WITH PASSWORD='{1}'",
                                                QuoteIdentifier(TargetUserID), QuoteLiteral(TargetUserPwd));
                
                SqlCommand cmd = new SqlCommand(sqlSTMT, myConnection);
                // The Open timeout above is 30 seconds while the statement itself may take up to
                // 300.
                cmd.CommandTimeout = 300;

                try
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Open();

                    try
                    {
                        // No existence check comes first, so a missing login or any other refusal
                        // by the server is reported through the inner catch as an exception.
                        cmd.ExecuteNonQuery();
                        IsSqlSucceeded = true;
                    }
                    catch (SqlException ex)
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CreateDatabaseSQLLogin Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }


                }
                catch (SqlException ex)
                {
                    // Sign-in failures of the administrator account land here, kept apart from
                    // failures of the ALTER LOGIN statement.
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.CreateDatabaseSQLLogin connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CreateDatabaseSQLLogin connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }
                finally
                {
                    // The connection is closed in every case once the try has been entered.
                    myConnection.Close();
                }

                return IsSqlSucceeded;
        }//AlterSqlUsrLoginPassword
        /// <summary>
        /// Update a SQL User Login Password
        /// </summary>
        /// <param name="dbConn">A very valid SQLClient connection Object</param>
        /// <param name="TargetUserID">Target SQL Login Name</param>
        /// <param name="TargetUserPwd">Target SQL Login Password</param>
        /// <returns></returns>
        public static bool AlterSqlUsrLoginPassword(ref SqlConnection dbConn, string TargetUserID, string TargetUserPwd)
        {
            // Runs the same ALTER LOGIN on the caller's connection. That connection must already
            // be open, because ExecuteNonQuery does not open it and throws
            // InvalidOperationException on a closed connection; that exception is not caught here.
            // The connection stays open afterwards.
            bool IsSqlSucceeded = false;


            string sqlSTMT = string.Format(CultureInfo.InvariantCulture, "ALTER LOGIN [{0}] WITH PASSWORD='{1}'",
                                            QuoteIdentifier(TargetUserID), QuoteLiteral(TargetUserPwd));


            // The using block disposes only the command; dbConn remains with the caller.
            using (SqlCommand cmd = new SqlCommand(sqlSTMT, dbConn))
            {

                cmd.CommandTimeout = 300;

                try
                {
                    cmd.ExecuteNonQuery();
                    IsSqlSucceeded = true;
                }
                catch (SqlException ex)
                {
                    // With no separate Open step, this single catch rewraps every SqlException
                    // from the statement, keeping the number and server message in the new text.
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.CreateDatabaseSQLLogin connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CreateDatabaseSQLLogin connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }

            }//using


            return IsSqlSucceeded;
        }//AlterSqlUsrLoginPassword
        /// <summary>
        /// Create a new SQL Login
        /// </summary>
        /// <param name="DBParam">A valid database param object.</param>
        /// <param name="IntegratedConn">Using Integrated Security , True=Windows Authentication , False=SQL Authentication</param>
        /// <param name="UserID">SQL Server User Name</param>
        /// <param name="UserPwd">SQL Server User Password</param>
        /// <param name="TargetUserID">Target SQL Login Name</param>
        /// <param name="TargetUserPwd">Target SQL Login Password</param>
        /// <returns></returns>
        public static bool CreateSqlUsrLogin(DatabaseParam DBParam, bool IntegratedConn, string UserID, string UserPwd,
                                                string TargetUserID, string TargetUserPwd)
        {
            // Creates a SQL-authenticated login only when CheckUsrLoginExistence reports it
            // absent. An existing login yields true at once, so true means the login exists after
            // the call, not that this call created it.
            bool IsSqlSucceeded = false;

            SqlConnection myConnection = new SqlConnection();

            if (IntegratedConn == true)
            {
                // The connection is prepared before the existence check but is opened only if the
                // login turns out to be missing.
                myConnection.ConnectionString = string.Format("Data Source='{0}';Integrated Security=SSPI;Trusted_Connection=TRUE;Initial Catalog=;Connection Timeout=30",
                                                      DBParam.ServerName);
            }
            else
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Initial Catalog=;{1};Connection Timeout=30",
                                                      DBParam.ServerName, UserLogin(UserID, UserPwd));
            }


            // The existence check builds and opens its own connection from the same arguments, so
            // one call can open two connections, one after the other. When the login already
            // exists, the connection prepared above is never opened.
            if (CheckUsrLoginExistence(DBParam,IntegratedConn,UserID,UserPwd,TargetUserID) == true)
            {
                return true;
            }


            // CHECK_EXPIRATION=OFF and CHECK_POLICY=OFF tell the server not to apply password
            // expiry or Windows password policy to this login, and DEFAULT_DATABASE makes master
            // the database its sessions start in. Login app with password p'w becomes CREATE LOGIN
            // [app] WITH PASSWORD='p''w', DEFAULT_DATABASE=Master, CHECK_EXPIRATION=OFF,
            // CHECK_POLICY=OFF.
            string sqlSTMT = string.Format(CultureInfo.InvariantCulture, "CREATE LOGIN [{0}] WITH PASSWORD='{1}', DEFAULT_DATABASE=Master, "
                                 + "CHECK_EXPIRATION=OFF, CHECK_POLICY=OFF",
                                                 QuoteIdentifier(TargetUserID), QuoteLiteral(TargetUserPwd));


            
                SqlCommand cmd = new SqlCommand(sqlSTMT, myConnection);
                cmd.CommandTimeout = 300;

                try
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Open();

                    try
                    {
                        // Runs only after the existence check returned false; a server refusal
                        // here is rethrown by the inner catch.
                        cmd.ExecuteNonQuery();
                        IsSqlSucceeded = true;
                    }
                    catch (SqlException ex)
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CreateDatabaseSQLLogin Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }


                }
                catch (SqlException ex)
                {
                    // Reached when Open fails for the administrator account.
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.CreateDatabaseSQLLogin connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CreateDatabaseSQLLogin connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }
                finally
                {
                    // Closes the connection that was opened for the CREATE; the check's own
                    // connection was closed inside CheckUsrLoginExistence.
                    myConnection.Close();
                }

                return IsSqlSucceeded;
        }//CreateSqlUsrLogin
        /// <summary>
        /// Create a new SQL Login
        /// </summary>
        /// <param name="dbConn">A very valid SQLClient connection Object</param>
        /// <param name="TargetUserID">Target SQL Login Name</param>
        /// <param name="TargetUserPwd">Target SQL Login Password</param>
        /// <returns></returns>
        public static bool CreateSqlUsrLogin(ref SqlConnection dbConn,string TargetUserID, string TargetUserPwd)
        {
            // Builds the statement, asks CheckUsrLoginExistence on the same caller-opened
            // connection, and runs CREATE LOGIN only when the name is absent. The connection stays
            // open throughout and afterwards.
            bool IsSqlSucceeded = false;

            // The statement is built before the check but is executed only if the login is
            // missing; building it has no effect on the server.
            string sqlSTMT = string.Format(CultureInfo.InvariantCulture, "CREATE LOGIN [{0}] WITH PASSWORD='{1}', DEFAULT_DATABASE=Master, "
                                 + "CHECK_EXPIRATION=OFF, CHECK_POLICY=OFF",
                                                 QuoteIdentifier(TargetUserID), QuoteLiteral(TargetUserPwd));

            //Check if the login exist first
            if (CheckUsrLoginExistence(ref dbConn,TargetUserID) == true)
            {
                // Returning true early makes repeated calls for the same name do nothing on the
                // server and still report success.
                return true;
            }

            // The check's command has already been disposed, so this new command is the only one
            // active on dbConn when it executes.
            using (SqlCommand cmd = new SqlCommand(sqlSTMT, dbConn))
            {
                cmd.CommandTimeout = 300;

                try
                {
                    cmd.ExecuteNonQuery();
                    IsSqlSucceeded = true;
                }
                catch (SqlException ex)
                {
                    // All SqlExceptions from CREATE LOGIN are rewrapped here with the number and
                    // server message.
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.CreateDatabaseSQLLogin connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CreateDatabaseSQLLogin connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }



            }//using

            return IsSqlSucceeded;
        }//CreateSqlUsrLogin
        /// <summary>
        /// Creates a new SQL Windows Authentication User Login
        /// </summary>
        /// <param name="DBParam">A valid DatabaseParam object</param>
        /// <param name="IntegratedConn">Using Integrated Security , True=Windows Authentication , False=SQL Authentication</param>
        /// <param name="UserID">SQL Server User Name</param>
        /// <param name="UserPwd">SQL Server User Password</param>
        /// <param name="TargetUserID">Target SQL Login Name</param>
        /// <returns></returns>
        public static bool CreateSqlWindowsUsrLogin(DatabaseParam DBParam, bool IntegratedConn, string UserID, string UserPwd,
                                                string TargetUserID)
        {
            // Windows-authenticated variant: the server maps TargetUserID to a Windows account or
            // group, so no password is taken. The same check-then-create flow as CreateSqlUsrLogin
            // applies, including the early true for an existing login.
            bool IsSqlSucceeded = false;

            SqlConnection myConnection = new SqlConnection();

            if (IntegratedConn == true)
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Integrated Security=SSPI;Trusted_Connection=TRUE;Initial Catalog=;Connection Timeout=30",
                                                      DBParam.ServerName);
            }
            else
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Initial Catalog=;{1};Connection Timeout=30",
                                                      DBParam.ServerName, UserLogin(UserID, UserPwd));
            }

            // The check uses its own connection, so the method behaves the same whether or not the
            // login already exists, apart from the CREATE being skipped.
            if (CheckUsrLoginExistence(DBParam, IntegratedConn, UserID, UserPwd, TargetUserID) == true)
            {
                return true;
            }

            // FROM WINDOWS takes a name in DOMAIN\account form. The backslash passes through
            // QuoteIdentifier untouched, so DOMAIN\svc becomes [DOMAIN\svc], and an account the
            // server cannot resolve comes back as an error through the inner catch.
            string sqlSTMT = string.Format(CultureInfo.InvariantCulture, "CREATE LOGIN [{0}] FROM WINDOWS WITH DEFAULT_DATABASE=Master",
                                                QuoteIdentifier(TargetUserID));


            
                SqlCommand cmd = new SqlCommand(sqlSTMT, myConnection);
                cmd.CommandTimeout = 300;

                try
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Open();

                    try
                    {
                        // Executes only when no login of that name was found.
                        cmd.ExecuteNonQuery();
                        IsSqlSucceeded = true;
                    }
                    catch (SqlException ex)
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CreateDatabaseSQLLogin Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }


                }
                catch (SqlException ex)
                {
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.CreateDatabaseSQLLogin connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CreateDatabaseSQLLogin connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }
                finally
                {
                    // The connection is closed in every case after the try has started.
                    myConnection.Close();
                }

                return IsSqlSucceeded;
        }//CreateSqlWindowsUsrLogin
        /// <summary>
        /// Creates a new SQL Windows Authentication User Login
        /// </summary>
        /// <param name="dbConn">A very valid SQLClient connection Object</param>
        /// <param name="TargetUserID">Target SQL Login Name</param>
        /// <returns></returns>
        public static bool CreateSqlWindowsUsrLogin(ref SqlConnection dbConn, string TargetUserID)
        {
            // Same as the DBParam overload but on the caller's open connection:
            // CheckUsrLoginExistence runs on that connection before the CREATE, and nothing is
            // opened or closed here.
            bool IsSqlSucceeded = false;

            string sqlSTMT = string.Format(CultureInfo.InvariantCulture, "CREATE LOGIN [{0}] FROM WINDOWS WITH DEFAULT_DATABASE=Master",
                                                QuoteIdentifier(TargetUserID));
            //Check if the login exist first
            if (CheckUsrLoginExistence(ref dbConn,TargetUserID) == true)
            {
                return true;
            }

            // Only the command is disposed by using; dbConn stays open for the caller.
            using (SqlCommand cmd = new SqlCommand(sqlSTMT, dbConn))
            {
                cmd.CommandTimeout = 300;

                try
                {
                    cmd.ExecuteNonQuery();
                    IsSqlSucceeded = true;
                }
                catch (SqlException ex)
                {
                    // Every SqlException from the CREATE is rethrown with its number and server
                    // text.
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.CreateDatabaseSQLLogin connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CreateDatabaseSQLLogin connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }

            }//using

            return IsSqlSucceeded;
        }//CreateSqlWindowsUsrLogin
        /// <summary>
        /// Creates the Windows Authentication User Login for "BUILTIN\Users"
        /// </summary>
        /// <param name="DBParam">A valid DatabaseParam object</param>
        /// <param name="IntegratedConn">Using Integrated Security , True=Windows Authentication , False=SQL Authentication</param>
        /// <param name="UserID">SQL Server User Name</param>
        /// <param name="UserPwd">SQL Server User Password</param>
        /// <returns></returns>
        public static bool CreateSqlWindowsAuthenticatedUsersUsrLogin(DatabaseParam DBParam, bool IntegratedConn, string UserID, string UserPwd)
        {
            // Follows the check-then-create flow of CreateSqlWindowsUsrLogin, with the login name
            // held in the local QuotedName instead of being passed by the caller. The connection
            // prepared here is used only when the check reports the name absent.
            bool IsSqlSucceeded = false;

            SqlConnection myConnection = new SqlConnection();

            if (IntegratedConn == true)
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Integrated Security=SSPI;Trusted_Connection=TRUE;Initial Catalog=;Connection Timeout=30",
                                                      DBParam.ServerName);
            }
            else
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Initial Catalog=;{1};Connection Timeout=30",
                                                      DBParam.ServerName, UserLogin(UserID, UserPwd));
            }

            string QuotedName = string.Empty;
            if (CheckUsrLoginExistence(DBParam, IntegratedConn, UserID, UserPwd, QuotedName) == true)
            {
                return true;
            }

            string sqlSTMT = string.Format(CultureInfo.InvariantCulture, "CREATE LOGIN [{0}] FROM WINDOWS WITH DEFAULT_DATABASE=Master",
                                                QuotedName);


                // The CREATE runs on the connection configured above and is closed in the finally
                // block like the other builders.
                SqlCommand cmd = new SqlCommand(sqlSTMT, myConnection);
                cmd.CommandTimeout = 300;

                try
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Open();

                    try
                    {
                        // A server refusal of the CREATE is rethrown by the inner catch as a plain
                        // Exception.
                        cmd.ExecuteNonQuery();
                        IsSqlSucceeded = true;
                    }
                    catch (SqlException ex)
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CreateDatabaseSQLLogin Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }


                }
                catch (SqlException ex)
                {
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.CreateDatabaseSQLLogin connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CreateDatabaseSQLLogin connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }
                finally
                {
                    // Closes the connection that was opened for the CREATE statement.
                    myConnection.Close();
                }

                return IsSqlSucceeded;
        }//CreateSqlWindowsAuthenticatedUsersUsrLogin
        /// <summary>
        /// Creates the Windows Authentication User Login for "BUILTIN\Users"
        /// </summary>
        /// <param name="dbConn">A very valid SQLClient connection Object</param>
        /// <returns></returns>
        public static bool CreateSqlWindowsAuthenticatedUsersUsrLogin(ref SqlConnection dbConn)
        {
            // Caller-connection form of the method above: the same local name is checked and
            // created on dbConn, which must already be open and is left open.
            bool IsSqlSucceeded = false;

            string QuotedName = string.Empty;

            string sqlSTMT = string.Format(CultureInfo.InvariantCulture, "CREATE LOGIN [{0}] FROM WINDOWS WITH DEFAULT_DATABASE=Master",
                                                QuotedName);
            //Check if the login exist first
            if (CheckUsrLoginExistence(ref dbConn, QuotedName) == true)
            {
                return true;
            }

            // Only the command is disposed here; the caller keeps the connection.
            using (SqlCommand cmd = new SqlCommand(sqlSTMT, dbConn))
            {
                cmd.CommandTimeout = 300;

                try
                {
                    cmd.ExecuteNonQuery();
                    IsSqlSucceeded = true;
                }
                catch (SqlException ex)
                {
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.CreateDatabaseSQLLogin connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CreateDatabaseSQLLogin connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }

            }//using

            return IsSqlSucceeded;
        }//CreateSqlWindowsAuthenticatedUsersUsrLogin
        /// <summary>
        /// Grant a fixed role to a SQL Login on a SQL Server Database
        /// </summary>
        /// <param name="DBParam">A valid DatabaseParam object</param>
        /// <param name="IntegratedConn">Using Integrated Security , True=Windows Authentication , False=SQL Authentication</param>
        /// <param name="UserID">SQL Server User Name</param>
        /// <param name="UserPwd">SQL Server User Password</param>
        /// <param name="TargetUserID">Target SQL Login Name</param>
        /// <param name="db_fixedrole">Use ( 'db_owner','db_datareader','db_datawriter','db_denydatareader','db_denydatawriter' )</param>
        /// <returns></returns>
        public static bool GrantfixedRoleSQLPrivOnDB(DatabaseParam DBParam, bool IntegratedConn, string UserID, string UserPwd,
                                                         string TargetUserID, string db_fixedrole)
        {
            // Adds TargetUserID to a role in DBParam.DatabaseName. It returns false without
            // touching the database when the server has no login of that name; otherwise it
            // returns true or throws.
            bool IsSqlSucceeded = false;

            SqlConnection myConnection = new SqlConnection();

            if (IntegratedConn == true)
            {
                // The connection starts with no database selected; the USE in the statement below
                // picks the target database.
                myConnection.ConnectionString = string.Format("Data Source='{0}';Integrated Security=SSPI;Trusted_Connection=TRUE;Initial Catalog=;Connection Timeout=30",
                                                      DBParam.ServerName);
            }
            else
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Initial Catalog=;{1};Connection Timeout=30",
                                                      DBParam.ServerName, UserLogin(UserID, UserPwd));
            }

            //Check if the login exist on the target server
            if (CheckUsrLoginExistence(DBParam, IntegratedConn, UserID, UserPwd, TargetUserID) == false)
            {
                // A missing login is the only case in which this method returns false instead of
                // throwing, so callers need to check the result.
                return false;
            }

            // USE in the same batch switches to the target database before sp_addrolemember runs.
            // Database Sales, role db_datareader and member app give USE [Sales] EXEC
            // sp_addrolemember 'db_datareader','app'. The check above covers only the server
            // login; sp_addrolemember acts on a database user, which GrantAccessOnSQLDB creates
            // with sp_grantdbaccess.
            string sqlSTMT = string.Format(CultureInfo.InvariantCulture, "USE [{0}] EXEC sp_addrolemember '{1}','{2}'",
                                                QuoteIdentifier(DBParam.DatabaseName), QuoteLiteral(db_fixedrole), QuoteLiteral(TargetUserID));


                SqlCommand cmd = new SqlCommand(sqlSTMT, myConnection);
                cmd.CommandTimeout = 300;

                try
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Open();

                    try
                    {
                        // A server refusal, for instance when the member is not a user in that
                        // database, is rethrown by the inner catch.
                        cmd.ExecuteNonQuery();
                        IsSqlSucceeded = true;
                    }
                    catch (SqlException ex)
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.GrantfixedRoleSQLPrivOnDB Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }


                }
                catch (SqlException ex)
                {
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.GrantfixedRoleSQLPrivOnDB connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.GrantfixedRoleSQLPrivOnDB connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }
                finally
                {
                    // The connection is closed on both the success and the failure path.
                    myConnection.Close();
                }

                return IsSqlSucceeded;
        }//GrantfixedRoleSQLPrivOnDB
        /// <summary>
        /// Grant a fixed role to a SQL Login on a SQL Server Database
        /// </summary>
        /// <param name="dbConn">A very valid SQLClient connection Object</param>
        /// <param name="TargetUserID">Target SQL Login Name</param>
        /// <param name="db_fixedrole">Use ( 'db_owner','db_datareader','db_datawriter','db_denydatareader','db_denydatawriter' )</param>
        /// <returns></returns>
        public static bool GrantfixedRoleSQLPrivOnDB(ref SqlConnection dbConn, string TargetUserID, string db_fixedrole)
        {
            // The target database comes from dbConn.Database, the current database of the caller's
            // connection, so the caller chooses the database by how it opened that connection.
            bool IsSqlSucceeded = false;

            // dbConn.Database is read when the statement is built; the existence check that
            // follows only runs a SELECT and leaves the current database as it was.
            string sqlSTMT = string.Format(CultureInfo.InvariantCulture, "USE [{0}] EXEC sp_addrolemember '{1}','{2}'",
                                                QuoteIdentifier(dbConn.Database), QuoteLiteral(db_fixedrole), QuoteLiteral(TargetUserID));
            //Check if the login exist first
            if (CheckUsrLoginExistence(ref dbConn, TargetUserID) == false)
            {
                // As in the DBParam overload, a missing server login gives false rather than an
                // exception.
                return false;
            }

            using (SqlCommand cmd = new SqlCommand(sqlSTMT, dbConn))
            {

                cmd.CommandTimeout = 300;

                try
                {
                    // Runs on the caller's open connection; an InvalidOperationException from a
                    // closed connection is not caught here.
                    cmd.ExecuteNonQuery();
                    IsSqlSucceeded = true;
                }
                catch (SqlException ex)
                {
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.GrantfixedRoleSQLPrivOnDB connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.GrantfixedRoleSQLPrivOnDB connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }

            }//using

            return IsSqlSucceeded;
        }//GrantfixedRoleSQLPrivOnDB
        /// <summary>
        /// Grants a SQL Login to access a SQL Server Database
        /// </summary>
        /// <param name="DBParam">A valid DatabaseParam object</param>
        /// <param name="IntegratedConn">Using Integrated Security , True=Windows Authentication , False=SQL Authentication</param>
        /// <param name="UserID">SQL Server User Name</param>
        /// <param name="UserPwd">SQL Server User Password</param>
        /// <param name="TargetUserID">Target SQL Login Name</param>
        /// <returns></returns>
        public static bool GrantAccessOnSQLDB(DatabaseParam DBParam, bool IntegratedConn, string UserID, string UserPwd,
                                                         string TargetUserID)
        {
            // Creates a database user for an existing server login in DBParam.DatabaseName through
            // sp_grantdbaccess, which the role methods depend on. It returns false when the login
            // is absent.
            bool IsSqlSucceeded = false;

            SqlConnection myConnection = new SqlConnection();

            if (IntegratedConn == true)
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Integrated Security=SSPI;Trusted_Connection=TRUE;Initial Catalog=;Connection Timeout=30",
                                                      DBParam.ServerName);
            }
            else
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Initial Catalog=;{1};Connection Timeout=30",
                                                      DBParam.ServerName, UserLogin(UserID, UserPwd));
            }

            //Check if the login exist on the target server
            if (CheckUsrLoginExistence(DBParam, IntegratedConn, UserID, UserPwd, TargetUserID) == false)
            {
                return false;
            }

            // Database Sales and login app give USE [Sales] EXEC sp_grantdbaccess 'app'. No check
            // for an existing database user is made first, so any refusal by the server surfaces
            // as an exception.
            string sqlSTMT = string.Format(CultureInfo.InvariantCulture, "USE [{0}] EXEC sp_grantdbaccess '{1}'",
                                                QuoteIdentifier(DBParam.DatabaseName), QuoteLiteral(TargetUserID));


            
                SqlCommand cmd = new SqlCommand(sqlSTMT, myConnection);
                cmd.CommandTimeout = 300;

                try
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Open();

                    try
                    {
                        // Runs after the login check succeeded and the connection opened.
                        cmd.ExecuteNonQuery();
                        IsSqlSucceeded = true;
                    }
                    catch (SqlException ex)
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.GrantAccessOnSQLDB Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }
                catch (SqlException ex)
                {
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.GrantAccessOnSQLDB connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.GrantAccessOnSQLDB connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }
                finally
                {
                    // The connection is closed whichever way the try block ended.
                    myConnection.Close();
                }

                return IsSqlSucceeded;
        }//GrantAccessOnSQLDB
        /// <summary>
        /// Grants a SQL Login to access a SQL Server Database
        /// </summary>
        /// <param name="dbConn">A very valid SQLClient connection Object</param>
        /// <param name="TargetUserID">Target SQL Login Name</param>
        /// <returns></returns>
        public static bool GrantAccessOnSQLDB(ref SqlConnection dbConn, string TargetUserID)
        {
            // Uses dbConn.Database as the target and the caller's connection for both the login
            // check and the grant; nothing is opened or closed here.
            bool IsSqlSucceeded = false;

            string sqlSTMT = string.Format(CultureInfo.InvariantCulture, "USE [{0}] EXEC sp_grantdbaccess '{1}'",
                                                QuoteIdentifier(dbConn.Database), QuoteLiteral(TargetUserID));

            //Check if the login exist on the target server
            if (CheckUsrLoginExistence(ref dbConn, TargetUserID) == false)
            {
                // Returns false before any change when the server has no such login.
                return false;
            }

            using (SqlCommand cmd = new SqlCommand(sqlSTMT, dbConn))
            {
                cmd.CommandTimeout = 300;

                try
                {
                    cmd.ExecuteNonQuery();
                    IsSqlSucceeded = true;
                }
                catch (SqlException ex)
                {
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.GrantAccessOnSQLDB connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.GrantAccessOnSQLDB connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }

            }//using

            return IsSqlSucceeded;
        }//GrantAccessOnSQLDB
        /// <summary>
        /// Grants a SQL "guest" Login to connect to a SQL Server Database
        /// </summary>
        /// <param name="DBParam">A valid DatabaseParam object</param>
        /// <param name="IntegratedConn">Using Integrated Security , True=Windows Authentication , False=SQL Authentication</param>
        /// <param name="UserID">SQL Server User Name</param>
        /// <param name="UserPwd">SQL Server User Password</param>
        /// <returns></returns>
        public static bool GrantGuestConnectOnSQLDB(DatabaseParam DBParam, bool IntegratedConn, string UserID, string UserPwd)
        {
            // Grants CONNECT to the guest user of DBParam.DatabaseName, which lets logins without
            // their own user in that database connect as guest. No login is checked first, so only
            // connection and statement errors decide the outcome.
            bool IsSqlSucceeded = false;


            SqlConnection myConnection = new SqlConnection();

            if (IntegratedConn == true)
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Integrated Security=SSPI;Trusted_Connection=TRUE;Initial Catalog=;Connection Timeout=30",
                                                      DBParam.ServerName);
            }
            else
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Initial Catalog=;{1};Connection Timeout=30",
                                                      DBParam.ServerName, UserLogin(UserID, UserPwd));
            }

            // Only the database name comes from the caller and it is bracket-escaped; for example
            // Sales gives USE [Sales] GRANT CONNECT TO guest.
            string sqlSTMT = string.Format(CultureInfo.InvariantCulture, "USE [{0}] GRANT CONNECT TO guest",
                                                QuoteIdentifier(DBParam.DatabaseName));


            SqlCommand cmd = new SqlCommand(sqlSTMT, myConnection);
            cmd.CommandTimeout = 300;

            try
            {
                if (myConnection.State == ConnectionState.Open)
                {
                    myConnection.Close();
                }

                myConnection.Open();

                try
                {
                    // A refusal by the server is rethrown by the inner catch as a plain Exception.
                    cmd.ExecuteNonQuery();
                    IsSqlSucceeded = true;
                }
                catch (SqlException ex)
                {
                    throw new Exception(string.Format("SQLDatabaseHelper.GrantConnectOnSQLDB Error : {0} | {1}",
                                                  ex.Number, ex.Message));
                }

            }
            catch (SqlException ex)
            {
                if (ex.Number == 18456)
                {
                    throw new Exception("SQLDatabaseHelper.GrantConnectOnSQLDB connection Error : Bad username or password.");
                }
                else
                {
                    throw new Exception(string.Format("SQLDatabaseHelper.GrantConnectOnSQLDB connection Error : {0} | {1}",
                                                  ex.Number, ex.Message));
                }

            }
            finally
            {
                // The connection is closed on every path after the try has started.
                myConnection.Close();
            }

            return IsSqlSucceeded;
        }//GrantGuestConnectOnSQLDB
        /// <summary>
        /// Grants a SQL "guest" Login to connect to a SQL Server Database
        /// </summary>
        /// <param name="dbConn">A very valid SQLClient connection Object</param>
        /// <returns></returns>
        public static bool GrantGuestConnectOnSQLDB(ref SqlConnection dbConn)
        {
            // Caller-connection form: dbConn.Database supplies the target, and the connection must
            // already be open and stays open.
            bool IsSqlSucceeded = false;

            string sqlSTMT = string.Format(CultureInfo.InvariantCulture, "USE [{0}] GRANT CONNECT TO guest",
                                                QuoteIdentifier(dbConn.Database));

            using (SqlCommand cmd = new SqlCommand(sqlSTMT, dbConn))
            {
                cmd.CommandTimeout = 300;

                try
                {
                    // Any failure of the GRANT is rewrapped by the catch below with the server's
                    // number and message.
                    cmd.ExecuteNonQuery();
                    IsSqlSucceeded = true;
                }
                catch (SqlException ex)
                {
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.GrantConnectOnSQLDB connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.GrantConnectOnSQLDB connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }

            }//using

            return IsSqlSucceeded;
        }//GrantGuestConnectOnSQLDB
        /// <summary>
        /// Remove a fixed role to a SQL Login on a SQL Server Database
        /// </summary>
        /// <param name="DBParam">A valid DatabaseParam object</param>
        /// <param name="IntegratedConn">Using Integrated Security , True=Windows Authentication , False=SQL Authentication</param>
        /// <param name="UserID">SQL Server User Name</param>
        /// <param name="UserPwd">SQL Server User Password</param>
        /// <param name="TargetUserID">Target SQL Login Name</param>
        /// <param name="db_fixedrole">Use ( 'db_owner','db_datareader','db_datawriter','db_denydatareader','db_denydatawriter' )</param>
        /// <returns></returns>
        public static bool RemovefixedRoleSQLPrivOnDB(DatabaseParam DBParam, bool IntegratedConn, string UserID, string UserPwd,
                                                         string TargetUserID, string db_fixedrole)
        {
            // Mirrors GrantfixedRoleSQLPrivOnDB with the same login precheck and USE batch, but
            // sp_droprolemember takes TargetUserID out of the role instead of adding it.
            bool IsSqlSucceeded = false;

            SqlConnection myConnection = new SqlConnection();

            if (IntegratedConn == true)
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Integrated Security=SSPI;Trusted_Connection=TRUE;Initial Catalog=;Connection Timeout=30",
                                                      DBParam.ServerName);
            }
            else
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Initial Catalog=;{1};Connection Timeout=30",
                                                      DBParam.ServerName, UserLogin(UserID, UserPwd));
            }

            //Check if the login exist on the target server
            if (CheckUsrLoginExistence(DBParam, IntegratedConn, UserID, UserPwd, TargetUserID) == false)
            {
                // A missing server login gives false, matching the grant methods.
                return false;
            }

            // Database Sales, role db_datawriter and member app give USE [Sales] EXEC
            // sp_droprolemember 'db_datawriter','app'; role and member are escaped as quoted
            // literals.
            string sqlSTMT = string.Format(CultureInfo.InvariantCulture, "USE [{0}] EXEC sp_droprolemember '{1}','{2}'",
                                                QuoteIdentifier(DBParam.DatabaseName), QuoteLiteral(db_fixedrole), QuoteLiteral(TargetUserID));


            SqlCommand cmd = new SqlCommand(sqlSTMT, myConnection);
            cmd.CommandTimeout = 300;

            try
            {
                if (myConnection.State == ConnectionState.Open)
                {
                    myConnection.Close();
                }

                myConnection.Open();

                try
                {
                    // A server refusal, for example a member that is not in the role, is rethrown
                    // with its number.
                    cmd.ExecuteNonQuery();
                    IsSqlSucceeded = true;
                }
                catch (SqlException ex)
                {
                    throw new Exception(string.Format("SQLDatabaseHelper.RemovefixedRoleSQLPrivOnDB Error : {0} | {1}",
                                                  ex.Number, ex.Message));
                }


            }
            catch (SqlException ex)
            {
                if (ex.Number == 18456)
                {
                    throw new Exception("SQLDatabaseHelper.RemovefixedRoleSQLPrivOnDB connection Error : Bad username or password.");
                }
                else
                {
                    throw new Exception(string.Format("SQLDatabaseHelper.RemovefixedRoleSQLPrivOnDB connection Error : {0} | {1}",
                                                  ex.Number, ex.Message));
                }

            }
            finally
            {
                // The connection is closed whichever way the try block ended.
                myConnection.Close();
            }

                return IsSqlSucceeded;
        }//RemovefixedRoleSQLPrivOnDB
        /// <summary>
        /// Check if a SQL User Login exist
        /// </summary>
        /// <param name="DBParam">A valid DatabaseParam object</param>
        /// <param name="IntegratedConn">Using Integrated Security , True=Windows Authentication , False=SQL Authentication</param>
        /// <param name="UserID">SQL Server User Name</param>
        /// <param name="UserPwd">SQL Server User Password</param>
        /// <param name="TargetUserID">Target SQL Login Name</param>
        /// <returns></returns>
        public static bool CheckUsrLoginExistence(DatabaseParam DBParam, bool IntegratedConn, string UserID, string UserPwd,
                                                        string TargetUserID)
        {
            // Answers whether sys.syslogins has a row whose name equals TargetUserID, using its
            // own connection with no database selected. The name is sent as a parameter, so it
            // needs no quoting.
            bool RecordExist = false;

            SqlConnection myConnection = new SqlConnection();

            if (IntegratedConn == true)
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Integrated Security=SSPI;Trusted_Connection=TRUE;Initial Catalog=;Connection Timeout=30",
                                                      DBParam.ServerName);
            }
            else
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Initial Catalog=;{1};Connection Timeout=30",
                                                      DBParam.ServerName, UserLogin(UserID, UserPwd));
            }

            // Selecting every column is enough because only the presence of a row matters:
            // ExecuteScalar returns the first column of the first row, or null when no row comes
            // back.
            string sqlSTMT = "SELECT * FROM sys.syslogins WHERE Name = @LoginName";


            
                SqlCommand cmd = new SqlCommand(sqlSTMT, myConnection);
                cmd.CommandTimeout = 300;
                // A null TargetUserID is replaced so that the parameter always carries a value; a
                // SqlParameter whose Value is null is not sent at all, and the query would fail
                // for a missing @LoginName.
                cmd.Parameters.Add(new SqlParameter()
                {
                    ParameterName = "@LoginName",
                    Value = TargetUserID ?? string.Empty
                });

                try
                {
                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Open();

                    try
                    {
                        // A matching row whose first column is NULL comes back as DBNull.Value
                        // rather than null and still counts as found.
                        if (cmd.ExecuteScalar() != null)
                        {
                            RecordExist = true;
                        }
                    }
                    catch (SqlException ex)
                    {
                        // Error number 4021 from the query is turned into a "not found" result;
                        // every other number is rethrown.
                        if (ex.Number == 4021)
                        {
                            RecordExist = false;
                        }
                        else
                        {
                            throw new Exception(string.Format("SQLDatabaseHelper.CheckUsrLoginExistence Error : {0} | {1}",
                                                          ex.Number, ex.Message));
                        }


                    }


                }
                catch (SqlException ex)
                {
                    // Sign-in failures at Open are reported here, separately from query failures.
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.CheckUsrLoginExistence connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CheckUsrLoginExistence connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }
                finally
                {
                    // The connection is closed before the result is returned, so callers never
                    // receive an open connection from this check.
                    myConnection.Close();
                }

                return RecordExist;
        }//CheckUsrLoginExistence
        /// <summary>
        /// Check if a SQL User Login exist
        /// </summary>
        /// <param name="dbConn">A very valid SQLClient connection Object</param>
        /// <param name="TargetUserID">Target SQL Login Name</param>
        /// <returns></returns>
        public static bool CheckUsrLoginExistence(ref SqlConnection dbConn, string TargetUserID)
        {
            // Same query on the caller's open connection. The ref-based create and grant methods
            // call it before acting, so it must leave dbConn open for their next command.
            bool RecordExist = false;

            string sqlSTMT = "SELECT * FROM sys.syslogins WHERE Name = @LoginName";

            // The using block disposes only this command, leaving dbConn open for the caller's
            // next statement.
            using (SqlCommand cmd = new SqlCommand(sqlSTMT, dbConn))
            {
                cmd.CommandTimeout = 300;
                cmd.Parameters.Add(new SqlParameter()
                {
                    ParameterName = "@LoginName",
                    Value = TargetUserID ?? string.Empty
                });

                try
                {
                    if (cmd.ExecuteScalar() != null)
                    {
                        RecordExist = true;
                    }


                }
                catch (SqlException ex)
                {
                    // Unlike the DBParam overload, error 4021 receives no special treatment here
                    // and is rethrown like any other number.
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.CheckUsrLoginExistence connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CheckUsrLoginExistence connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }


            }//using

            return RecordExist;
        }//CheckUsrLoginExistence
        /// <summary>
        /// Check if a SQL Database Exist
        /// </summary>
        /// <param name="DBParam">A valid DatabaseParam object</param>
        /// <param name="IntegratedConn">Using Integrated Security , True=Windows Authentication , False=SQL Authentication</param>
        /// <param name="UserID">SQL Server User Name</param>
        /// <param name="UserPwd">SQL Server User Password</param>
        /// <returns></returns>
        public static bool CheckSQLDatabaseExistence(DatabaseParam DBParam, bool IntegratedConn, string UserID, string UserPwd)
        {
            // Looks up DBParam.DatabaseName in master..sysdatabases. The master.. prefix makes the
            // query work from whatever database the connection starts in.
            bool RecordExist = false;


            SqlConnection myConnection = new SqlConnection();

            if (IntegratedConn == true)
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Integrated Security=SSPI;Trusted_Connection=TRUE;Initial Catalog=;Connection Timeout=30",
                                                      DBParam.ServerName);
            }
            else
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Initial Catalog=;{1};Connection Timeout=30",
                                                      DBParam.ServerName, UserLogin(UserID, UserPwd));
            }


            // The DBName alias makes ExecuteScalar return the database name itself, and any
            // non-null result means a row matched. Whether letter case matters follows the
            // server's collation for that column.
            using (SqlCommand cmd = new SqlCommand( "SELECT DBName = name FROM master..sysdatabases WHERE name = @DBName", myConnection))
            {
                cmd.CommandTimeout = 300;
                try
                {
                    // The name is bound as @DBName, so a database name containing quotes or
                    // brackets needs no escaping.
                    SqlParameter parameter = new SqlParameter()
                    {
                        ParameterName = "@DBName",
                        Value = DBParam.DatabaseName
                    };

                    cmd.Parameters.Add(parameter);

                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Open();

                    try
                    {
                        // False is kept when no row matches; a query error is rethrown by the
                        // inner catch.
                        if (cmd.ExecuteScalar() != null)
                        {
                            RecordExist = true;
                        }
                    }
                    catch (SqlException ex)
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CheckSQLDatabaseExistence Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }


                }
                catch (SqlException ex)
                {
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.CheckSQLDatabaseExistence connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CheckSQLDatabaseExistence connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }
                finally
                {
                    // Closes the connection before the using block disposes the command.
                    myConnection.Close();
                }

            }//using

                return RecordExist;
        }//CheckSQLDatabaseExistence
        /// <summary>
        /// Check if a SQL Database Exist
        /// </summary>
        /// <param name="DBParam">A valid DatabaseParam object</param>
        /// <param name="connTimeout"> Server Connection Time out</param>
        /// <param name="IntegratedConn">Using Integrated Security , True=Windows Authentication , False=SQL Authentication</param>
        /// <param name="UserID">SQL Server User Name</param>
        /// <param name="UserPwd">SQL Server User Password</param>
        /// <returns></returns>
        public static bool CheckSQLDatabaseExistence(DatabaseParam DBParam, int connTimeout, bool IntegratedConn, string UserID, string UserPwd)
        {
            // Same lookup with a caller-chosen Open timeout. A connTimeout of 5, for example, lets
            // a probe of an unreachable server fail in about five seconds instead of 30, while the
            // query itself still has 300 seconds.
            bool RecordExist = false;


            SqlConnection myConnection = new SqlConnection();

            if (IntegratedConn == true)
            {
                // connTimeout fills the Connection Timeout keyword; the database name is not used
                // in the connection string, only in the parameter below.
                myConnection.ConnectionString = string.Format("Data Source='{0}';Integrated Security=SSPI;Trusted_Connection=TRUE;Initial Catalog=;Connection Timeout={1}",
                                                      DBParam.ServerName,connTimeout);
            }
            else
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Initial Catalog=;{1};Connection Timeout={2}",
                                                      DBParam.ServerName, UserLogin(UserID, UserPwd), connTimeout);
            }


            using (SqlCommand cmd = new SqlCommand("SELECT DBName = name FROM master..sysdatabases WHERE name = @DBName", myConnection))
            {
                cmd.CommandTimeout = 300;
                try
                {
                    SqlParameter parameter = new SqlParameter()
                    {
                        ParameterName = "@DBName",
                        Value = DBParam.DatabaseName
                    };

                    cmd.Parameters.Add(parameter);

                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Open();

                    try
                    {
                        // Any non-null scalar, meaning a row was found, sets the result to true.
                        if (cmd.ExecuteScalar() != null)
                        {
                            RecordExist = true;
                        }
                    }
                    catch (SqlException ex)
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CheckSQLDatabaseExistence Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }


                }
                catch (SqlException ex)
                {
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.CheckSQLDatabaseExistence connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CheckSQLDatabaseExistence connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }
                finally
                {
                    // The connection is closed on every path once the try has started.
                    myConnection.Close();
                }

            }//using

            return RecordExist;
        }//CheckSQLDatabaseExistence
        /// <summary>
        /// Check if a SQL Database Exist
        /// </summary>
        /// <param name="dbConn">A very valid SQLClient connection Object</param>
        /// <param name="DBParam">A valid DatabaseParam object</param>
        /// <returns></returns>
        public static bool CheckSQLDatabaseExistence(ref SqlConnection dbConn, DatabaseParam DBParam)
        {
            // Uses the caller's connection and reads only DatabaseName from DBParam; ServerName is
            // not used because the connection already points at a server.
            bool RecordExist = false;

            using (SqlCommand cmd = new SqlCommand("SELECT DBName = name FROM master..sysdatabases WHERE name = @DBName", dbConn))
            {
                cmd.CommandTimeout = 300;
                try
                {
                    SqlParameter parameter = new SqlParameter()
                    {
                        ParameterName = "@DBName",
                        Value = DBParam.DatabaseName
                    };

                    cmd.Parameters.Add(parameter);


                    // Runs on dbConn as it is, so the caller must have opened it; the master..
                    // prefix makes the connection's current database irrelevant.
                    if (cmd.ExecuteScalar() != null)
                    {
                        RecordExist = true;
                    }

                }
                catch (SqlException ex)
                {
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.CheckSQLDatabaseExistence connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CheckSQLDatabaseExistence connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }

            }//using

            return RecordExist;
        }//CheckSQLDatabaseExistence
        /// <summary>
        /// Check if a SQL Table exist in a Database
        /// </summary>
        /// <param name="DBParam">A valid DatabaseParam object</param>
        /// <param name="IntegratedConn">Using Integrated Security , True=Windows Authentication , False=SQL Authentication</param>
        /// <param name="UserID">SQL Server User Name</param>
        /// <param name="UserPwd">SQL Server User Password</param>
        /// <param name="TableName">Table Name</param>
        /// <returns></returns>
        public static bool CheckSQLTableExistence(DatabaseParam DBParam, bool IntegratedConn, string UserID, string UserPwd, string TableName)
        {
            // Connects with Initial Catalog set to DBParam.DatabaseName, because
            // INFORMATION_SCHEMA.TABLES lists only the current database. A database that does not
            // exist therefore fails at Open and is reported as a connection error.
            bool RecordExist = false;

            SqlConnection myConnection = new SqlConnection();

            if (IntegratedConn == true)
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Integrated Security=SSPI;Trusted_Connection=TRUE;Initial Catalog='{1}';Connection Timeout=30",
                                                      DBParam.ServerName, DBParam.DatabaseName);
            }
            else
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Initial Catalog='{1}';{2};Connection Timeout=30",
                                                       DBParam.ServerName, DBParam.DatabaseName, UserLogin(UserID, UserPwd));
            }


            // The match is on TABLE_NAME alone, so a table of that name in any schema counts.
            // INFORMATION_SCHEMA.TABLES also lists views, so a view with that name returns true as
            // well. ExecuteScalar returns the first column, TABLE_CATALOG.
            using (SqlCommand cmd = new SqlCommand("SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @TableName", myConnection))
           {
               cmd.CommandTimeout = 300;
               try
               {
                   SqlParameter parameter = new SqlParameter()
                   {
                       ParameterName = "@TableName",
                       Value = TableName
                   };

                   // The table name is bound as @TableName, so it needs no escaping in the query
                   // text.
                   cmd.Parameters.Add(parameter);

                   if (myConnection.State == ConnectionState.Open)
                   {
                       myConnection.Close();
                   }

                   myConnection.Open();

                   try
                   {
                       // Any non-null scalar means at least one table or view matched.
                       if (cmd.ExecuteScalar() != null)
                       {
                           RecordExist = true;
                       }
                   }
                   catch (SqlException ex)
                   {
                       throw new Exception(string.Format("SQLDatabaseHelper.CheckSQLTableExistence Error : {0} | {1}",
                                                     ex.Number, ex.Message));
                   }


               }
               catch (SqlException ex)
               {
                   if (ex.Number == 18456)
                   {
                       throw new Exception("SQLDatabaseHelper.CheckSQLTableExistence connection Error : Bad username or password.");
                   }
                   else
                   {
                       throw new Exception(string.Format("SQLDatabaseHelper.CheckSQLTableExistence connection Error : {0} | {1}",
                                                     ex.Number, ex.Message));
                   }

               }
               finally
               {
                   // Closes the connection before the using block disposes the command.
                   myConnection.Close();
               }
           }//using

                return RecordExist;
        }//CheckSQLTableExistence
        /// <summary>
        /// Check if a SQL Table exist in a Database
        /// </summary>
        /// <param name="DBParam">A valid DatabaseParam object</param>
        /// <param name="connTimeout"> Server Connection Time out</param>
        /// <param name="IntegratedConn">Using Integrated Security , True=Windows Authentication , False=SQL Authentication</param>
        /// <param name="UserID">SQL Server User Name</param>
        /// <param name="UserPwd">SQL Server User Password</param>
        /// <param name="TableName">Table Name</param>
        /// <returns></returns>
        public static bool CheckSQLTableExistence(DatabaseParam DBParam, int connTimeout, bool IntegratedConn, string UserID, string UserPwd, string TableName)
        {
            // Same check as the overload above, with connTimeout controlling how long Open waits;
            // the query keeps its 300-second limit.
            bool RecordExist = false;

            SqlConnection myConnection = new SqlConnection();

            if (IntegratedConn == true)
            {
                myConnection.ConnectionString = string.Format("Data Source='{0}';Integrated Security=SSPI;Trusted_Connection=TRUE;Initial Catalog='{1}';Connection Timeout={2}",
                                                      DBParam.ServerName, DBParam.DatabaseName, connTimeout);
            }
            else
            {
                // The SQL sign-in text from UserLogin sits between the catalog and timeout
                // keywords, each pair separated by the semicolons in this format string.
                myConnection.ConnectionString = string.Format("Data Source='{0}';Initial Catalog='{1}';{2};Connection Timeout={3}",
                                                       DBParam.ServerName, DBParam.DatabaseName, UserLogin(UserID, UserPwd),connTimeout);
            }


            using (SqlCommand cmd = new SqlCommand("SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @TableName", myConnection))
            {
                cmd.CommandTimeout = 300;
                try
                {
                    SqlParameter parameter = new SqlParameter()
                    {
                        ParameterName = "@TableName",
                        Value = TableName
                    };

                    cmd.Parameters.Add(parameter);

                    if (myConnection.State == ConnectionState.Open)
                    {
                        myConnection.Close();
                    }

                    myConnection.Open();

                    try
                    {
                        if (cmd.ExecuteScalar() != null)
                        {
                            RecordExist = true;
                        }
                    }
                    catch (SqlException ex)
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CheckSQLTableExistence Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }
                catch (SqlException ex)
                {
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.CheckSQLTableExistence connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CheckSQLTableExistence connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }
                finally
                {
                    // The connection is closed on every path once the try has started.
                    myConnection.Close();
                }
            }//using

            return RecordExist;
        }//CheckSQLTableExistence
        /// <summary>
        /// Check if a SQL Table exist in a Database
        /// </summary>
        /// <param name="dbConn">A very valid SQLClient connection Object</param>
        /// <param name="TableName">Table Name</param>
        /// <returns></returns>
        public static bool CheckSQLTableExistence(ref SqlConnection dbConn, string TableName)
        {
            // Searches whatever database dbConn is currently in, so the caller selects the
            // database through the connection it passes; nothing is opened or closed here.
            bool RecordExist = false;

            using (SqlCommand cmd = new SqlCommand("SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @TableName", dbConn))
            {
                cmd.CommandTimeout = 300;
                try
                {
                    SqlParameter parameter = new SqlParameter()
                    {
                        ParameterName = "@TableName",
                        Value = TableName
                    };

                    cmd.Parameters.Add(parameter);

                    // Like the other overloads, any returned row counts as found, whatever its
                    // schema or type.
                    if (cmd.ExecuteScalar() != null)
                    {
                        RecordExist = true;
                    }
                }
                catch (SqlException ex)
                {
                    if (ex.Number == 18456)
                    {
                        throw new Exception("SQLDatabaseHelper.CheckSQLTableExistence connection Error : Bad username or password.");
                    }
                    else
                    {
                        throw new Exception(string.Format("SQLDatabaseHelper.CheckSQLTableExistence connection Error : {0} | {1}",
                                                      ex.Number, ex.Message));
                    }

                }
            }//using

            return RecordExist;
        }//CheckSQLTableExistence
        /// <summary>
        /// Get default SQLDataRoot hive registry key
        /// </summary>
        /// <param name="SQLServerName">SQL Server Instance Name</param>
        /// <param name="InstanceName">SQL Server Instance Name</param>
        /// <returns></returns>
        public static string GetSQLDefaultDataFolder(string SQLServerName, string InstanceName)
        {
            // Receives the instance's internal key name read from the registry, which is joined
            // into the Setup key path further down.
            string Key_SQLDataRoot = string.Empty; //Software key \DATA

            // Stays at its initial value unless the Setup key is found, so any failed lookup
            // returns it unchanged.
            string DataRoot = string.Empty; //Windows Registry Key 
            //Instance = SQL2008 , MSSQLSERVER , etc
            if (string.IsNullOrEmpty(InstanceName)) { InstanceName = "MSSQLServer"; }
           
            // Every step sits inside one try whose catch discards the exception. Registry access
            // failures, a null SQLServerName and missing keys all end in the return below, with
            // whatever DataRoot holds at that point.
            try
            {
                //replace localhost by the actual machine name to avoid error on the next call
				//http://forums.asp.net/t/1431954.aspx
				//http://forums.asp.net/t/1412665.aspx/1
                if (SQLServerName.ToLower() == "localhost" || SQLServerName == ".")
                {
                    // localhost in any letter case, compared through ToLower, and a single dot are
                    // replaced by this machine's name before the registry call; other names,
                    // including IP addresses, are used as given.
                    SQLServerName = System.Environment.MachineName;
                }

                // OpenRemoteBaseKey opens HKEY_LOCAL_MACHINE on the named machine even when that
                // is this machine, so the local and remote cases follow the same path.
                RegistryKey remoteBaseKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, SQLServerName);
                // The second variable starts as the root and is then reassigned to a subkey, so
                // remoteBaseKey keeps the root for the second lookup and the final Close.
                RegistryKey baseKeylocalMachine = remoteBaseKey;
                if (baseKeylocalMachine != null)
                {
                  
                    // Instance Names\SQL maps each instance name to its internal key name; the
                    // false argument opens the key read-only.
                    baseKeylocalMachine = baseKeylocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Microsoft SQL Server\\Instance Names\\SQL", false);
                    if (baseKeylocalMachine != null)
                    {
                        //MSSQL.4 , MSSQL.2 , etc
                        Key_SQLDataRoot = baseKeylocalMachine.GetValue(InstanceName, "").ToString();
                        // Closes the Instance Names subkey once its value has been read; the root
                        // key stays open.
                        baseKeylocalMachine.Close();
                    }

                    //Sample sub_key = SOFTWARE\Microsoft\Microsoft SQL Server\MSSQL.4\Setup
                    RegistryKey baseKeylocalMachine2 = remoteBaseKey;
                    // Opens the instance's Setup key read-only, using the internal name read
                    // above. A null result leaves DataRoot unchanged.
                    baseKeylocalMachine2 = baseKeylocalMachine2.OpenSubKey(string.Format("SOFTWARE\\Microsoft\\Microsoft SQL Server\\{0}\\Setup", Key_SQLDataRoot), false);
                    if (baseKeylocalMachine2 != null)
                    {
                        // If the Setup key has no SQLDataRoot value, the fixed path given as the
                        // default argument is used instead.
                        DataRoot = baseKeylocalMachine2.GetValue("SQLDataRoot", "C:\\Program Files\\Microsoft SQL Server\\MSSQL.1\\MSSQL").ToString();
                        // Points at the DATA subfolder with a trailing separator, so D:\SQL\MSSQL
                        // becomes D:\SQL\MSSQL\DATA\ and a file name can be appended directly.
                        DataRoot += "\\DATA\\";
                    }


                    if (baseKeylocalMachine2 != null)
                    {
                        // The Setup subkey is closed only when it was opened.
                        baseKeylocalMachine2.Close();
                    }
                    // The root is closed only after both subkey lookups have used it.
                    remoteBaseKey.Close();
                }


               
            }
            catch (Exception)
            {
            }

            // Returns the DATA folder path when both registry lookups succeeded; otherwise
            // DataRoot still holds the value it had before the failure.
            return DataRoot;

        }//GetSQLDefaultDataFolder

        #endregion

    }//SQLDatabaseHelper
}
