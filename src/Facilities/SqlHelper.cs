/*
 * Each call opens a SqlConnection from the string it is given and hands the command to DbCalls.
 * Unlike OleDbHelper, there are no overloads that take a caller's connection and no helper that
 * returns an inserted ID.
 */
using System.Data;
using System.Data.SqlClient;

namespace IxsaZo.Portal.Facilities
{
    /// <summary>
    /// Runs statements on the SQL Server databases named by the three connection strings; the
    /// rules of each call are DbCalls'.
    /// </summary>
    public static class SqlHelper
    {
        /// <summary>
        /// All three hold the same text, and callers choose one by passing it to a method.
        /// </summary>
        public static string CONN_STRING_FHD = @"Data Source=ScSale.mdb";
        public static string CONN_STRING_TBEATERP = @"Data Source=ScSale.mdb";
        public static string CONN_STRING_MIDAVEL = @"Data Source=ScSale.mdb";

        public static SqlDataReader ExecuteReader(string connString, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            // The reader owns the new connection, so disposing the reader closes it. If the call
            // fails, DbCalls closes the connection itself.
            return (SqlDataReader)DbCalls.ExecuteReader(new SqlConnection(connString), true, cmdType, cmdText, cmdParms);
        }

        public static int ExecuteNonQuery(string connString, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            // Disposing the connection after the statement means output parameters are read from
            // the array the caller passed in.
            using (SqlConnection conn = new SqlConnection(connString))
            {
                return DbCalls.ExecuteNonQuery(conn, cmdType, cmdText, cmdParms);
            }
        }

        public static DataSet ExecuteDataset(string connString, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            using (SqlConnection conn = new SqlConnection(connString))
            {
                return DbCalls.ExecuteDataset(conn, new SqlDataAdapter(), cmdType, cmdText, cmdParms);
            }
        }
    }
}
