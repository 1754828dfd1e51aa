using System.Data;
using System.Data.SqlClient;

using IxsaZo.Portal.BizEntities;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.DAC
{
	/// <summary>
	/// 用户权限数据访问类
	/// </summary>
	public class SysUserRights
	{	
        /// <summary>
        /// 按用户获取权限信息视图
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
		public static DataTable SysUserRightGetListByUserID(int UserID)
		{
            // Every right that is not deleted (State 0) is listed, not only granted ones; the left join leaves IsSel as the
            // RightID when the user holds it and 0 when not. UserID is an int, so only digits
            // enter the SQL text.
            string sql = string.Format(@"Select A.RightID ID ,A.RightName,A.ParentRightID ParentID,A.Url,A.Remark,0 ImageIndex,
                    IsNull(B.RightID,0) IsSel 
                    from SysRight A Left Join SysUserRight B On (A.RightID=B.RightID And B.UserID = {0}) Where IsNull(A.State,1)<>0 ", UserID);
            DataSet ds = SqlHelper.ExecuteDataset(SqlHelper.CONN_STRING_TBEATERP, CommandType.Text, sql, null);
            DataTable dt = ds.Tables[0];
            return dt;		
		}

        /// <summary>
        /// 检查用户是否具有某个权限
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="Url"></param>
        /// <returns></returns>
        public static bool SysUserRightHasRight(int UserID, string Url)
        {
            // User 1 holds every right; no database lookup is made for it.
            if (UserID == 1)
            {
                return true;
            }
            // A right is held only when a SysUserRight row links this user to a SysRight whose Url
            // equals the given one.
            string sql = @"Select A.RightID ID ,A.RightName,A.ParentRightID ParentID,A.Url,A.Remark                  
                    from SysRight A inner Join SysUserRight B On (A.RightID=B.RightID And B.UserID = @UserID) Where A.Url=@Url And IsNull(A.State,1)<>0 ";
            SqlParameter[] cmdParms =
				{
                     new SqlParameter("@UserID",SqlDbType.Int),
                     new SqlParameter("@Url",SqlDbType.NVarChar),
				};

            cmdParms[0].Value = UserID;
            // A null Url is sent as an empty string, so it matches only rights stored with an
            // empty Url.
            cmdParms[1].Value = Url ?? "";
            DataSet ds = SqlHelper.ExecuteDataset(SqlHelper.CONN_STRING_TBEATERP, CommandType.Text, sql, cmdParms);
            DataTable dt = ds.Tables[0];
            // Any matching row counts, so more than one grant row for the same right still gives
            // true.
            return dt.Rows.Count > 0;		 
        }

        /// <summary>
        /// 按用户删除权限
        /// </summary>
        /// <param name="UserID"></param>
		public static void SysUserRightDelete(int UserID)
		{
			string sql = "Delete From SysUserRight Where UserID=@UserID ";
            SqlParameter[] cmdParms =
				{
                     new SqlParameter("@UserID",SqlDbType.Int),
				};

            cmdParms[0].Value = UserID;
            SqlHelper.ExecuteNonQuery(SqlHelper.CONN_STRING_TBEATERP, CommandType.Text, sql, cmdParms);

		}

        /// <summary>
        /// 按用户插入权限
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="dt"></param>
       public static int SysUserRightUpdate(int UserID,DataTable dt)
       {
           int re = 0;
           // This only inserts and never clears existing grants; call SysUserRightDelete first to
           // replace the set. An empty table inserts nothing. Each row must have a RightID column.
           for (int i = 0; i < dt.Rows.Count; i++)
           {
               DataRow dr = dt.Rows[i];
               int RightID = SafeConvert.ToInt32(dr["RightID"]);
               SysUserRightInsert(UserID, RightID);
           }
           return re;
       }

        /// <summary>
        /// 插入一条权限
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="RightID"></param>
    	public static void SysUserRightInsert(int UserID,int RightID)
	    {
            // Each grant is one row pairing a user with a right.
            string sql = @"Insert Into SysUserRight (UserID,RightID) 
                                Values (@UserID,@RightID)";
            SqlParameter[] cmdParms =
				{
                     new SqlParameter("@UserID",SqlDbType.Int),
                     new SqlParameter("@RightID",SqlDbType.Int),
				};

            cmdParms[0].Value = UserID;
            cmdParms[1].Value = RightID;
            SqlHelper.ExecuteNonQuery(SqlHelper.CONN_STRING_TBEATERP, CommandType.Text, sql, cmdParms);
	    }

	}

}
