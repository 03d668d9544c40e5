/*
 * Runs one SQL statement on an already open, caller-owned connection with a 300-second timeout;
 * ExecuteNonQuery yields -1 or a row count, so completion returns true and errors throw.
 */
using System.Data.SqlClient;

namespace DradeTia.Management.Libraries.Common
{
    public interface IQueryExecutor
    {
        bool ExecuteDbNonQuery(string sqlQuery, System.Data.SqlClient.SqlConnection dbConn);
    }

    public class QueryExecutor : IQueryExecutor
    {
        public bool ExecuteDbNonQuery(string sqlQuery, System.Data.SqlClient.SqlConnection dbConn)
        {
            using (var query = new SqlCommand(sqlQuery, dbConn) { CommandTimeout = 300 })
                return query.ExecuteNonQuery() >= -1;
        }
    }
}
