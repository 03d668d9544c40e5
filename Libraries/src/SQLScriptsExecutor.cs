using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// Scripts Executor Class
/// </summary>
public static class SQLScriptsExecutor
{
    public static bool ExecuteSQLScriptFromFolder(System.Data.SqlClient.SqlConnection dbConn, string scriptsFolder, bool useIntegratedSecurity, string dbUsrPwd)
    {
        // Following block disables MARS so we make sure all query results are closed before being able to execute non query.
        var tempConnectionString = dbConn.ConnectionString;
        // Case-insensitive literal replacement, so "multipleactiveresultsets=true" is also
        // switched off. A connection string without the key is left unchanged.
        tempConnectionString = Regex.Replace(tempConnectionString, "MultipleActiveResultSets=TRUE", "MultipleActiveResultSets=FALSE", RegexOptions.IgnoreCase);

        if (!useIntegratedSecurity)
        {
            // The ConnectionString read from an opened connection normally no longer contains the
            // password, so it is set again for SQL authentication. With integrated security,
            // nothing is added.
            tempConnectionString = new SqlConnectionStringBuilder(tempConnectionString) { Password = dbUsrPwd }.ConnectionString;
        }

        // Files run in sorted path order, so a name prefix sets the order, for example "01_x.sql"
        // runs before "02_y.sql". Each file gets its own connection in ExecuteScript. An exception
        // stops all later files.
        foreach (var file in Directory.GetFiles(scriptsFolder).OrderBy(c => c))
        {
            var fileInfo = new FileInfo(file);
            var script   = File.ReadAllText(fileInfo.FullName);

            ExecuteScript(tempConnectionString, script, fileInfo.FullName);
        }

        // Always true. A failing script throws instead of returning false.
        return true;
    }

    /// <summary>
    /// Executes an sql script.
    /// The script is seperated by GO.
    /// </summary>
    /// <param name="sqlConnectionString">A valid connection string to the target database.</param>
    private static void ExecuteScript(string sqlConnectionString, string fileScript, String filename)
    {
        var sqlCommands = string.Empty;
        var sOriginal   = fileScript;

        using (var sqlConnection = new SqlConnection(sqlConnectionString))
        {
            sqlConnection.Open();

            using (var sqlCmd = new SqlCommand(string.Empty, sqlConnection) { CommandTimeout = 300 })
            {
                // The appended GO makes the last batch run even when the file does not end with a
                // GO line.
                fileScript += "\nGO";

                // Splitting on both '\n' and '\r' with RemoveEmptyEntries handles CRLF files and
                // drops blank lines, so batches never contain empty lines.
                foreach (var line in fileScript.Split(new[] { "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Only a line that is exactly "GO" after trimming, in any case, ends a batch.
                    // A line such as "GO 5" is sent to the server as text.
                    if (line.ToUpperInvariant().Trim() != "GO")// Do not include the 'GO' statement
                    {
                        sqlCommands += line + "\n";
                    }
                    else
                    {
                        sqlCmd.CommandText = sqlCommands;

                        try
                        {
                            // Consecutive GO lines produce an empty batch, which is skipped.
                            if (sqlCommands != String.Empty)
                                sqlCmd.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            var firstLine = sqlCommands.Split('\n').FirstOrDefault();
                            var lineNo = 0;

                            if(firstLine!=null)
                            lineNo = sOriginal.Take(sOriginal.IndexOf(firstLine, StringComparison.Ordinal)).Count(c=>c=='\n') + 1;

                            // The error names the file and the batch's first line and keeps the
                            // original one inside. Batches already executed stay applied, and the
                            // rest of the file is not run.
                            throw new Exception(String.Format("{0}, line {1}: {2}", filename, lineNo, ex.Message), ex);
                        }

                        // The buffer is reset after each GO so every batch starts empty.
                        sqlCommands = string.Empty;
                    }
                }
            }

            sqlConnection.Close();
        }
    }

}
