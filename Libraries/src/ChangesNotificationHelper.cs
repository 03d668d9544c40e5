using System;
using DradeTia.Management.Libraries;
using DradeTia.Management.Libraries.Common;

/// <summary>
/// Class of methods for DB Notifications initial configurations
/// </summary>
public static class ChangesNotificationHelper
{
    /// <summary>
    /// One shared, stateless executor serves every call. Each call passes in its own connection,
    /// which must already be open.
    /// </summary>
    private static readonly IQueryExecutor _queryExecutor = new QueryExecutor();

    /// <summary>
    /// Setting the Database to Enable Broker for Notifications Delivery
    /// </summary>
    /// <param name="dbConn">Query's SqlConnection</param>
    /// <returns>Result of the Operation</returns>
    public static bool SetEnablebroker(System.Data.SqlClient.SqlConnection dbConn)
    {
        // ROLLBACK IMMEDIATE rolls back other sessions' open transactions so the ALTER can take
        // the exclusive database lock it needs instead of waiting. The name is wrapped in [ ] and
        // its ']' characters are doubled by QuoteIdentifier so it stays one identifier.
        var cmdText = String.Format("ALTER DATABASE [{0}] SET ENABLE_BROKER WITH ROLLBACK IMMEDIATE", QuoteIdentifier(dbConn.Database));
        return _queryExecutor.ExecuteDbNonQuery(cmdText, dbConn);
    }

    /// <summary>
    /// Setting the Database to Enable New Broker for Notifications Delivery
    /// </summary>
    /// <param name="dbConn">Query's SqlConnection</param>
    /// <returns>Result of the Operation</returns>
    public static bool SetEnableNewbroker(System.Data.SqlClient.SqlConnection dbConn)
    {
        // NEW_BROKER gives the database a new broker identifier and ends its existing
        // conversations. ROLLBACK IMMEDIATE is needed for the same exclusive access as in
        // SetEnablebroker.
        var cmdText = String.Format("ALTER DATABASE [{0}] SET NEW_BROKER WITH ROLLBACK IMMEDIATE", QuoteIdentifier(dbConn.Database));
        return _queryExecutor.ExecuteDbNonQuery(cmdText, dbConn);
    }

    /// <summary>
    /// Set DB User account Create Procedure Priviledges
    /// </summary>
    /// <param name="dbConn">Database connection</param>
    /// <param name="userName">Database account username</param>
    /// <returns>Result of the Operation</returns>
    public static bool SetAccountChangesNotificationPriviledges(System.Data.SqlClient.SqlConnection dbConn, string userName)
    {
        // && short-circuits, so the grants run in this order and stop at the first false. Grants
        // that already ran are not revoked. Any exception from the executor propagates instead of
        // producing false.
        // True only when all six grants reported success.
        return GrantCreateProcedure(dbConn, userName) &&
               GrantCreateQueue(dbConn, userName) &&
               GrantCreateService(dbConn, userName) &&
               GrantSubscribeQueryNotifications(dbConn, userName) &&
               GrantReceiveQueryNotificationsErrorsQueue(dbConn, userName) &&
               GrantReferencesOnPostQueryNotificationContract(dbConn, userName);
    }

    private static bool GrantCreateProcedure(System.Data.SqlClient.SqlConnection dbConn, string userName)
    {
        var cmdText = String.Format("GRANT CREATE PROCEDURE TO [{0}]", QuoteIdentifier(userName));
        return _queryExecutor.ExecuteDbNonQuery(cmdText, dbConn);
    }

    private static bool GrantCreateQueue(System.Data.SqlClient.SqlConnection dbConn, string userName)
    {
        var cmdText = String.Format("GRANT CREATE QUEUE TO [{0}]", QuoteIdentifier(userName));
        return _queryExecutor.ExecuteDbNonQuery(cmdText, dbConn);
    }

    private static bool GrantCreateService(System.Data.SqlClient.SqlConnection dbConn, string userName)
    {
        var cmdText = String.Format("GRANT CREATE SERVICE TO [{0}]", QuoteIdentifier(userName));
        return _queryExecutor.ExecuteDbNonQuery(cmdText, dbConn);
    }

    private static bool GrantSubscribeQueryNotifications(System.Data.SqlClient.SqlConnection dbConn, string userName)
    {
        var cmdText = String.Format("GRANT SUBSCRIBE QUERY NOTIFICATIONS TO [{0}]", QuoteIdentifier(userName));
        return _queryExecutor.ExecuteDbNonQuery(cmdText, dbConn);
    }

    private static bool GrantReceiveQueryNotificationsErrorsQueue(System.Data.SqlClient.SqlConnection dbConn, string userName)
    {
        // QueryNotificationErrorsQueue is the queue SQL Server creates in each database for
        // query-notification errors, so it is referred to by its fixed name.
        var cmdText = String.Format("GRANT RECEIVE ON QueryNotificationErrorsQueue TO [{0}]", QuoteIdentifier(userName));
        return _queryExecutor.ExecuteDbNonQuery(cmdText, dbConn);
    }

    private static bool GrantReferencesOnPostQueryNotificationContract(System.Data.SqlClient.SqlConnection dbConn, string userName)
    {
        // The contract name is the fixed SQL Server query-notification contract and must be
        // matched exactly, so it is kept in brackets as a literal rather than built from input.
        var cmdText = String.Format("GRANT REFERENCES on CONTRACT::[http://schemas.microsoft.com/SQL/Notifications/PostQueryNotification] TO [{0}]", QuoteIdentifier(userName));
        return _queryExecutor.ExecuteDbNonQuery(cmdText, dbConn);
    }

    /// <summary>
    /// Create DB Master Key with password
    /// </summary>
    /// <param name="dbConn">Database connection</param>
    /// <param name="pwd">Database Master Key password</param>
    /// <returns>Result of the Operation</returns>
    public static bool CreateMasterKeyWithPassword(System.Data.SqlClient.SqlConnection dbConn, string pwd)
    {
        // Single quotes are doubled so the password stays inside the T-SQL string literal. A null
        // password becomes an empty literal.
        var cmdText = String.Format("CREATE MASTER KEY ENCRYPTION BY PASSWORD = '{0}'", (pwd ?? String.Empty).Replace("'", "''"));
        return _queryExecutor.ExecuteDbNonQuery(cmdText, dbConn);
    }

    private static string QuoteIdentifier(string value)
    {
        // Doubling ']' keeps the value inside the surrounding [ ], for example "a]b" becomes
        // "a]]b". Null is treated as an empty name.
        return (value ?? String.Empty).Replace("]", "]]");
    }
}
