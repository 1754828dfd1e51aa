/*
 * Maps the UserInfo table over OleDb through OleDbHelper.CONN_STRING. It offers lookups by id, two
 * login checks that match LoginName and PassWord2, and a paged, filtered list with a total count.
 * The inserts read the new identity back through an InputOutput @ID parameter, and the remaining
 * methods handle updates, deletes and password changes. UserInfoAdd also writes a MemberInfo row
 * in the same batch as its UserInfo row. Each method builds its SQL and parameters locally and
 * shares no state, so calls can come in any order; lookups and logins return null when no row
 * matches.
 */
using System;
using System.Data;
using System.Data.OleDb;

using IxsaZo.Portal.BizEntities;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.DAC
{
    public class UserInfos
    {
        #region CRUD
        #region 获取一个类实例
        /// <summary>
        /// Loads every column of the row, both password columns included, unlike
        /// UserInfoGetByUserIDForClient further down.
        /// </summary>
        public static UserInfoObject UserInfoGetByUserID(System.Int32 UserID)
        {
            UserInfoObject returnValue = null;
            string SqlText = @"Select * From UserInfo Where UserID=@UserID  ";
            OleDbParameter[] parameters = new OleDbParameter[]{
				new OleDbParameter("@UserID",OleDbType.Integer)
                };
            parameters[0].Value = UserID;

            using (OleDbDataReader reader = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, SqlText, parameters))
            {
                if (reader.Read())
                    returnValue = new UserInfoObject(reader);
            }
            return returnValue;
        }

        /// <summary>
        /// 用户登录
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="PassWord"></param>
        /// <returns></returns>
        public static UserInfoObject UserInfoLoginWithMD5(string UserID, string PassWord)
        {
            UserInfoObject returnValue = null;
            // The password is compared with PassWord2 exactly as passed; no hashing happens in
            // this method, so the caller supplies the value in the form stored in that column. An
            // unknown login and a wrong password both return null.
            string SqlText = @"Select * From UserInfo Where  LoginName=@UserID And PassWord2=@PassWord ";
            OleDbParameter[] parameters = new OleDbParameter[]{
				new OleDbParameter("@UserID",SqlDbType.NVarChar),
				new OleDbParameter("@PassWord",SqlDbType.NVarChar)
                };
            parameters[0].Value = UserID;
            parameters[1].Value = PassWord;
            // Unlike the admin login, this creates its own connection and hands it to the helper;
            // the reader is disposed first, then the connection.
            using (OleDbConnection conn = new OleDbConnection(OleDbHelper.CONN_STRING))
            {
                using (IDataReader reader = OleDbHelper.ExecuteReader(conn, CommandType.Text, SqlText, parameters))
                {
                    if (reader.Read())
                        returnValue = new UserInfoObject(reader);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// 管理员登录管理页面
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="PassWord"></param>
        /// <returns></returns>
        public static UserInfoObject UserInfoLoginByAdmin(string UserID, string PassWord)
        {
            UserInfoObject returnValue = null;
            // UserType=1 limits matches to rows of that type, so a login and password that pass
            // UserInfoLoginWithMD5 still return null here for any other type.
            string SqlText = @"Select * From UserInfo Where UserType=1 And LoginName=@UserID And PassWord2=@PassWord ";
            OleDbParameter[] parameters = new OleDbParameter[]{
				new OleDbParameter("@UserID",SqlDbType.NVarChar),
				new OleDbParameter("@PassWord",SqlDbType.NVarChar)
                };
            parameters[0].Value = UserID;
            parameters[1].Value = PassWord;

            using (OleDbDataReader reader = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, SqlText, parameters))
            {
                if (reader.Read())
                    returnValue = new UserInfoObject(reader);
            }
            return returnValue;
        }
        #endregion
        #region 获取分页列表
        public static DataTable UserInfoGetList(out int rowCount, int pageNo, int pageSize, string Key)
        {
            string swhere = "";
            // ROW_NUMBER numbers the filtered rows by UserID and the outer query keeps one page:
            // with @PAGE_SIZE 10 and @PAGE_NO 3 the range is 21 to 30, page 1 gives 1 to 10, and
            // page 0 gives -9 to 0, an empty page. The always-true 2>1 lets the optional filter
            // begin with And.
            string sqlText = @"SELECT  T1.* From (Select UserID,UserName,LoginName,UserType,LimitRowCount,Remark,ROW_NUMBER() OVER(ORDER BY UserID  ) AS ROWNUMBER
                                FROM UserInfo Where 2>1 {0} ) T1 
                                WHERE T1.ROWNUMBER BETWEEN (@PAGE_SIZE * (@PAGE_NO -1) + 1 ) AND ( @PAGE_SIZE * @PAGE_NO )
	                            ORDER BY T1.ROWNUMBER ";
            // A null Key passes this check, and Key ?? "" then yields a '%%' pattern matching any
            // row whose UserName or LoginName is non-null; only the empty string skips the filter.
            if (Key != "")
            {
                // The key is spliced into the SQL text rather than bound, so single quotes are
                // doubled to keep it inside the string literal, turning O'Brien into O''Brien. The
                // same text filters both the page and the count.
                swhere += string.Format(" And ((UserName like '%{0}%') or (LoginName like '%{0}%')) ", (Key ?? "").Replace("'", "''"));
            }
            sqlText = string.Format(sqlText, swhere);

            OleDbParameter[] parameters = new OleDbParameter[] {  
				 new OleDbParameter("@PAGE_SIZE",SqlDbType.Int),
                 new OleDbParameter("@PAGE_NO",SqlDbType.Int)
            };
            parameters[0].Value = pageSize;
            parameters[1].Value = pageNo;


            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, sqlText, parameters);
            DataTable result = ds.Tables[0];
            // rowCount counts every row matching the filter, not just the returned page, in a
            // second query; for example, 47 matches at 10 per page means pages 1 to 5, the last
            // holding 7 rows.
            sqlText = @"Select Count(*) As iCount from UserInfo A Where 2>1 {0} ";
            sqlText = string.Format(sqlText, swhere);
            // As an out parameter, rowCount must be assigned before returning; it stays 0 if the
            // loader does not set it.
            rowCount = 0;
            using (OleDbDataReader reader = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sqlText, null))
            {
                while (reader.Read())
                {
                    FieldLoader loader = new FieldLoader(reader);

                    loader.LoadInt32("iCount", ref rowCount);
                }
            }
            return result;
        }
        #endregion 
        /// <summary>
        /// 申请会员的时候，同时自动添加一个UserInfo用户信息
        /// </summary>
        /// <param name="MemberID"></param>
        /// <param name="MemberName"></param>
        /// <param name="MobilePhone"></param>
        /// <returns></returns>
        public static int UserInfoAdd(int MemberID, string MemberName, string MobilePhone)
        {
            // The UserInfo row takes fixed literal values for UserName, LoginName and PassWord2,
            // not the method arguments; only @MemberID ties it to the new MemberInfo row.
            int ExcuteResult = 0;
            // Both inserts and the identity read go to the server as one batch. SCOPE_IDENTITY
            // gives the identity of this batch's UserInfo insert. EndDate is set to one year after
            // StartDate.
            string SqlText = @"Insert Into MemberInfo (MemberID,MemberName,StartDate,EndDate)
		                            Values(@MemberID,@MemberName,GetDate(),DateAdd(year,1,GetDate()));
	                            Insert Into UserInfo (MemberID,UserName,LoginName,PassWord2)
		                            Values(@MemberID,'系统管理员','admin','<ADMIN_PASSWORD_HASH>');
                                SELECT @ID = SCOPE_IDENTITY();";
            // @ID sits at index 2 and is made InputOutput below, so the value written by SELECT
            // @ID comes back in parameters[2].Value after the call.
            OleDbParameter[] parameters = new OleDbParameter[] {   
				new OleDbParameter("@MemberID",SqlDbType.Int),
				new OleDbParameter("@MemberName",SqlDbType.NVarChar),
				new OleDbParameter("@ID",SqlDbType.Int),
				new OleDbParameter("@MobilePhone",SqlDbType.NVarChar)
			};
            parameters[2].Value = 0;
            parameters[2].Direction = ParameterDirection.InputOutput;

            parameters[0].Value = MemberID;
            parameters[1].Value = MemberName;
            parameters[3].Value = MobilePhone;

            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, SqlText, parameters);

            // The result is the UserInfo identity read back through @ID and converted by way of
            // its string form; a new row with UserID 12 returns 12.
            ExcuteResult = int.Parse(parameters[2].Value.ToString());
            return ExcuteResult;
        }

        public static int UserInfoInsert(string LoginName, string PassWord, string PassWord2, string UserName, int LimitRowCount, string Remark)
        {
            int ExcuteResult = 0;
            string SqlText = @"INSERT INTO UserInfo(LoginName,PassWord,PassWord2,UserName,LimitRowCount,Remark)
                              VALUES(@LoginName,@PassWord,@PassWord2,@UserName,@LimitRowCount,@Remark);SELECT @ID = SCOPE_IDENTITY();";
            OleDbParameter[] parameters = new OleDbParameter[] {   
				new OleDbParameter("@LoginName",SqlDbType.NVarChar),
				new OleDbParameter("@PassWord",SqlDbType.NVarChar),
				new OleDbParameter("@PassWord2",SqlDbType.NVarChar),
				new OleDbParameter("@UserName",SqlDbType.NVarChar),
				new OleDbParameter("@LimitRowCount",SqlDbType.Int),
				new OleDbParameter("@Remark",SqlDbType.NVarChar),
				new OleDbParameter("@ID",SqlDbType.Int)
			};
            parameters[6].Value = 0;
            parameters[6].Direction = ParameterDirection.InputOutput;
            parameters[0].Value = LoginName;
            parameters[1].Value = PassWord;
            parameters[2].Value = PassWord2;
            parameters[3].Value = UserName;
            parameters[4].Value = LimitRowCount;
            parameters[5].Value = Remark;

            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, SqlText, parameters);

            ExcuteResult = int.Parse(parameters[6].Value.ToString());
            return ExcuteResult;
        }
        /// <summary>
        /// Leaves both password columns and UserType untouched; passwords change only through the
        /// UpdatePassWord overloads.
        /// </summary>
        public static int UserInfoUpdate(int UserID, string LoginName, string UserName, int LimitRowCount, string Remark)
        {

            int ExcuteResult = 0;
            string SqlText = @"Update UserInfo Set LoginName=@LoginName,UserName=@UserName,LimitRowCount=@LimitRowCount,Remark=@Remark Where UserID=@UserID ";
            OleDbParameter[] parameters = new OleDbParameter[]{
				new OleDbParameter("@LoginName",SqlDbType.NVarChar),
				new OleDbParameter("@UserName",SqlDbType.NVarChar),
				new OleDbParameter("@LimitRowCount",SqlDbType.Int),
				new OleDbParameter("@Remark",SqlDbType.NVarChar),
				new OleDbParameter("@UserID",SqlDbType.Int)
                };

            parameters[0].Value = LoginName;
            parameters[1].Value = UserName;
            parameters[2].Value = LimitRowCount;
            parameters[3].Value = Remark;
            parameters[4].Value = UserID;

            ExcuteResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, SqlText, parameters);
            return ExcuteResult;
        }
        /// <summary>
        /// Removes only the UserInfo row; a MemberInfo row written alongside it by UserInfoAdd
        /// stays in place.
        /// </summary>
        public static int UserInfoDelete(int UserID)
        {
            int ExcuteResult = 0;
            string SqlText = @"Delete From UserInfo Where UserID=@UserID ";
            OleDbParameter[] parameters = new OleDbParameter[]{
				new OleDbParameter("@UserID",SqlDbType.Int)
                };
            parameters[0].Value = UserID;
            ExcuteResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, SqlText, parameters);
            return ExcuteResult;
        }
        #endregion

        /// <summary>
        /// Sets both password columns in one statement; the brackets quote those column names in
        /// the SQL text.
        /// </summary>
        public static int UpdatePassWord(int UserID, string PassWord, string PassWord2)
        {
            int ExcuteResult = 0;
            string SqlText = @"Update UserInfo Set [PassWord] = @PassWord,[PassWord2] = @PassWord2 Where UserID=@UserID;";
            OleDbParameter[] parameters = new OleDbParameter[] { 
				 new OleDbParameter("@PassWord",SqlDbType.NVarChar),
                 new OleDbParameter("@PassWord2",SqlDbType.NVarChar),
				 new OleDbParameter("@UserID",SqlDbType.Int)
            };
            parameters[0].Value = PassWord;
            parameters[1].Value = PassWord2;
            parameters[2].Value = UserID;

            ExcuteResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, SqlText, parameters);
            return ExcuteResult;
        }
        #region 客户端 

        /// <summary>
        /// Selects only five columns, leaving out UserType and both password columns, so the
        /// returned object is built from a reader that lacks them.
        /// </summary>
        public static UserInfoObject UserInfoGetByUserIDForClient(int UserID)
        {
            UserInfoObject returnValue = null;
            string SqlText = @"Select UserID,UserName,LoginName,LimitRowCount,Remark From UserInfo Where UserID=@UserID ";
            OleDbParameter[] parameters = new OleDbParameter[]{
				new OleDbParameter("@UserID",SqlDbType.Int)
                };
            parameters[0].Value = UserID;

            using (OleDbDataReader reader = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, SqlText, parameters))
            {
                if (reader.Read())
                    returnValue = new UserInfoObject(reader);
            }
            return returnValue;
        }


        /// <summary>
        /// Changes only PassWord2, the column both login methods compare against, and leaves
        /// PassWord as it was.
        /// </summary>
        public static int UpdatePassWord(int UserID, string PassWord2)
        {
            int ExcuteResult = 0;
            string SqlText = @"Update UserInfo Set PassWord2 = @PassWord2 Where UserID=@UserID;";
            OleDbParameter[] parameters = new OleDbParameter[] { 
                 new OleDbParameter("@PassWord2",SqlDbType.NVarChar),
                 new OleDbParameter("@UserID",SqlDbType.Int)
            };

            parameters[0].Value = PassWord2;
            parameters[1].Value = UserID;

            ExcuteResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, SqlText, parameters);
            return ExcuteResult;
        }

        #endregion 
    }
}
