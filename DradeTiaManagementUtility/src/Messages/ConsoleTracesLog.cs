namespace DradeTia.Management.Utility.Messages
{
    /// <summary>
    /// The utility's trace log.
    /// </summary>
    public static class ConsoleTracesLog
    {
        /// <summary>
        /// Name of the trace log file.
        /// </summary>
        public static string LogFile { get { return SharedValues.VUEMConsoleTraceFile; } }
    }
}
