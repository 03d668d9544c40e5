namespace DradeTia.Management.Utility.Application_Workers
{
    /// <summary>
    /// Parameters of a database to create: server, names, file paths, sizes and growth.
    /// </summary>
    public class DatabaseParam
    {
        public string ServerName;
        public string DatabaseName;
        public string DataFileFullPath;
        public string DataFileName;
        public string DataPathName;
        public string LogFileFullPath;
        public string LogFileName;
        public string LogPathName;
        public string DataFileSize;
        public string MaxDataFileSize;
        public string LogFileSize;
        public string MaxLogFileSize;
        public string DataFileGrowth;
        public string LogFileGrowth;
    }
}
