/*
 * Reads and updates MemberInfo rows with SqlClient classes through SqlHelper and
 * SqlHelper.CONN_STRING_FHD, unlike the OleDb-based classes beside it. One method loads a member
 * by MemberID, returning null when no row matches; the other records a visit.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using IxsaZo.Portal.BizEntities;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.DAC
{
    /// <summary>
    /// 会员表
    /// Table: MemberInfo 
    /// </summary>
    public class MemberInfos
    {

        #region CRUD
        #region 获取一个类实例
        public static MemberInfoObject MemberInfoGeByMemberID(System.Int32 MemberID)
        {
            MemberInfoObject returnValue = null;
            string SqlText = @"Select * From MemberInfo Where MemberID=@MemberID ";
            SqlParameter[] parameters = new SqlParameter[]{
				new SqlParameter("@MemberID",SqlDbType.Int)
                };
            parameters[0].Value = MemberID;

            using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.CONN_STRING_FHD, CommandType.Text, SqlText, parameters))
            {
                if (reader.Read())
                    returnValue = new MemberInfoObject(reader);
            }
            return returnValue;
        }
        #endregion

        public static int MemberInfoUpdateLoginTimes(int MemberID)
        {
            // LastVisitorTime takes the database server's clock through GetDate(), and IsNull
            // turns a missing count into 0 before adding 1, so NULL becomes 1 and 5 becomes 6; a
            // MemberID with no row changes nothing.
            string SqlText = @"Update MemberInfo Set LastVisitorTime=GetDate(),LoginTimes=IsNull(LoginTimes,0)+1 Where MemberID = @MemberID; ";
            SqlParameter[] parameters = new SqlParameter[]{  
				 new SqlParameter("@MemberID",SqlDbType.Int)
            };
            parameters[0].Value = MemberID;
            int ExcuteResult = SqlHelper.ExecuteNonQuery(SqlHelper.CONN_STRING_FHD, CommandType.Text, SqlText, parameters);
            return ExcuteResult;
        }
        #endregion
    }

}
