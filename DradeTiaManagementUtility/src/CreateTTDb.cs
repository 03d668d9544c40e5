using System;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Threading;
using System.Windows.Forms;
using DradeTia.Management.Libraries;
using DradeTia.Management.Utility.Messages;

namespace DradeTia.Management.Utility
{
    public class CreateTTDb
    {
        //*********************************************************************************
        //
        // Events.
        //
        //*********************************************************************************
        public delegate void WorkHandlerEvent(bool status, string message);
        public event WorkHandlerEvent MainThEvt;

        public delegate void ProcessStepChangedHandlerEvent(DBSettingsValues.DBCreationProcess dbCreaProcStep);
        public event ProcessStepChangedHandlerEvent ProcessStepChangedEvt;

        //*********************************************************************************
        //
        // Class members.
        //
        //*********************************************************************************
        public string LogFileName { get { return ConsoleTracesLog.LogFile; } }
        private SqlConnection _dbConn;
        private string CurrentState = string.Empty;

        //*********************************************************************************
        //
        //  Name		:	CreateTTDb()
        //
        //    Desc		:	This Class will create the Dravenor database
        //
        //    Params	:	none
        //
        //    Return	:	none
        //
        //*********************************************************************************
        public CreateTTDb()
        {
        }

        //*********************************************************************************
        //
        //  Name		:	Run()
        //
        //    Desc		:	Entry point
        //
        //    Params	:	none
        //
        //    Return	:	none
        //
        //*********************************************************************************
        public void Run()
        {
            // Steps run in a fixed order. The login must exist before it can be mapped into the
            // database, and it must be mapped before roles can be granted. Each failure reports
            // the current state text and stops, leaving earlier steps in place.
            try
            {
                //*******************************************************
                // Prepare.
                //*******************************************************
                InitConnections();
                // CurrentState holds the user-facing name of the running step; every failure
                // message sent to subscribers is taken from it.
                CurrentState = "Проверка связи";

                //*******************************************************
                // Establish server access.
                //*******************************************************
                if (!Application_Shared.SQLDatabaseHelper.TestSQLServerConnection(DBCreationWizardSettings.DBServerName,
                    DBCreationWizardSettings.DBConnectUseIntegrated,
                    DBCreationWizardSettings.DBServerUsrName,
                    DBCreationWizardSettings.DBServerPwd))
                {
                    OnMainEvent(false, CurrentState);
                    return;
                }

                CurrentState = "Создание Базы Данных";


                //*******************************************************
                // Create database if not existing.
                //*******************************************************
                if (!CreateDatabaseIfNotExisting(ref _dbConn))
                {
                    // If we were unable to open the database then exit.
                    OnMainEvent(false, CurrentState);
                    return;
                }

                //*******************************************************
                // Open connections.
                //*******************************************************
                OpenConnectionsIfNeeded(_dbConn);

                //*******************************************************
                // Create database logins.
                //*******************************************************
                CurrentState = "Создание Логинов";

                if (!CreateDatabaseLogins(_dbConn))
                {
                    OnMainEvent(false, CurrentState);
                    return;
                }

                //*******************************************************
                // Grant access to Dravenor tables.
                //*******************************************************
                CurrentState = "Грантование доступа";
                if (!GrantAccessToDatabase(_dbConn))
                {
                    OnMainEvent(false, CurrentState);
                    return;
                }

                //*******************************************************
                // Grant Dravenor and net users privs on database
                //*******************************************************
                CurrentState = "Назначение прав";
                if (!GrantPriviledgesOnDatabase(_dbConn))
                {
                    OnMainEvent(false, CurrentState);
                    return;
                }

                //*******************************************************
                // Execute SQL scripts.
                //*******************************************************
                CurrentState = "Выполнение скрипта";
                if (!ExecuteSqlScripts())
                {
                    OnMainEvent(false, CurrentState);
                    return;
                }

                //*******************************************************
                // Send main success event.
                //*******************************************************
                OnMainEvent(true, "Success!");
            }
            catch (ThreadAbortException)
            {
                //*******************************************************
                // Do nothing.
                //*******************************************************
            }
            catch (Exception exc)
            {
                // Subscribers get the message before the exception goes on to the caller; the
                // finally block still closes the connection.
                OnMainEvent(false, exc.Message);
                throw;
            }
            finally
            {
                // Runs on every exit, including a ThreadAbortException, which is swallowed above
                // but rethrown by the runtime at the end of the catch.
                CloseConnections();
            }
        }

        //*********************************************************************************
        //
        //  Name		:	OnMainEvent()
        //
        //    Desc		:	Calls main thread event, if any.
        //
        //    Params	:	'value':	Event status value.
        //					'message':	Event message.
        //
        //    Return	:	none
        //*********************************************************************************
        private void OnMainEvent(bool value, string message)
        {
            // Handlers run on the calling worker thread; a UI subscriber must marshal to its own
            // thread.
            if (MainThEvt != null)
            {
                MainThEvt(value, message);
            }
        }

        //*********************************************************************************
        //
        //  Name		:	InitConnections()
        //
        //    Desc		:	Inits SQL Server server and database connections.
        //
        //    Params	:	none
        //
        //    Return	:	none
        //*********************************************************************************
        private void InitConnections()
        {
            // A new connection is built on each Run, so a second call never reuses a closed or
            // broken one.
            _dbConn = new SqlConnection();
            _dbConn.ConnectionString = SharedCode.GetSqlConnectionString();
        }

        //*********************************************************************************
        //
        //  Name		:	CloseConnections()
        //
        //    Desc		:	Closes SQL Server server and database connections.
        //
        //    Params	:	none
        //
        //    Return	:	none
        //*********************************************************************************
        private void CloseConnections()
        {
            // The connection is closed only when it is Open. Close is not called on other states
            // such as Connecting or Broken.
            if (_dbConn != null)
            {
                if (_dbConn.State == ConnectionState.Open)
                {
                    _dbConn.Close();
                }
            }
        }

        //*********************************************************************************
        //
        //  Name		:	ExecuteScriptsFromFolder()
        //
        //    Desc		:	Executes all scripts in a folder.
        // 
        //    Params	:	'scriptsFolder':	Scripts folder relative path name.
        //
        //    Return	:	'true'/'false':		Operation status.
        //*********************************************************************************
        private bool ExecuteScriptsFromFolder(string scriptsFolder)
        {
            try
            {
                // An exception from the executor is reported with its cause and then as false, so
                // Run also shows the step name.
                return SQLScriptsExecutor.ExecuteSQLScriptFromFolder(_dbConn,
                    scriptsFolder,
                    SharedValues.DBConnectUseIntegrated,
                    SharedValues.DBServerPwd);
            }
            catch (Exception exc)
            {
                OnMainEvent(false, exc.Message);
            }
            return false;
        }

        //*********************************************************************************
        //
        //  Name		:	ExecuteSqlScripts()
        //
        //    Desc		:	Executes all snapshot tables scripts.
        //
        //    Params	:	none
        //
        //    Return	:	'true'/'false':		Operation status.
        //*********************************************************************************
        private bool ExecuteSqlScripts()
        {
            //*******************************************************
            // Create database tables.
            //*******************************************************
            if (!ExecuteScriptsFromFolder(System.IO.Path.Combine("SQLScripts", "DispatcherSQL", "Tables Scripts")))
            {
                return false;
            }

            return true;
        }

        //*********************************************************************************
        //
        //  Name		:	GrantPriviledgesOnDatabase()
        //
        //    Desc		:	Grants Dravenor and net users privs on database.
        //
        //    Params	:	'dbConn':	Database connection.
        //
        //    Return	:	'true'/'false':		Operation status.
        //*********************************************************************************
        private bool GrantPriviledgesOnDatabase(SqlConnection dbConn)
        {
            //*******************************************
            // Grant Dravenor server account privs.
            //*******************************************
            if (!GrantUserPriviledgesOnDatabase(ref dbConn,
                Management.Libraries.DBSettingsValues.VUEMSQLUser))
            {
                return false;
            }
            return true;
        }

        //*********************************************************************************
        //
        //  Name		:	GrantUserPriviledgesOnDatabase()
        //
        //    Desc		:	Grants specified user privs on database by adding the user
        //                  to db_datareader and db_datawriter fixed DB roles.
        //
        //    Params	:	'dbConn':	Database connection.
        //                  'userName': Account name.
        //
        //    Return	:	'true'/'false':		Operation status.
        //*********************************************************************************
        private bool GrantUserPriviledgesOnDatabase(ref SqlConnection dbConn, string userName)
        {
            //
            // Grant fixed DB roles.
            //
            if (!Application_Shared.SQLDatabaseHelper.GrantfixedRoleSQLPrivOnDB(ref dbConn,
                userName,
                "db_datareader"))
            {
                return false;
            }

            // Reader is granted before writer; if the writer grant fails, the reader role stays
            // granted.
            if (!Application_Shared.SQLDatabaseHelper.GrantfixedRoleSQLPrivOnDB(ref dbConn,
                userName,
                "db_datawriter"))
            {
                return false;
            }

            //
            // Set SQL Service Broker priviledges.
            //

            if (!ChangesNotificationHelper.SetAccountChangesNotificationPriviledges(_dbConn, userName))
            {
                return false;
            }

            return true;
        }

        //*********************************************************************************
        //
        //  Name		:	GrantAccessToDatabase()
        //
        //    Desc		:	Grants Dravenor user access to logon to the database.
        //
        //    Params	:	'dbConn':	Database connection.
        //
        //    Return	:	'true'/'false':		Operation status.
        //*********************************************************************************
        private bool GrantAccessToDatabase(SqlConnection dbConn)
        {
            // Maps the server login into the database. It must follow CreateDatabaseLogins, since
            // the login has to exist first.
            if (!Application_Shared.SQLDatabaseHelper.GrantAccessOnSQLDB(ref dbConn,
                Management.Libraries.DBSettingsValues.VUEMSQLUser))
            {
                return false;
            }

            return true;
        }

        //*********************************************************************************
        //
        //  Name		:	CreateDatabaseLogins()
        //
        //    Desc		:	Creates the SQL login for Dravenor users.
        //
        //    Params	:	'dbConn':	Database connection.
        //
        //    Return	:	'true'/'false':		Operation status.
        //*********************************************************************************
        private bool CreateDatabaseLogins(SqlConnection dbConn)
        {
            if (!Application_Shared.SQLDatabaseHelper.CreateSqlUsrLogin(ref dbConn,
                Management.Libraries.DBSettingsValues.VUEMSQLUser,
                Management.Libraries.DBSettingsValues.VUEMSQLUserPwd))
            {
                return false;
            }

            return true;
        }

        //*********************************************************************************
        //
        //  Name		:	OpenConnectionsIfNeeded()
        //
        //    Desc		:	Opens database connections if needed.
        //
        //    Params	:	none
        //
        //    Return	:	none
        //*********************************************************************************
        private void OpenConnectionsIfNeeded(SqlConnection dbConn)
        {
            if (dbConn != null)
            {
                if (dbConn.State != ConnectionState.Open)
                {
                    dbConn.Open();
                }
            }
        }

        //*********************************************************************************
        //
        //  Name		:	OnProgressChanged()
        //
        //    Desc		:	Calls a database creation process progress event notifying
        //                  subscribers.
        //
        //    Params	:	'step':	Database creation process step.
        //
        //    Return	:	none
        //*********************************************************************************
        private void OnProgressChanged(DBSettingsValues.DBCreationProcess step)
        {
            // Sent only for DBCreation; no other step raises a progress event.
            if (ProcessStepChangedEvt != null)
            {
                ProcessStepChangedEvt(step);
            }
        }

        //*********************************************************************************
        //
        //  Name		:	CreateDatabaseIfNotExisting()
        //
        //    Desc		:	Creates database if it doesn't currently exist, and opens
        //                  a connection to it.
        //
        //    Params	:	'dbConn':	Database connection.;
        //
        //    Return	:	'true'/'false':		Operation status.
        //*********************************************************************************
        private bool CreateDatabaseIfNotExisting(ref SqlConnection dbConn)
        {
            //*******************************************************
            // Verify if already exists.
            //*******************************************************
            // Data and log file names and folders are cut from the full paths at the last
            // backslash. A path with no backslash makes LastIndexOf return -1: the file name part
            // then becomes the whole path and the folder Substring throws. The file name keeps
            // only the text before the first dot, so "C:\Data\TT.Main.mdf" gives "TT" and folder
            // "C:\Data".
            Application_Workers.DatabaseParam newDbParams = new Application_Workers.DatabaseParam
            {
                ServerName = DBCreationWizardSettings.DBServerName,
                DatabaseName = DBCreationWizardSettings.DBName,
                DataFileFullPath = DBCreationWizardSettings.DBDataFilePath,
                DataFileName =
                    DBCreationWizardSettings.DBDataFilePath.Substring(
                        DBCreationWizardSettings.DBDataFilePath.LastIndexOf("\\") + 1).Split('.')[0],
                DataPathName =
                    DBCreationWizardSettings.DBDataFilePath.Substring(0,
                        DBCreationWizardSettings.DBDataFilePath.LastIndexOf("\\")),
                LogFileFullPath = DBCreationWizardSettings.DBLogFilePath,
                LogFileName =
                    DBCreationWizardSettings.DBLogFilePath.Substring(
                        DBCreationWizardSettings.DBLogFilePath.LastIndexOf("\\") + 1).Split('.')[0],
                LogPathName =
                    DBCreationWizardSettings.DBLogFilePath.Substring(0,
                        DBCreationWizardSettings.DBLogFilePath.LastIndexOf("\\")),
                DataFileSize = "50MB",
                MaxDataFileSize = "UNLIMITED",
                LogFileSize = "20MB",
                MaxLogFileSize = "UNLIMITED",
                DataFileGrowth = "10%",
                LogFileGrowth = "10%"
            };

            // Existence is checked with SharedValues credentials, while the connection test in Run
            // uses DBCreationWizardSettings. Both sets must hold the same server login for the
            // steps to agree.
            if (Application_Shared.SQLDatabaseHelper.CheckSQLDatabaseExistence(newDbParams,
                SharedValues.DBConnectUseIntegrated,
                SharedValues.DBServerUsrName,
                SharedValues.DBServerPwd))
            {
                // An existing database is opened here on the shared connection. A table named
                // VUEMApps marks it as already set up, and the method then returns false, so Run
                // stops instead of rerunning the scripts over existing data.
                dbConn.Open();
                if (Application_Shared.SQLDatabaseHelper.CheckSQLTableExistence(ref dbConn,
                        "VUEMApps"))
                {
                    // Returning false here is reported to Run as a failure of the create step, not
                    // as success.
                    return false;
                }
            }
            else
            {
                //*******************************************************
                // Raise event.
                //*******************************************************
                OnProgressChanged(DBSettingsValues.DBCreationProcess.DBCreation);

                //*******************************************************
                // Create the Dravenor database.
                //*******************************************************
                return Application_Shared.SQLDatabaseHelper.CreateDatabase(newDbParams,
                    SharedValues.DBConnectUseIntegrated,
                    SharedValues.DBServerUsrName,
                    SharedValues.DBServerPwd);
            }
            // Reached only when the database exists but has no VUEMApps table, so setup continues
            // on the open connection.
            return true;
        }
    }
}
