using System.Data;
using System.Data.Common;

namespace IxsaZo.Portal.Facilities
{
    /// <summary>
    /// The calls behind OleDbHelper and SqlHelper. A reader on a connection the helper opened
    /// closes it with the reader; a caller's connection is opened if closed and left to the
    /// caller. Parameters are detached after each call, so the same array can be passed again,
    /// and output values stay readable.
    /// </summary>
    internal static class DbCalls
    {
        private static DbCommand PrepareCommand(DbConnection conn, CommandType cmdType, string cmdText, DbParameter[] cmdParms)
        {
            if (conn.State != ConnectionState.Open)
                conn.Open();
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandText = cmdText;
            cmd.CommandType = cmdType;
            if (cmdParms != null)
            {
                foreach (DbParameter parm in cmdParms)
                    cmd.Parameters.Add(parm);
            }
            return cmd;
        }

        internal static DbDataReader ExecuteReader(DbConnection conn, bool ownsConnection, CommandType cmdType, string cmdText, DbParameter[] cmdParms)
        {
            try
            {
                DbCommand cmd = PrepareCommand(conn, cmdType, cmdText, cmdParms);
                DbDataReader rdr = cmd.ExecuteReader(ownsConnection ? CommandBehavior.CloseConnection : CommandBehavior.Default);
                cmd.Parameters.Clear();
                return rdr;
            }
            catch
            {
                if (ownsConnection)
                    conn.Close();
                throw;
            }
        }

        internal static int ExecuteNonQuery(DbConnection conn, CommandType cmdType, string cmdText, DbParameter[] cmdParms)
        {
            DbCommand cmd = PrepareCommand(conn, cmdType, cmdText, cmdParms);
            int val = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            return val;
        }

        internal static DataSet ExecuteDataset(DbConnection conn, DbDataAdapter adapter, CommandType cmdType, string cmdText, DbParameter[] cmdParms)
        {
            adapter.SelectCommand = PrepareCommand(conn, cmdType, cmdText, cmdParms);
            DataSet ds = new DataSet();
            adapter.Fill(ds);
            adapter.SelectCommand.Parameters.Clear();
            return ds;
        }
    }
}
