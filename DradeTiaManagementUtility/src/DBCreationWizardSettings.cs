/*
 * Static, process-wide wizard inputs that any code can set. The creation run tests the server with
 * the name, credentials and integrated flag held here, and builds the new database from the name
 * and the file paths.
 */
using System.Security.Principal;
using DradeTia.Management.Libraries;
using DradeTia.Management.Utility.Application_Shared;

namespace DradeTia.Management.Utility
{
    public static class DBCreationWizardSettings
    {
        public static bool SkipAdminSidResolution;

        public static string DBServerName = string.Empty;
        public static string DBName = string.Empty;
        /// <summary>
        /// Needs a backslash, because the folder and the file name are split at the last one.
        /// </summary>
        public static string DBDataFilePath = string.Empty;
        public static string DBLogFilePath = string.Empty;
        public static bool DBConnectUseIntegrated = true;
        public static string DBServerUsrName = string.Empty;
        public static string DBServerPwd = string.Empty;
        internal static string DBDftPath = @"C:\Program Files\Microsoft SQL Server\MSSQL.1\MSSQL\Data\";

        public static string VUEMDefaultAdministratorsGroup = string.Empty;

        public static bool BrokerUseWindowsAccount = false;
        public static string BrokerWindowsAccountName = string.Empty;

    }
}
