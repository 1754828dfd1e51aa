using System.Data;
using System.Data.SqlClient;

namespace IxsaZo.Portal.Facilities
{
    /// <summary>
    /// Runs statements on a SQL Server database. A reader on a connection the helper opened
    /// closes it with the reader; a caller's connection is opened if closed and left to the caller.
    /// Parameters are detached after each call, so the same array can be passed again, and output
    /// values stay readable.
    /// </summary>
    public static class SqlHelper
    {
        public static string CONN_STRING_FHD = @"Data Source=ScSale.mdb";
        public static string CONN_STRING_TBEATERP = @"Data Source=ScSale.mdb";
        public static string CONN_STRING_MIDAVEL = @"Data Source=ScSale.mdb";

        private static SqlCommand PrepareCommand(SqlConnection conn, CommandType cmdType, string cmdText, SqlParameter[] cmdParms)
        {
            if (conn.State != ConnectionState.Open)
                conn.Open();
            SqlCommand cmd = new SqlCommand(cmdText, conn);
            cmd.CommandType = cmdType;
            if (cmdParms != null)
            {
                foreach (SqlParameter parm in cmdParms)
                    cmd.Parameters.Add(parm);
            }
            return cmd;
        }

        public static SqlDataReader ExecuteReader(string connString, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            SqlConnection conn = new SqlConnection(connString);
            try
            {
                SqlCommand cmd = PrepareCommand(conn, cmdType, cmdText, cmdParms);
                SqlDataReader rdr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                cmd.Parameters.Clear();
                return rdr;
            }
            catch
            {
                conn.Close();
                throw;
            }
        }

        public static SqlDataReader ExecuteReader(SqlConnection conn, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            SqlCommand cmd = PrepareCommand(conn, cmdType, cmdText, cmdParms);
            SqlDataReader rdr = cmd.ExecuteReader();
            cmd.Parameters.Clear();
            return rdr;
        }

        public static int ExecuteNonQuery(string connString, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            using (SqlConnection conn = new SqlConnection(connString))
            {
                return ExecuteNonQuery(conn, cmdType, cmdText, cmdParms);
            }
        }

        public static int ExecuteNonQuery(SqlConnection conn, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            SqlCommand cmd = PrepareCommand(conn, cmdType, cmdText, cmdParms);
            int val = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            return val;
        }

        public static DataSet ExecuteDataset(string connString, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            using (SqlConnection conn = new SqlConnection(connString))
            {
                return ExecuteDataset(conn, cmdType, cmdText, cmdParms);
            }
        }

        public static DataSet ExecuteDataset(SqlConnection conn, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            SqlCommand cmd = PrepareCommand(conn, cmdType, cmdText, cmdParms);
            DataSet ds = new DataSet();
            new SqlDataAdapter(cmd).Fill(ds);
            cmd.Parameters.Clear();
            return ds;
        }
    }
}
