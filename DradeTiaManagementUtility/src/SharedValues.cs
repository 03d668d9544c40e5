/*
 * Static settings and text shared across the utility. The creation run takes the integrated flag,
 * login name and password from here, not from the wizard settings, when it checks for the
 * database, creates it and runs its scripts.
 */
namespace DradeTia.Management.Utility
{
    public static class SharedValues
    {
        //*****************************************************************
        //
        // Public static variables.
        //
        //*****************************************************************
        public static string DBServerName = string.Empty;
        public static string DBName = string.Empty;
        public static string DBServerUsrName = string.Empty;
        public static string DBServerPwd = string.Empty;
        /// <summary>
        /// This is never assigned here, so it starts false, while the wizard's flag starts true.
        /// </summary>
        public static bool DBConnectUseIntegrated;

        internal static bool BrokerUseWindowsAccount = false;
        internal static string BrokerWindowsAccountName = string.Empty;

        internal static bool EnableDebugLogging = true;
        internal static string VUEMConsoleTraceFile = "Dravenor Database Management Utility Debug Log.log";

        internal static readonly string CreateDBStartText =
            "Welcome to the database creation wizard.\r\n\r\nThis wizard will guide you through the required steps to create the Dravenor Configuration Database\r\n\r\nPlease click on next to continue";
    }
}
