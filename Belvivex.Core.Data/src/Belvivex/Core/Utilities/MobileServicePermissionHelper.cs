/*
 * Opens an admin connection and runs two SQL commands on it in order: the first is used as ei.B
 * returns it, and the second is built around the given database name. Any failure is rethrown as a
 * plain Exception whose message is ei.c's text followed by the original message, with the original
 * kept as its inner exception.
 */
using Microsoft.Data.SqlClient;
using System;
using ds;

namespace Belvivex.Core.Utilities;

public static class MobileServicePermissionHelper
{
    public static void GrantSystemAccess(string adminConnectionString, string databaseName)
    {
        string createLoginSql = ei.B();

        // Doubling every ] keeps a name containing ] inside a bracketed identifier, e.g. a]b
        // becomes a]]b. A null name adds nothing to the string.
        string grantUserRoleSql = ei.b() + databaseName?.Replace("]", "]]") + ei.C();
        try
        {
            using (SqlConnection connection = new SqlConnection(adminConnectionString))
            {
                connection.Open();
                // If this first command throws, the second one never runs.
                using (SqlCommand cmd = new SqlCommand(createLoginSql, connection))
                {
                    cmd.ExecuteNonQuery();
                }
                using (SqlCommand cmd = new SqlCommand(grantUserRoleSql, connection))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }
        catch (Exception ex)
        {
            throw new Exception(ei.c() + ex.Message, ex);
        }
    }
}
