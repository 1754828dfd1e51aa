using System.Data;
using System.Data.OleDb;

namespace IxsaZo.Portal.Facilities
{
    /// <summary>
    /// Runs statements on an OleDb (Access) database. A reader on a connection the helper opened
    /// closes it with the reader; a caller's connection is opened if closed and left to the caller.
    /// Parameters are detached after each call, so the same array can be passed again, and output
    /// values stay readable.
    /// </summary>
    public static class OleDbHelper
    {
        public static string CONN_STRING = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=ScSale.mdb";

        private static OleDbCommand PrepareCommand(OleDbConnection conn, CommandType cmdType, string cmdText, OleDbParameter[] cmdParms)
        {
            if (conn.State != ConnectionState.Open)
                conn.Open();
            OleDbCommand cmd = new OleDbCommand(cmdText, conn);
            cmd.CommandType = cmdType;
            if (cmdParms != null)
            {
                foreach (OleDbParameter parm in cmdParms)
                    cmd.Parameters.Add(parm);
            }
            return cmd;
        }

        public static OleDbDataReader ExecuteReader(string connString, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms)
        {
            OleDbConnection conn = new OleDbConnection(connString);
            try
            {
                OleDbCommand cmd = PrepareCommand(conn, cmdType, cmdText, cmdParms);
                OleDbDataReader rdr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                cmd.Parameters.Clear();
                return rdr;
            }
            catch
            {
                conn.Close();
                throw;
            }
        }

        public static OleDbDataReader ExecuteReader(OleDbConnection conn, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms)
        {
            OleDbCommand cmd = PrepareCommand(conn, cmdType, cmdText, cmdParms);
            OleDbDataReader rdr = cmd.ExecuteReader();
            cmd.Parameters.Clear();
            return rdr;
        }

        public static int ExecuteNonQuery(string connString, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms)
        {
            using (OleDbConnection conn = new OleDbConnection(connString))
            {
                return ExecuteNonQuery(conn, cmdType, cmdText, cmdParms);
            }
        }

        public static int ExecuteNonQuery(OleDbConnection conn, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms)
        {
            OleDbCommand cmd = PrepareCommand(conn, cmdType, cmdText, cmdParms);
            int val = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            return val;
        }

        public static int ExecuteNonQueryWithConn(OleDbConnection conn, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms)
        {
            return ExecuteNonQuery(conn, cmdType, cmdText, cmdParms);
        }

        public static DataSet ExecuteDataset(string connString, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms)
        {
            using (OleDbConnection conn = new OleDbConnection(connString))
            {
                return ExecuteDataset(conn, cmdType, cmdText, cmdParms);
            }
        }

        public static DataSet ExecuteDataset(OleDbConnection conn, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms)
        {
            OleDbCommand cmd = PrepareCommand(conn, cmdType, cmdText, cmdParms);
            DataSet ds = new DataSet();
            new OleDbDataAdapter(cmd).Fill(ds);
            cmd.Parameters.Clear();
            return ds;
        }
    }
}
