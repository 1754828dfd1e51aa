/*
 * Reads and writes per-user column widths in the UserColumnWidth table through SqlHelper.
 * UserColumnWidthUpdateWidth ties the other methods together: it first looks up the row for a
 * TableID, UserID and CustomID, then inserts or updates it, so one call either creates or changes
 * the width for that key.
 */
using System.Data;
using System.Data.SqlClient;
using IxsaZo.Portal.BizEntities;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.DAC
{
    /// <summary>
    /// Holds one saved width per combination of TableID, UserID and CustomID, stored through
    /// SqlHelper on CONN_STRING_MIDAVEL.
    /// </summary>
    public class UserColumnWidths
    {


        /// <summary>
        /// The arguments come in the order UserID, CustomID, TableID, while the write methods take
        /// TableID first; returns null when no row matches and only the first row if several do.
        /// </summary>
        public static UserColumnWidthObject UserColumnWidthGetByUserID(int UserID,int CustomID,int TableID)
        {
            UserColumnWidthObject ucw = null;
            string sqlselect = "Select * From UserColumnWidth Where UserID=@UserID And CustomID=@CustomID And TableID=@TableID";
            SqlParameter[] parameters =  {
                new SqlParameter("@UserID",SqlDbType.Int),
            new SqlParameter("@CustomID", SqlDbType.Int),
            new SqlParameter("@TableID", SqlDbType.Int)
            };
            parameters[0].Value = UserID;
            parameters[1].Value = CustomID;
            parameters[2].Value = TableID;
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.CONN_STRING_MIDAVEL, CommandType.Text, sqlselect, parameters))
            {
                if (dr.Read())
                    ucw = new UserColumnWidthObject(dr);
            }
            return ucw;
        }

        public static int UserColumnWidthInsert(int TableID, int UserID, int CustomID, int Width)
        {
            int recordid = 0;
            // The second statement copies the identity of this insert into @ID so that it comes
            // back through the parameter.
            string sql = @"INSERT INTO UserColumnWidth(TableID,UserID,CustomID,Width)
                              VALUES(@TableID,@UserID,@CustomID,@Width);SELECT @ID = SCOPE_IDENTITY();";
            // SqlClient binds by name, so this array order does not have to match the order in the
            // SQL text.
            SqlParameter[] p = {
                new SqlParameter("@ID",SqlDbType.Int),
            new SqlParameter("@TableID",SqlDbType.Int),
            new SqlParameter("@UserID",SqlDbType.Int),
            new SqlParameter("@CustomID",SqlDbType.Int),
            new SqlParameter("@Width",SqlDbType.Int)
            };
            // @ID starts at 0 and is marked InputOutput, so the value the batch assigns to it can
            // be read back after ExecuteNonQuery.
            p[0].Value = 0;
            p[0].Direction = ParameterDirection.InputOutput;
            p[1].Value = TableID;
            p[2].Value = UserID;
            p[3].Value = CustomID;
            p[4].Value = Width;
            SqlHelper.ExecuteNonQuery(SqlHelper.CONN_STRING_MIDAVEL, CommandType.Text, sql, p);
            // Converts the returned identity through its string form into an int.
            recordid = int.Parse(p[0].Value.ToString());
            return recordid;
        }

        /// <summary>
        /// Sets Width on every row matching all three ids; it always returns 0, not an ID or a row
        /// count.
        /// </summary>
        public static int UserColumnWidthUpdate(int TableID, int UserID, int CustomID, int Width)
        {
            int recordid = 0;
            string sql = "Update UserColumnWidth Set Width=@Width Where TableID=@TableID And UserID = @UserID And CustomID=@CustomID  ";
            SqlParameter[] p = {                
            new SqlParameter("@TableID", SqlDbType.Int),
            new SqlParameter("@UserID", SqlDbType.Int),
            new SqlParameter("@CustomID",SqlDbType.Int),
            new SqlParameter("@Width",SqlDbType.Int)
            };
            p[0].Value = TableID;
            p[1].Value = UserID;
            p[2].Value = CustomID;
            p[3].Value = Width;
            SqlHelper.ExecuteNonQuery(SqlHelper.CONN_STRING_MIDAVEL, CommandType.Text, sql, p);
            return recordid;
        }
        /// <summary>
        /// For example, TableID 3, UserID 5, CustomID 1 and Width 120 with no row yet inserts a
        /// row; a later call with Width 150 finds that row and updates it. The result is 0 either
        /// way, and the ID returned by the insert is discarded.
        /// </summary>
        public static int UserColumnWidthUpdateWidth(int TableID, int UserID, int CustomID, int Width)
        {
            int recordid = 0;
            UserColumnWidthObject ucw= UserColumnWidthGetByUserID(UserID,CustomID,TableID);
            if(ucw ==null)
            {
                UserColumnWidthInsert(TableID,UserID, CustomID, Width);
            }
            else
            {
                UserColumnWidthUpdate(TableID, UserID, CustomID, Width);
            }
            return recordid;
        }
    }
}
