/*
 * Reads and maintains the SysRight table of permissions through SqlHelper on the
 * CONN_STRING_TBEATERP connection. Rights are grouped under a ParentRightID and carry RightLevel
 * and Pos values that the list queries filter on. A user's rights are reached through SysUserRole
 * to SysRoleRight. Every list query counts a NULL State as active and leaves out rows whose State
 * is 0.
 */
using System.Data;
using System.Data.SqlClient;
using IxsaZo.Portal.Facilities;
using IxsaZo.Portal.BizEntities;
#pragma warning disable
namespace IxsaZo.Portal.DAC
{
    /// <summary>
    /// 权限相关
    /// </summary>
    public class SysRights
    {

        /// <summary>
        /// 取得指定权限
        /// </summary>
        /// <param name="RightID">权限ID</param>
        public static SysRightObject SysRightGeByRightID(int RightID)
        {
            // Returns null when no right has this ID.
            SysRightObject pio = null;
            string sqlString = "Select * From SysRight Where RightID=@RightID ";
            SqlParameter[] cmdParms;

            cmdParms = new SqlParameter[] {
						new SqlParameter("@RightID", SqlDbType.Int)   
										 };

            cmdParms[0].Value = RightID;

            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.CONN_STRING_TBEATERP, CommandType.Text, sqlString, cmdParms))
            {
                if (dr.Read())
                    pio = new SysRightObject(dr);
            }
            return pio;
        }
        /// <summary>
        /// 插入权限
        /// </summary>
        /// <param name="RightName">权限名称</param>
        /// <returns></returns>
        public static int SysRightAdd(string RightName)
        {
            // Only RightName is set; other columns take their table defaults or NULL. A NULL State
            // still counts as active in the list queries.
            string sqlString = "insert into SysRight(RightName) values(@RightName)";
            SqlParameter[] cmdParms;        
            int val;
            cmdParms = new SqlParameter[] 
            { 
                new SqlParameter("@RightName", SqlDbType.NVarChar) 
            };
            cmdParms[0].Value = RightName;         
            val = SqlHelper.ExecuteNonQuery(SqlHelper.CONN_STRING_TBEATERP, CommandType.Text, sqlString, cmdParms);
            return val;
         }

        /// <summary>
        /// 更新权限
        /// </summary>
        /// <param name="RightID">权限ID</param>
        /// <param name="RightName">权限名称</param>
        /// <returns></returns>
        public static int SysRightUpdate(int RightID, string RightName)
        {

            // Only the name changes; level, position, parent and State stay as they are.
            string sqlString = "Update SysRight Set RightName=@RightName Where RightID = @RightID; ";
            SqlParameter[] cmdParms;
            int val;
            cmdParms = new SqlParameter[] 
            { 
                new SqlParameter("@RightName", SqlDbType.NVarChar),
                new SqlParameter("@RightID", SqlDbType.Int)
            };
            cmdParms[0].Value = RightName;
            cmdParms[1].Value = RightID;
            val = SqlHelper.ExecuteNonQuery(SqlHelper.CONN_STRING_TBEATERP, CommandType.Text, sqlString, cmdParms);
            return val;
        }
        /// <summary>
        /// 取得所有权限
        /// </summary>
        /// <returns></returns>
        public static DataTable SysRightGetListForClient()
        {
            // Returns every column of the active rights whose Pos is 2, in no set order.
            string sql = "Select * from SysRight Where Pos=2 And IsNull(State,1)<>0 ";
            DataSet ds = SqlHelper.ExecuteDataset(SqlHelper.CONN_STRING_TBEATERP, CommandType.Text, sql);
            DataTable dt = ds.Tables[0];
            return dt;

        }


        /// <summary>
        /// 计算用户权限
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public static DataTable SysRightGetByUserID(int UserID)
        {
            // A user's rights are the union over all of the user's roles in SysUserRole. IN
            // returns each right once even when several roles grant it. UserID is an int and is
            // written into the SQL as digits; for example, 42 gives 'A.UserID=42'.
            string sql = string.Format(@"Select * from SysRight Where RightID in (
                        Select B.RightID From SysUserRole A , SysRoleRight B 
                        Where A.RoleID=B.RoleID And A.UserID={0}) And IsNull(State,1)<>0 ",UserID);
            DataSet ds = SqlHelper.ExecuteDataset(SqlHelper.CONN_STRING_TBEATERP, CommandType.Text, sql);
            DataTable dt = ds.Tables[0];
            return dt;
        }
        /// <summary>
        /// 取得权限
        /// </summary>
        /// <returns></returns>
        public static SysRightList SysRightGetList()
        {
            // Ordered by RightLevel and then RightID, so lower levels come first and each level is
            // in ID order.
            string sqlString = "Select * from SysRight Where IsNull(State,1)<>0 Order By RightLevel,RightID";
            SysRightList list = new SysRightList();
            
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.CONN_STRING_TBEATERP, CommandType.Text, sqlString))
            {
                while (dr.Read())
                    list.Add(new SysRightObject(dr));
            }
            return list;
        }




        /// <summary>
        /// 取得权限
        /// </summary>
        /// <param name="UserID">用户ID</param>
        /// <returns></returns>
        public static SysRightList SysRightGetListByUserID(int UserID)
        {
            // Selects only level-1 rights, and only their RightID and RightName columns. Unlike
            // the IN form in SysRightGetByUserID, these joins give one row per granting role, so a
            // right granted by two of the user's roles is listed twice.
            string sqlString = @"Select A.RightID,A.RightName From SysRight A
                        Inner Join SysRoleRight B On (A.RightID=B.RightID)
                        Inner Join SysUserRole C On (B.RoleID=C.RoleID)
                        Where A.RightLevel=1 And C.UserID = @UserID And IsNull(A.State,1)<>0 ";
            SysRightList list = new SysRightList();
            SqlParameter[] cmdParms;

            cmdParms = new SqlParameter[] {
						new SqlParameter("@UserID", SqlDbType.NVarChar)   
										 };

            cmdParms[0].Value = UserID;

            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.CONN_STRING_TBEATERP, CommandType.Text, sqlString, cmdParms))
            {
                while (dr.Read())
                    list.Add(new SysRightObject(dr));
            }
            return list;
        }

        /// <summary>
        /// 取得权限
        /// </summary>
        /// <param name="ParentRightID">上级权限ID</param>
        /// <returns></returns>
        public static SysRightList SysRightGetListByParentID(int ParentRightID)
        {
            // Returns the active Pos=1 children of one parent, with RightID, RightName and url.
            // The overload below takes the Pos value as an argument.
            string sqlString = @"Select RightID,RightName,url From SysRight Where ParentRightID = @ParentRightID And Pos=1 And IsNull(State,1)<>0 ";
            SysRightList list = new SysRightList();
            SqlParameter[] cmdParms;

            cmdParms = new SqlParameter[] {
						new SqlParameter("@ParentRightID", SqlDbType.NVarChar)   
										 };

            cmdParms[0].Value = ParentRightID;

            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.CONN_STRING_TBEATERP, CommandType.Text, sqlString, cmdParms))
            {
                while (dr.Read())
                    list.Add(new SysRightObject(dr));
            }
            return list;
        }

        /// <summary>
        /// 取得权限
        /// </summary>
        /// <param name="ParentRightID">上级权限ID</param>
        /// <param name="PosID">位置</param>
        /// <returns></returns>
        public static SysRightList SysRightGetListByParentID(int ParentRightID, int PosID)
        {
            // Works like the overload above, but the caller chooses Pos; for example, PosID 1
            // gives that overload's result.
            string sqlString = @"Select RightID,RightName,url From SysRight Where ParentRightID = @ParentRightID And Pos=@PosID And IsNull(State,1)<>0 ";
            SysRightList list = new SysRightList();
            SqlParameter[] cmdParms;

            cmdParms = new SqlParameter[] {
						new SqlParameter("@ParentRightID", SqlDbType.Int),
                        new SqlParameter("@PosID", SqlDbType.Int)   
										 };

            cmdParms[0].Value = ParentRightID;
            cmdParms[1].Value = PosID;

            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.CONN_STRING_TBEATERP, CommandType.Text, sqlString, cmdParms))
            {
                while (dr.Read())
                    list.Add(new SysRightObject(dr));
            }
            return list;
        }
        /// <summary>
        /// 删除权限
        /// </summary>
        /// <param name="RightID">权限ID</param>
        /// <returns></returns>
        public static int SysRightDelete(int RightID)
        {
            // Deleting marks the right with State = 0 and keeps the row. The lists leave such
            // rights out, and no user holds them any more; SysRightGeByRightID still reads them.
            string sqlString = "Update SysRight Set State = 0 Where RightID = @RightID;";
            SqlParameter[] cmdParms;
            int val;

            cmdParms = new SqlParameter[] 
            { 
                new SqlParameter("@RightID", SqlDbType.NVarChar) 
            };
            cmdParms[0].Value = RightID;
            // The helper's result for the update is passed back unchanged. SysRoleRight rows that
            // point at this right are left as they are.
            val = SqlHelper.ExecuteNonQuery(SqlHelper.CONN_STRING_TBEATERP, CommandType.Text, sqlString, cmdParms);
            return val;
        }

    }
}
