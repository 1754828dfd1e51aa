/*
 * Keeps per-member named parameters in the SysParam table through OleDbHelper, with lookups by ID
 * or by name, a member's full list, and insert, update and delete. Updates identify a parameter by
 * MemberID and ParamName together, while lookup and delete use ParamID. Each method builds and
 * runs its own command, and the class holds no state between calls.
 */
using System.Data;
using System.Data.OleDb;
using IxsaZo.Portal.Facilities;
using IxsaZo.Portal.BizEntities;
#pragma warning disable
namespace IxsaZo.Portal.DAC
{
    /// <summary>
    /// 系统参数
    /// </summary>
    public class SysParams
    {
        /// <summary>
        /// 取得指定参数
        /// </summary>
        /// <param name="ParamID">参数ID</param>
        /// <returns></returns>
        public static SysParamObject SysParamGeByParamID(int ParamID)
        {
            // Stays null when no parameter has this ID.
            SysParamObject pio = null;
            string sqlString = "Select * From SysParam Where ParamID=@ParamID ";
            OleDbParameter[] cmdParms;

            cmdParms = new OleDbParameter[] {
						new OleDbParameter("@ParamID", System.Data.OleDb.OleDbType.Integer)   
										 };

            cmdParms[0].Value = ParamID;

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sqlString, cmdParms))
            {
                if (dr.Read())
                    pio = new SysParamObject(dr);
            }
            return pio;
        }


        /// <summary>
        /// 取得指定参数
        /// </summary>
        /// <param name="ParamName">参数名</param>
        /// <returns></returns>
        public static SysParamObject SysParamGeByParamName(string ParamName)
        {
            SysParamObject pio = null;
            // This lookup does not filter by MemberID. If several members store the same name, the
            // first row the database returns is used, and that order is not specified.
            string sqlString = "Select * From SysParam Where ParamName=@ParamName ";
            OleDbParameter[] cmdParms;

            cmdParms = new OleDbParameter[] {
						new OleDbParameter("@ParamName", System.Data.OleDb.OleDbType.VarChar)   
										 };

            cmdParms[0].Value = ParamName;

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sqlString, cmdParms))
            {
                if (dr.Read())
                    pio = new SysParamObject(dr);
            }
            return pio;
        }


        /// <summary>
        /// 取得参数
        /// </summary>
        /// <param name="MemberID">会员ID</param>
        /// <returns></returns>
        public static SysParamList SysParamGetList(int MemberID)
        {

            SysParamList list = new SysParamList();
            // MemberID is an int, so it goes into the SQL as plain digits; for example, MemberID 5
            // gives 'Where MemberID=5'. Rows come back ordered by ParamID.
            string sqlString = string.Format("Select * FROM SysParam Where MemberID={0} Order By ParamID ",MemberID);

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sqlString))
            {
                while (dr.Read())
                    list.Add(new SysParamObject(dr));
            }
            // Returned empty, not null, when the member has no parameters.
            return list;
        }

        /// <summary>
        /// 插入参数
        /// </summary>
        /// <param name="MemberID">会员ID</param>
        /// <param name="ParamName">参数名</param>
        /// <param name="ParamValue">参数值</param>
        /// <returns></returns>
        public static int SysParamInsert(int MemberID,string ParamName, string ParamValue)
        {
            int rValue = 0;
            // ParamID is not listed, so the table supplies it. Nothing here checks whether the
            // member already has a parameter with this name.
            string sqlString = @"INSERT INTO SysParam(MemberID,ParamName,ParamValue)
                              VALUES(@MemberID,@ParamName,@ParamValue);";
            OleDbParameter[] cmdParms;

            // OleDb binds by position, and this array matches the column order MemberID,
            // ParamName, ParamValue.
            cmdParms = new OleDbParameter[] {         
                new OleDbParameter("@MemberID", OleDbType.Integer),
                new OleDbParameter("@ParamName", OleDbType.VarChar),
                new OleDbParameter("@ParamValue", OleDbType.VarChar)
                                                };

            cmdParms[0].Value = MemberID;
            cmdParms[1].Value = ParamName;
            cmdParms[2].Value = ParamValue;

            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sqlString, cmdParms);
            return rValue;
        }
        /// <summary>
        /// 更新参数
        /// </summary>
        /// <param name="MemberID">会员ID</param>
        /// <param name="ParamName">参数名</param>
        /// <param name="ParamValue">参数值</param>
        /// <returns></returns>
        public static int SysParamUpdate(int MemberID, string ParamName, string ParamValue)
        {
            int rValue = 0;
            // A parameter is found by MemberID plus ParamName. If none matches, nothing changes
            // and no row is inserted.
            string sqlString = @"Update SysParam Set ParamValue=@ParamValue Where MemberID=@MemberID And ParamName = @ParamName ;";
            OleDbParameter[] cmdParms;

            // OleDb binds by position, so this array follows the placeholder order in the SQL
            // (ParamValue, MemberID, ParamName), not the order of the method arguments.
            cmdParms = new OleDbParameter[] {         
                new OleDbParameter("@ParamValue", OleDbType.VarChar),
                new OleDbParameter("@MemberID", OleDbType.Integer),
                new OleDbParameter("@ParamName", OleDbType.VarChar)
                                                };

            cmdParms[0].Value = ParamValue;
            cmdParms[1].Value = MemberID;
            cmdParms[2].Value = ParamName;

            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sqlString, cmdParms);
            return rValue;
        }

        /// <summary>
        /// 删除参数
        /// </summary>
        /// <param name="ParamID">参数ID</param>
        /// <returns></returns>
        public static int SysParamDelete(int ParamID)
        {
            int rValue = 0;
            // Removes by ParamID alone, whichever member owns the parameter.
            string sqlString = @"Delete From SysParam Where ParamID = @ParamID ;";
            OleDbParameter[] cmdParms;

            cmdParms = new OleDbParameter[] {       
                new OleDbParameter("@ParamID", OleDbType.Integer)
                                                };

            cmdParms[0].Value = ParamID;
          
            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sqlString, cmdParms);
            return rValue;
        }

    }
}
