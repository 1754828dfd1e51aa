/*
 * Each call either opens a connection from a string and closes it when done, or runs on a
 * connection the caller passes in, and hands the command to DbCalls. A reader from a connection
 * string owns that connection, so disposing the reader closes it. ExecuteInsert runs the insert
 * and GetIdentity on one connection because @@IDENTITY is read per connection.
 */
using System.Data;
using System.Data.OleDb;

namespace IxsaZo.Portal.Facilities
{
    /// <summary>
    /// Runs statements on the OleDb (Access) database, by connection string or on a caller's
    /// connection; the rules of each call are DbCalls'.
    /// </summary>
    public static class OleDbHelper
    {
        /// <summary>
        /// Public and not readonly, so callers can change it at run time; it is not used by this
        /// class, and callers pass it in themselves.
        /// </summary>
        public static string CONN_STRING = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=ScSale.mdb";

        public static OleDbDataReader ExecuteReader(string connString, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms)
        {
            // The new connection is not disposed here. DbCalls opens the reader with
            // CloseConnection, so the caller must dispose the reader to release the connection. If
            // the call throws, DbCalls closes the connection itself.
            return (OleDbDataReader)DbCalls.ExecuteReader(new OleDbConnection(connString), true, cmdType, cmdText, cmdParms);
        }

        public static OleDbDataReader ExecuteReader(OleDbConnection conn, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms)
        {
            // The caller's connection stays open after the reader is closed, and closing it
            // remains the caller's job.
            return (OleDbDataReader)DbCalls.ExecuteReader(conn, false, cmdType, cmdText, cmdParms);
        }

        public static int ExecuteNonQuery(string connString, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms)
        {
            using (OleDbConnection conn = new OleDbConnection(connString))
            {
                return DbCalls.ExecuteNonQuery(conn, cmdType, cmdText, cmdParms);
            }
        }

        public static int ExecuteNonQuery(OleDbConnection conn, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms)
        {
            return DbCalls.ExecuteNonQuery(conn, cmdType, cmdText, cmdParms);
        }

        public static int ExecuteNonQueryWithConn(OleDbConnection conn, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms)
        {
            return DbCalls.ExecuteNonQuery(conn, cmdType, cmdText, cmdParms);
        }

        /// <summary>The ID of the row that this connection inserted last (Jet's @@IDENTITY).</summary>
        public static int GetIdentity(OleDbConnection conn)
        {
            int id = 0;
            // The null literal binds as the params array itself, so cmdParms is null and
            // PrepareCommand adds no parameters. The reader runs on the caller's connection, so
            // disposing it leaves that connection open for the caller.
            using (OleDbDataReader dr = ExecuteReader(conn, CommandType.Text, "Select @@IDENTITY As ID", null))
            {
                if (dr.Read())
                    new FieldLoader(dr).LoadInt32("ID", ref id);
            }
            return id;
        }

        /// <summary>Runs an insert on a connection of its own and returns the new row's ID.</summary>
        public static int ExecuteInsert(string connString, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms)
        {
            using (OleDbConnection conn = new OleDbConnection(connString))
            {
                // DbCalls opens the connection and leaves it open, so the identity query that
                // follows runs in the same session as the insert. The using block closes the
                // connection only after both have run.
                DbCalls.ExecuteNonQuery(conn, cmdType, cmdText, cmdParms);
                return GetIdentity(conn);
            }
        }

        public static DataSet ExecuteDataset(string connString, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms)
        {
            using (OleDbConnection conn = new OleDbConnection(connString))
            {
                // Fill copies every row into the DataSet before the using block disposes the
                // connection, so the result stays usable afterwards.
                return DbCalls.ExecuteDataset(conn, new OleDbDataAdapter(), cmdType, cmdText, cmdParms);
            }
        }
    }
}
