/*
 * Reads and writes rows of the FieldCustom table, each holding a group's custom title, visibility,
 * value options and sort position for one field, through OleDbHelper and the shared connection
 * string. Reads return either FieldCustomObject entities or raw DataTables, all sorted by
 * OrderNum. Both insert paths end by calling the parameterless FieldCustomUpdateOrderNum, so any
 * row still lacking a sort position takes its CustomID and new rows land at the end in insertion
 * order. Every method is static and builds its own command, so no state is shared beyond the
 * database.
 */
using System.Data;
using System.Data.OleDb;
using IxsaZo.Portal.BizEntities;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.DAC
{
	/// <summary>
	/// 自定义名称类
	/// </summary>
	public class FieldCustoms
	{
		#region FieldCustom Functions

        /// <summary>
        /// Returns null when no row has the given CustomID; only the first row read is mapped.
        /// </summary>
        static public FieldCustomObject FieldCustomGeByCustomID(int CustomID)
        {
            FieldCustomObject foc = null;
            string sql = @"Select * From FieldCustom Where CustomID=@CustomID ";
            OleDbParameter[] p = new OleDbParameter[] { new OleDbParameter("@CustomID", SqlDbType.Int) };
            p[0].Value = CustomID;
            using (IDataReader reader = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql, p))
            {
                if (reader.Read()) foc = new FieldCustomObject(reader);
            }
            return foc;
        }

        /// <summary>
        /// Maps every row into a FieldCustomList; an empty table yields an empty list rather than
        /// null.
        /// </summary>
        static public FieldCustomList FieldCustomGetList()
        {
            FieldCustomList focs = new FieldCustomList();
            string sql = @"Select * FROM FieldCustom Order By OrderNum ";
            using (IDataReader reader = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql, null))
            {
                while (reader.Read()) focs.Add(new FieldCustomObject(reader));
            }
            return focs;
        }

        /// <summary>
        /// Same query as FieldCustomGetList, but it returns the raw first DataTable with all
        /// columns, for callers that bind tables directly.
        /// </summary>
        static public DataTable FieldCustomGetListForClient()
        {
            string sql = @"Select * FROM FieldCustom Order By OrderNum ";
            DataSet dst = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, sql, null);
            DataTable dt = dst.Tables[0];
            return dt;
        }

        static public DataTable FieldCustomGetListForVisible()
        {
            // Only rows whose IsVisible equals 1 are kept; any other value, including NULL, is
            // left out.
            string sql = @"Select * FROM FieldCustom Where IsVisible=1 Order By OrderNum ";
            DataSet dst = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, sql, null);
            DataTable dt = dst.Tables[0];
            return dt;
        }

        static public int FieldCustomInsert(int GroupID, int FieldID, string FieldName, string FieldTitle, string FieldCustomTitle, string ValueOption)
        {
            int ret = 0;
            string sql = @"INSERT INTO FieldCustom(GroupID,FieldID,FieldName,FieldTitle,FieldCustomTitle,ValueOption)
                              VALUES(@GroupID,@FieldID,@FieldName,@FieldTitle,@FieldCustomTitle,@ValueOption);SELECT @ID = SCOPE_IDENTITY();";
            OleDbParameter[] p = new OleDbParameter[] 
            { 
                new OleDbParameter("@GroupID",      SqlDbType.Int),
                new OleDbParameter("@FieldID",      SqlDbType.Int),
                new OleDbParameter("@FieldName",    SqlDbType.NVarChar),
                new OleDbParameter("@FieldTitle",   SqlDbType.NVarChar),
                new OleDbParameter("@FieldCustomTitle",SqlDbType.NVarChar),
                new OleDbParameter("@ValueOption",    SqlDbType.NVarChar),
                new OleDbParameter("@ID",           SqlDbType.Int),
            };
            p[6].Value = 0;
            // InputOutput lets the value assigned by the trailing SELECT in the batch be read back
            // from p[6] after execution.
            p[6].Direction = ParameterDirection.InputOutput;
            p[0].Value = GroupID;
            p[1].Value = FieldID;
            p[2].Value = FieldName;
            p[3].Value = FieldTitle;
            p[4].Value = FieldCustomTitle;
            p[5].Value = ValueOption;

            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, p);
            // ToString followed by int.Parse converts whatever numeric type the provider hands
            // back; an empty value throws here, before the reorder step runs.
            ret = int.Parse(p[6].Value.ToString());
            // Gives the new row, whose OrderNum was never set, a sort position equal to its
            // CustomID.
            FieldCustomUpdateOrderNum();
            return ret;
        }

        /// <summary>
        /// Copies every row of FieldCustomDefault into the given group. FieldCustomTitle starts out
        /// equal to FieldTitle. Returns the number of rows copied.
        /// </summary>
        static public int FieldCustomInsert(int GroupID)
        {
            int ret = 0;
            string sql = @"INSERT INTO FieldCustom(GroupID,FieldID,FieldName,FieldType,IsVisible,FieldTitle,FieldCustomTitle)
                              Select @GroupID,FieldID,FieldName,FieldType,IsVisible,FieldTitle,FieldTitle from FieldCustomDefault;";
            OleDbParameter[] p = new OleDbParameter[] { new OleDbParameter("@GroupID", SqlDbType.Int) };
            p[0].Value = GroupID;
            ret = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, p);
            // Each copied row gets OrderNum equal to its CustomID, so the copies keep their
            // insertion order at the end of the list.
            FieldCustomUpdateOrderNum();
            return ret;
        }

        /// <summary>
        /// Overwrites OrderNum along with the other editable columns; passing 0 leaves the row
        /// without a position until the next parameterless FieldCustomUpdateOrderNum call sets it
        /// to its CustomID. Returns the number of rows changed, 0 when CustomID does not exist.
        /// </summary>
        static public int FieldCustomUpdate(int CustomID, int IsVisible, string FieldCustomTitle, string ValueOption, int colorID, int OrderNum, string Remark)
        {
            int ret = 0;
            string sql = @"Update FieldCustom Set IsVisible=@IsVisible, FieldCustomTitle = @FieldCustomTitle,
                ValueOption=@ValueOption,ColorID=@ColorID,OrderNum=@OrderNum,Remark=@Remark Where CustomID = @CustomID ;";
            OleDbParameter[] p = new OleDbParameter[] 
            { 
                new OleDbParameter("@IsVisible",        SqlDbType.Int),
                new OleDbParameter("@FieldCustomTitle", SqlDbType.NVarChar),
                new OleDbParameter("@ValueOption",      SqlDbType.NVarChar),
                new OleDbParameter("@ColorID",          SqlDbType.Int),
                new OleDbParameter("@OrderNum",         SqlDbType.Int),
                new OleDbParameter("@Remark",           SqlDbType.NVarChar),
                new OleDbParameter("@CustomID",         SqlDbType.Int),
            };
            p[0].Value = IsVisible;
            p[1].Value = FieldCustomTitle;
            p[2].Value = ValueOption;
            p[3].Value = colorID;
            p[4].Value = OrderNum;
            p[5].Value = Remark;
            p[6].Value = CustomID;
            ret = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, p);
            return ret;
        }

        static public int FieldCustomUpdateOrderNum()
        {
            // Example: a row with CustomID 42 and OrderNum NULL or 0 gets OrderNum 42, while rows
            // with a nonzero OrderNum are untouched. Returns the number of rows changed.
            string sql = @"Update FieldCustom Set OrderNum = CustomID Where IsNull(OrderNum,0) = 0 ";
            return OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, null);
        }

        static public int FieldCustomUpdateOrderNum(int CustomID, int OrderNum)
        {
            // The placeholders are swapped relative to the text: {1} receives OrderNum and {0}
            // receives CustomID, matching the argument order. Both are ints, so the formatted SQL
            // holds only digits and an optional minus sign.
            string sql = string.Format(@"Update FieldCustom Set OrderNum = {1} Where CustomID = {0} ", CustomID, OrderNum);
            return OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, null);
        }

        static public int FieldCustomDelete(int CustomID)
        {
            int ret = 0;
            // Returns the number of rows deleted, 0 when no row matches.
            string sql = @"Delete From FieldCustom Where CustomID = @CustomID ;";
            OleDbParameter[] p = new OleDbParameter[] { new OleDbParameter("@CustomID", SqlDbType.Int) };
            p[0].Value = CustomID;
            ret = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, p);
            return ret;
        }

        #endregion

    }
}
