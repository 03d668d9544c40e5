/*
 * Command-line entry point for database creation. It requires exactly six arguments and copies
 * them into the wizard settings and then into the shared values. It then runs the creation worker
 * and prints each progress step and the final status. The exit code is 0 only when the last status
 * reported through MainThEvt was true. A wrong argument count, an exception from Run, a false
 * status or no status at all gives 1.
 */
using System;
using DradeTia.Management.Libraries;

namespace DradeTia.Management.Utility
{
    /// <summary>
    /// Creates the dispatcher's database: server, database, data file path, log file path, SQL user, password.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 6)
            {
                Console.WriteLine("DradeTia.Management.Utility <server> <database> <data file path> <log file path> <user> <password>");
                return 1;
            }
            DBCreationWizardSettings.DBServerName = args[0];
            DBCreationWizardSettings.DBName = args[1];
            DBCreationWizardSettings.DBDataFilePath = args[2];
            DBCreationWizardSettings.DBLogFilePath = args[3];
            // SQL login is always used, with the user and password taken from the last two
            // arguments.
            DBCreationWizardSettings.DBConnectUseIntegrated = false;
            DBCreationWizardSettings.DBServerUsrName = args[4];
            DBCreationWizardSettings.DBServerPwd = args[5];

            SharedValues.DBServerName = DBCreationWizardSettings.DBServerName;
            SharedValues.DBName = DBCreationWizardSettings.DBName;
            SharedValues.DBConnectUseIntegrated = DBCreationWizardSettings.DBConnectUseIntegrated;
            SharedValues.DBServerUsrName = DBCreationWizardSettings.DBServerUsrName;
            SharedValues.DBServerPwd = DBCreationWizardSettings.DBServerPwd;

            // Stays false unless the worker reports success, so a run that never raises MainThEvt
            // still exits with 1.
            bool succeeded = false;
            CreateTTDb worker = new CreateTTDb();
            worker.MainThEvt += (status, message) =>
            {
                succeeded = status;
                Console.WriteLine((status ? "OK: " : "FAILED: ") + message);
            };
            worker.ProcessStepChangedEvt += step => Console.WriteLine(DBSettingsValues.getstrDBCreaStep(step));
            try
            {
                worker.Run();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 1;
            }
            return succeeded ? 0 : 1;
        }
    }
}
