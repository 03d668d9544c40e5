/*
 * Holds fixed values for setting up and upgrading the database and for the console. Two ordered
 * step lists cover database creation and upgrade, and each has a function that turns a step into
 * progress text. A private table maps filter condition ids to names and is read in both directions
 * by the lookups. Registry locations and a SQL account name and password sit alongside. All
 * members are static, so the public non-readonly bool and string fields are shared process-wide
 * and any code can reassign them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DradeTia.Management.Libraries
{
    /// <summary>
    /// Class of DB Settings and values never changed or changed programmatically
    /// </summary>
    public static class DBSettingsValues
    {
        #region DB Creation/Upgrade Step values
        /// <summary>
        /// List steps of DB Creation
        /// </summary>
        public enum DBCreationProcess
        {
            /// <summary>
            /// Members get implicit values from 0 in declared order, so InitialConnection is 0 and
            /// FinalSuccess is 52. Adding a member anywhere but the end changes the number of every
            /// member after it.
            /// </summary>
            InitialConnection,
            /// <summary>
            /// DBCheck is 1 here but 4 in DBUpgradeProcess. Same-named members of the two enums do
            /// not share numbers, so converting a step from one enum to the other through an int
            /// selects a different step.
            /// </summary>
            DBCheck,
            DBAppTableCheck,
            DBCreation,
            DBLoginsCreation,
            DBRightsAssignment,
            /// <summary>
            /// AgentSyncAttributesCreation is 6, ahead of every table-creation step (7 to 46).
            /// </summary>
            AgentSyncAttributesCreation,
            SitesTableCreation,
            ParametersTableCreation,
            ItemsTableCreation,
            EnvironmentalSettingsTableCreation,
            /// <summary>
            /// KioskSettingsTableCreation (11) has no case in getstrDBCreaStep, so its status text
            /// is String.Empty.
            /// </summary>
            KioskSettingsTableCreation,
            ChangesLoggingTableCreation,
            AgentSettingsTableCreation,
            UPMSettingsTableCreation,
            USVSettingsTableCreation,
            SystemUtilitiesTableCreation,
            AdministratorsTableCreation,
            UsersInformationsTableCreation,
            FiltersRulesTableCreation,
            FiltersConditionsTableCreation,
            /// <summary>
            /// From here to 46 each base table step takes an odd value and its Assigned table the
            /// next even one: Apps 21 and AssignedApps 22, up to ActionsGroups 45 and
            /// AssignedActionsGroups 46.
            /// </summary>
            AppsTableCreation,
            AssignedAppsTableCreation,
            PrintersTableCreation,
            AssignedPrintersTableCreation,
            NetDrivesTableCreation,
            AssignedNetDrivesTableCreation,
            VirtualDrivesTableCreation,
            AssignedVirtualDrivesTableCreation,
            EnvVariablesTableCreation,
            AssignedEnvVariablesTableCreation,
            PortsTableCreation,
            AssignedPortsTableCreation,
            IniFilesOpsTableCreation,
            AssignedIniFilesOpsTableCreation,
            FileSystemOpsTableCreation,
            AssignedFileSystemOpsTableCreation,
            DSNsTableCreation,
            AssignedDSNsTableCreation,
            FileAssocsTableCreation,
            AssignedFileAssocsTableCreation,
            RegValuesTableCreation,
            AssignedRegValuesTableCreation,
            ExtTasksTableCreation,
            AssignedExtTasksTableCreation,
            ActionsGroupsTableCreation,
            AssignedActionsGroupsTableCreation,
            /// <summary>
            /// AgentStoredProceduresCreation is 47 and follows every table step.
            /// AdminsGroupConfiguration then takes 48.
            /// </summary>
            AgentStoredProceduresCreation,
            AdminsGroupConfiguration,
            /// <summary>
            /// The three Andromeda steps are 49, 50 and 51 and have no case in getstrDBCreaStep, so
            /// they report empty text. Here the sync attributes come before the tables, while
            /// DBUpgradeProcess puts the tables first.
            /// </summary>
            AndromedaSyncAttributesCreation,
            AndromedaTablesCreation,
            AndromedaStoredProceduresAndInitialValuesCreation,
            /// <summary>
            /// FinalSuccess is 52, the highest value in this enum.
            /// </summary>
            FinalSuccess
        };


        /// <summary>
        /// List steps of DB Upgrade
        /// </summary>
        public enum DBUpgradeProcess
        {
            /// <summary>
            /// Values run from 0 here to FinalSuccess at 37, again assigned implicitly in declared
            /// order.
            /// </summary>
            InitialConnection,
            /// <summary>
            /// InitialBrokerConnection (1) exists only in the upgrade list. It shifts every later
            /// member one place compared with the creation list.
            /// </summary>
            InitialBrokerConnection,
            SecurityCheck,
            VersionCheck,
            DBCheck,
            DBAppTableCheck,
            SitesLoad,
            ConfigurationSettingsLoad,
            EnvironmentalSettingsLoad,
            /// <summary>
            /// DatabaseUpgrade is 9. It comes after the site, configuration and environmental loads
            /// (6 to 8) and before AgentSyncAttributesCreation (10) and the loads from 11 to 33.
            /// </summary>
            DatabaseUpgrade,
            AgentSyncAttributesCreation,
            SystemUtilitiesSettingsLoad,
            UPMSettingsLoad,
            USVSettingsLoad,
            AdministratorsLoad,
            UsersInformationsLoad,
            AgentSettingsLoad,
            AppsListLoad,
            /// <summary>
            /// AppsStartMenuLoad (18) directly follows AppsListLoad (17).
            /// </summary>
            AppsStartMenuLoad,
            PrintersListLoad,
            NetDrivesListLoad,
            VirtualDrivesListLoad,
            RegValuesListLoad,
            EnvVariablesListLoad,
            PortsListLoad,
            IniFilesOpsListLoad,
            ExtTasksListLoad,
            FileSystemOpsListLoad,
            UserDSNsListLoad,
            FileAssocsListLoad,
            ActionsGroupsListLoad,
            ItemsListLoad,
            FiltersConditionsListLoad,
            FiltersRulesListLoad,
            /// <summary>
            /// The Andromeda steps are 34, 35 and 36 and have no case in getstrDBUpgradeStep, so
            /// they report String.Empty.
            /// </summary>
            AndromedaTablesCreation,
            AndromedaSyncAttributesCreation,
            AndromedaStoredProceduresAndInitialValuesCreation,
            /// <summary>
            /// FinalSuccess is 37, the last value in this enum.
            /// </summary>
            FinalSuccess
        };

        /// <summary>
        /// Get Status String for the current connection step
        /// </summary>
        /// <param name="connStep">current DB Upgrade step</param>
        public static string getstrDBUpgradeStep(DBUpgradeProcess connStep)
        {
            // Starting empty gives the result for any value that matches no case. These are the
            // three Andromeda steps and any integer cast outside 0 to 37, for example
            // (DBUpgradeProcess)99.
            var strConnStepStatus = String.Empty;

            // There is no default branch and no exception, so an unknown step never fails here.
            // Matching is by value, so case order does not need to follow enum order, and here it
            // often does not.
            switch (connStep)
            {
                case DBUpgradeProcess.InitialConnection:
                    // InitialConnection (0) reports a server connection, while the same-named
                    // creation step reports a generic initializing text.
                    strConnStepStatus = @"Connecting to Database Server...";
                    break;
                case DBUpgradeProcess.InitialBrokerConnection:
                    strConnStepStatus = @"Connecting to Broker Server...";
                    break;
                case DBUpgradeProcess.SecurityCheck:
                    strConnStepStatus = @"Checking Administrator Authorization...";
                    break;
                case DBUpgradeProcess.VersionCheck:
                    strConnStepStatus = @"Checking Version Compliance...";
                    break;
                case DBUpgradeProcess.DBCheck:
                    strConnStepStatus = @"Checking Database existence...";
                    break;
                case DBUpgradeProcess.DBAppTableCheck:
                    strConnStepStatus = @"Checking Database tables existence...";
                    break;
                // AgentSyncAttributesCreation (10) is listed beside the checks even though the
                // enum places it after DatabaseUpgrade. Moving cases around has no effect on the
                // result.
                case DBUpgradeProcess.AgentSyncAttributesCreation:
                    strConnStepStatus = @"Creating Agent Sync Attributes...";
                    break;
                case DBUpgradeProcess.SitesLoad:
                    strConnStepStatus = @"Loading VUEM Sites...";
                    break;
                case DBUpgradeProcess.ConfigurationSettingsLoad:
                    strConnStepStatus = @"Loading VUEM Configuration...";
                    break;
                case DBUpgradeProcess.EnvironmentalSettingsLoad:
                    strConnStepStatus = @"Loading VUEM Environmental Settings...";
                    break;
                case DBUpgradeProcess.AgentSettingsLoad:
                    strConnStepStatus = @"Loading VUEM Agent Settings...";
                    break;
                case DBUpgradeProcess.UPMSettingsLoad:
                    strConnStepStatus = @"Loading VUEM UPM Settings...";
                    break;
                case DBUpgradeProcess.USVSettingsLoad:
                    strConnStepStatus = @"Loading VUEM USV Settings...";
                    break;
                // DatabaseUpgrade (9) appears after the settings-load cases. Since only the value
                // decides the match, this placement does not change which text is returned.
                case DBUpgradeProcess.DatabaseUpgrade:
                    strConnStepStatus = @"Upgrading VUEM Database...";
                    break;
                case DBUpgradeProcess.SystemUtilitiesSettingsLoad:
                    strConnStepStatus = @"Loading VUEM System Utilities Settings...";
                    break;
                case DBUpgradeProcess.AdministratorsLoad:
                    strConnStepStatus = @"Loading VUEM Administrators...";
                    break;
                case DBUpgradeProcess.UsersInformationsLoad:
                    strConnStepStatus = @"Loading VUEM Users Informations...";
                    break;
                // The plain literals used here and in a few other cases contain no backslashes or
                // quotes, so they produce exactly what the @ verbatim forms would.
                case DBUpgradeProcess.AppsListLoad:
                    strConnStepStatus = "Loading VUEM Applications List...";
                    break;
                case DBUpgradeProcess.AppsStartMenuLoad:
                    strConnStepStatus = "Loading VUEM Start Menu Tree...";
                    break;
                case DBUpgradeProcess.PrintersListLoad:
                    strConnStepStatus = "Loading VUEM Printers List...";
                    break;
                case DBUpgradeProcess.NetDrivesListLoad:
                    strConnStepStatus = @"Loading VUEM Network Drives List...";
                    break;
                case DBUpgradeProcess.VirtualDrivesListLoad:
                    strConnStepStatus = @"Loading VUEM Virtual Drives List...";
                    break;
                case DBUpgradeProcess.RegValuesListLoad:
                    strConnStepStatus = @"Loading VUEM Registry Values List...";
                    break;
                case DBUpgradeProcess.EnvVariablesListLoad:
                    strConnStepStatus = @"Loading VUEM Environment Variables List...";
                    break;
                case DBUpgradeProcess.PortsListLoad:
                    strConnStepStatus = @"Loading VUEM Ports List...";
                    break;
                case DBUpgradeProcess.IniFilesOpsListLoad:
                    strConnStepStatus = @"Loading VUEM Ini Files Operations List...";
                    break;
                case DBUpgradeProcess.ExtTasksListLoad:
                    strConnStepStatus = @"Loading VUEM External Tasks List...";
                    break;
                case DBUpgradeProcess.FileSystemOpsListLoad:
                    strConnStepStatus = @"Loading VUEM FileSystem Operations List...";
                    break;
                case DBUpgradeProcess.UserDSNsListLoad:
                    strConnStepStatus = @"Loading VUEM User DSNs List...";
                    break;
                case DBUpgradeProcess.FileAssocsListLoad:
                    strConnStepStatus = @"Loading VUEM File Associations List...";
                    break;
                // ItemsListLoad is 31 in the enum, after ActionsGroupsListLoad (30), but its case
                // is written before it. The results are the same either way.
                case DBUpgradeProcess.ItemsListLoad:
                    strConnStepStatus = "Loading VUEM Items List...";
                    break;
                case DBUpgradeProcess.FiltersConditionsListLoad:
                    strConnStepStatus = @"Loading VUEM Filters Conditions List...";
                    break;
                case DBUpgradeProcess.FiltersRulesListLoad:
                    strConnStepStatus = @"Loading VUEM Filters Rules List...";
                    break;
                case DBUpgradeProcess.ActionsGroupsListLoad:
                    strConnStepStatus = "Loading VUEM Actions Groups List...";
                    break;
                // FinalSuccess (37) reports a broker connection message. The creation function's
                // FinalSuccess reports that creation succeeded instead.
                case DBUpgradeProcess.FinalSuccess:
                    strConnStepStatus = @"Broker Connection Successful!";
                    break;

            }

            // Every path assigns either a literal or String.Empty, so the result is never null.
            // Callers that show it get a blank status for steps without a case.
            return strConnStepStatus;
        }

        /// <summary>
        /// Get Status String for the current connection step
        /// </summary>
        /// <param name="DBCreaProcStep">current DB Creation step</param>
        public static string getstrDBCreaStep(DBCreationProcess DBCreaProcStep)
        {
            // Stays empty for KioskSettingsTableCreation (11), the three Andromeda steps (49 to
            // 51) and any integer cast outside 0 to 52, for example (DBCreationProcess)53.
            var strDBCreaProcStepStatus = String.Empty;

            // As in the upgrade function, there is no default and no throw. Adding a new enum
            // member without adding a case makes it return String.Empty silently.
            switch (DBCreaProcStep)
            {
                // Step 0 shows a generic text because creation begins before any database-specific
                // work.
                case DBCreationProcess.InitialConnection:
                    strDBCreaProcStepStatus = @"Initializing...";
                    break;
                case DBCreationProcess.DBCheck:
                    strDBCreaProcStepStatus = @"Checking Database existence...";
                    break;
                case DBCreationProcess.DBAppTableCheck:
                    strDBCreaProcStepStatus = @"Checking Database tables existence...";
                    break;
                case DBCreationProcess.DBCreation:
                    strDBCreaProcStepStatus = @"Creating Main Database...";
                    break;
                case DBCreationProcess.DBLoginsCreation:
                    strDBCreaProcStepStatus = @"Creating Database Logins...";
                    break;
                case DBCreationProcess.DBRightsAssignment:
                    strDBCreaProcStepStatus = @"Assigning Main Database rights...";
                    break;
                case DBCreationProcess.SitesTableCreation:
                    strDBCreaProcStepStatus = @"Creating Sites Table...";
                    break;
                case DBCreationProcess.ParametersTableCreation:
                    strDBCreaProcStepStatus = @"Creating Parameters Table...";
                    break;
                // EnvironmentalSettingsTableCreation is 10, yet its case sits among later steps.
                // ItemsTableCreation (9) is written further down. Case order is irrelevant to
                // matching.
                case DBCreationProcess.EnvironmentalSettingsTableCreation:
                    strDBCreaProcStepStatus = @"Creating Environmental Settings Table...";
                    break;
                case DBCreationProcess.UPMSettingsTableCreation:
                    strDBCreaProcStepStatus = @"Creating UPM Settings Table...";
                    break;
                case DBCreationProcess.USVSettingsTableCreation:
                    strDBCreaProcStepStatus = @"Creating USV Settings Table...";
                    break;
                case DBCreationProcess.ItemsTableCreation:
                    strDBCreaProcStepStatus = "Creating Items Table...";
                    break;
                case DBCreationProcess.AgentSettingsTableCreation:
                    strDBCreaProcStepStatus = @"Creating Agent Settings Table...";
                    break;
                case DBCreationProcess.ChangesLoggingTableCreation:
                    strDBCreaProcStepStatus = @"Creating Changes Logging Table...";
                    break;
                case DBCreationProcess.SystemUtilitiesTableCreation:
                    strDBCreaProcStepStatus = @"Creating System Utilities Table...";
                    break;
                case DBCreationProcess.AdministratorsTableCreation:
                    strDBCreaProcStepStatus = @"Creating Administrators Table...";
                    break;
                case DBCreationProcess.UsersInformationsTableCreation:
                    strDBCreaProcStepStatus = @"Creating Users Information Table...";
                    break;
                case DBCreationProcess.FiltersRulesTableCreation:
                    strDBCreaProcStepStatus = @"Creating Filters Rules Table...";
                    break;
                case DBCreationProcess.FiltersConditionsTableCreation:
                    strDBCreaProcStepStatus = @"Creating Filters Conditions Table...";
                    break;
                case DBCreationProcess.AppsTableCreation:
                    strDBCreaProcStepStatus = "Creating Applications Table...";
                    break;
                case DBCreationProcess.AssignedAppsTableCreation:
                    strDBCreaProcStepStatus = "Creating Assigned Applications Table...";
                    break;
                case DBCreationProcess.PrintersTableCreation:
                    strDBCreaProcStepStatus = @"Creating Printers Table...";
                    break;
                case DBCreationProcess.AssignedPrintersTableCreation:
                    strDBCreaProcStepStatus = @"Creating Assigned Printers Table...";
                    break;
                case DBCreationProcess.NetDrivesTableCreation:
                    strDBCreaProcStepStatus = @"Creating Network Drives Table...";
                    break;
                case DBCreationProcess.AssignedNetDrivesTableCreation:
                    strDBCreaProcStepStatus = @"Creating Assigned Network Drives Table...";
                    break;
                case DBCreationProcess.VirtualDrivesTableCreation:
                    strDBCreaProcStepStatus = @"Creating Virtual Drives Table...";
                    break;
                case DBCreationProcess.AssignedVirtualDrivesTableCreation:
                    strDBCreaProcStepStatus = @"Creating Assigned Virtual Drives Table...";
                    break;
                case DBCreationProcess.EnvVariablesTableCreation:
                    strDBCreaProcStepStatus = @"Creating Environment Variables Table...";
                    break;
                case DBCreationProcess.AssignedEnvVariablesTableCreation:
                    strDBCreaProcStepStatus = @"Creating Assigned Environment Variables Table...";
                    break;
                case DBCreationProcess.PortsTableCreation:
                    strDBCreaProcStepStatus = @"Creating Ports Table...";
                    break;
                case DBCreationProcess.AssignedPortsTableCreation:
                    strDBCreaProcStepStatus = @"Creating Assigned Ports Table...";
                    break;
                case DBCreationProcess.FileSystemOpsTableCreation:
                    strDBCreaProcStepStatus = @"Creating FileSystem Ops Table...";
                    break;
                case DBCreationProcess.AssignedFileSystemOpsTableCreation:
                    strDBCreaProcStepStatus = @"Creating Assigned FileSystem Ops Table...";
                    break;
                case DBCreationProcess.IniFilesOpsTableCreation:
                    strDBCreaProcStepStatus = @"Creating Ini Files Ops Table...";
                    break;
                case DBCreationProcess.AssignedIniFilesOpsTableCreation:
                    strDBCreaProcStepStatus = @"Creating Assigned Ini Files Ops Table...";
                    break;
                case DBCreationProcess.DSNsTableCreation:
                    strDBCreaProcStepStatus = @"Creating DSNs Table...";
                    break;
                case DBCreationProcess.AssignedDSNsTableCreation:
                    strDBCreaProcStepStatus = @"Creating Assigned DSNs Table...";
                    break;
                case DBCreationProcess.FileAssocsTableCreation:
                    strDBCreaProcStepStatus = @"Creating File Associations Table...";
                    break;
                case DBCreationProcess.AssignedFileAssocsTableCreation:
                    strDBCreaProcStepStatus = @"Creating Assigned File Associations Table...";
                    break;
                case DBCreationProcess.RegValuesTableCreation:
                    strDBCreaProcStepStatus = @"Creating Registry Values Table...";
                    break;
                case DBCreationProcess.AssignedRegValuesTableCreation:
                    strDBCreaProcStepStatus = @"Creating Assigned Registry Values Table...";
                    break;
                case DBCreationProcess.ExtTasksTableCreation:
                    strDBCreaProcStepStatus = @"Creating External Tasks Variables Table...";
                    break;
                case DBCreationProcess.AssignedExtTasksTableCreation:
                    strDBCreaProcStepStatus = @"Creating Assigned External Tasks Table...";
                    break;
                case DBCreationProcess.ActionsGroupsTableCreation:
                    strDBCreaProcStepStatus = "Creating Actions Groups Table...";
                    break;
                case DBCreationProcess.AssignedActionsGroupsTableCreation:
                    strDBCreaProcStepStatus = "Creating Assigned Actions Groups Table...";
                    break;
                // AgentStoredProceduresCreation (47) is written before AgentSyncAttributesCreation
                // (6). Each case is selected only by its own value.
                case DBCreationProcess.AgentStoredProceduresCreation:
                    strDBCreaProcStepStatus = @"Creating Agent Stored Procedures...";
                    break;
                case DBCreationProcess.AgentSyncAttributesCreation:
                    strDBCreaProcStepStatus = @"Creating Agent Sync Attributes...";
                    break;
                // AdminsGroupConfiguration (48) reports creating a record rather than a table.
                case DBCreationProcess.AdminsGroupConfiguration:
                    strDBCreaProcStepStatus = "Creating Admins Group Record...";
                    break;
                // FinalSuccess (52) is the only creation step whose text does not end in an
                // ellipsis.
                case DBCreationProcess.FinalSuccess:
                    strDBCreaProcStepStatus = @"Database Creation Successful!";
                    break;
            }

            // The result is never null, because every branch assigns a literal and unmatched steps
            // keep the initial String.Empty.
            return strDBCreaProcStepStatus;
        }
        #endregion

        #region Administration Console settings

        /// <summary>
        /// Specifies Whether or not to show the console trace console
        /// </summary>
        public static bool ConsoleDebugMode = false;
        /// <summary>
        /// Specifies the location of the console trace log file
        /// </summary>
        public static string AdministrationConsoleTraceFile = @"%USERPROFILE%\Norskale Administration Console Trace.Log";
        /// <summary>
        /// Specifies the hive of the Agent's configuration keys
        /// </summary>
        public static string AgentConfigHive = "HKEY_LOCAL_MACHINE";
        /// <summary>
        /// Specifies the key of the Agent's configuration
        /// </summary>
        public static string AgentConfigKey = @"SOFTWARE\Policies\Dravenor\Agent Host";
        /// <summary>
        /// Specifies the key of the Agent's configuration
        /// </summary>
        public static string AgentControlKey = @"SYSTEM\CurrentControlSet\Control\Dravenor\Agent Host";
        /// <summary>
        /// Specifies the key of the Policies root node
        /// </summary>
        public static string PoliciesRootKey = @"SOFTWARE\Policies";

        /// <summary>
        /// Service Task Executions Cache's location
        /// </summary>
        public static string ServiceTasksExecCacheLocation = @"SYSTEM\CurrentControlSet\Control\Dravenor\Agent Host";
        #endregion

        #region VUEM DB access

        /// <summary>
        /// VUEM conditions name to id Dictionary
        /// </summary>
        private static readonly Dictionary<int, string> VuemConditionsDictionary = new Dictionary<int, string>
                {
                    {1, "Always True"},
                    {2, "ComputerName Match"},
                    {3, "ClientName Match"},
                    {4, "IP Address Match"},
                    {5, "Client IP Address Match"},
                    {6, "Active Directory Site Match"},
                    {7, "Scheduling"},
                    {8, "Environment Variable Match"},
                    {9, "Registry Value Match"},
                    {10, "WMI Query result Match"},
                    {11, "User Country Match"},
                    {12, "User UI Language Match"},
                    {13, "User SBC Resource Type"},
                    {14, "OS Platform Type"},
                    {15, "Connection State"},
                    {16, "XenApp Version Match"},
                    {17, "XenApp Farm Name Match"},
                    {18, "XenApp Zone Name Match"},
                    {19, "XenDesktop Farm Name Match"},
                    {20, "XenDesktop Desktop Group Name Match"},
                    {21, "Provisioning Services Image Mode"},
                    {22, "Client OS"},
                    {23, "Active Directory Path Match"},
                    {24, "Active Directory Attribute Match"},
                    {25, "Value is in List"},

                    { 26, "No ComputerName Match" },
                    { 27, "No ClientName Match" },
                    { 28, "No IP Address Match" },
                    { 29, "No Client IP Address Match" },
                    { 30, "No Active Directory Site Match" },
                    { 31, "No Environment Variable Match" },
                    { 32, "No Registry Value Match" },
                    { 33, "No WMI Query result Match" },
                    { 34, "No User Country Match" },
                    { 35, "No User UI Language Match" },
                    { 36, "No XenApp Version Match" },
                    { 37, "No XenApp Farm Name Match" },
                    { 38, "No XenApp Zone Name Match" },
                    { 39, "No XenDesktop Farm Name Match" },
                    { 40, "No XenDesktop Desktop Group Name Match" },
                    { 41, "No Active Directory Path Match" },
                    { 42, "No Active Directory Attribute Match" },
                    { 43, "Value is not in List" },

                    {44, "Client Remote OS Match" },
                    {45, "No Client Remote OS Match" },
                    {46, "Dynamic Value Match" },
                    {47, "No Dynamic Value Match" },
                    {48, "Transformer Mode State"},
                    {49, "No Client OS Match"},
                    {50, "Active Directory Group Match"},
                    {51, "No Active Directory Group Match"},
                    {52, "File Version Match"},
                    {53, "No File Version Match"}


                }
                /// <summary>
                /// Keys run from 1 to 53 with no gaps. Ids 26 to 43 and the odd ids 45 to 53 are
                /// the "No" or "not" forms of other conditions. Each of the 53 names appears once,
                /// so a name search finds at most one id. Only this class can reach the dictionary,
                /// and nothing here adds or removes entries.
                /// </summary>
                ;

        /// <summary>
        /// VUEM type name to id Dictionary
        /// </summary>
        public static readonly Dictionary<string, int> VuemActionTypes = new Dictionary<string, int>
        {
            {"Applications", 1},
            {"Printers", 2},
            {"Network Drives", 3},
            {"Virtual Drives", 4},
            {"Registry Entries", 5},
            {"Environment Variables", 6},
            {"Ports", 7},
            {"Ini Files", 8}, 
            {"External Tasks", 9},
            {"Folders And Files", 10},
            {"User DSN", 11},
            {"File Associations", 12}
        };

        /// <summary>
        /// retrieves a string identifying the VUEM system agent type by its id
        /// </summary>
        /// <param name="filterConditionid">VUEM conditions id</param>
        /// <returns>VUEM condition type as string</returns>
        public static string GetFilterConditionName(int filterConditionid)
        {
            // Scans entries in order instead of indexing by key. When no key matches,
            // FirstOrDefault returns the default pair, whose Value is null. So 26 gives "No
            // ComputerName Match", while 0 or 54 gives null.
            return VuemConditionsDictionary.FirstOrDefault(item => item.Key == filterConditionid).Value;
        }

        /// <summary>
        /// retrieves a VUEM conditions list
        /// </summary>
        /// <returns>List of VUEM condition types</returns>
        public static List<string> VUEMConditionsTypes()
        {
            // ToList builds a new list, so changing it does not touch the table. Its order is the
            // dictionary's enumeration order, which Dictionary does not document as insertion
            // order.
            return VuemConditionsDictionary.Values.ToList();
        }

        /// <summary>
        /// retrieves a condition id by its name
        /// </summary>
        /// <param name="filterConditionName">VUEM condition name</param>
        /// <returns>VUEM condition Id as string</returns>
        public static int GetFilterConditionid(string filterConditionName)
        {
            // Uses an exact, case-sensitive string comparison. With no match, the default pair's
            // Key is 0, which is not a valid id because ids start at 1. So "Scheduling" gives 7,
            // while "scheduling" or null gives 0.
            return VuemConditionsDictionary.FirstOrDefault(item => item.Value == filterConditionName).Key;
        }

        /// <summary>
        /// VUEM SQL User Name
        /// </summary>
        public static readonly string VUEMSQLUser = "TTUser";
        /// <summary>
        /// VUEM SQL User Password
        /// </summary>
        public static readonly string VUEMSQLUserPwd = "<VUEM_SQL_USER_PASSWORD>";

        #endregion
    }
}
