/*
 * Stores one visitor message, made up of name, email, content and IP, in the LeaveMessage table
 * through SqlHelper on the CONN_STRING_FHD connection.
 */
using System.Data;
using System.Data.SqlClient;
using IxsaZo.Portal.BizEntities;
using IxsaZo.Portal.Facilities;
using System.Data.OleDb;
#pragma warning disable
namespace IxsaZo.Portal.DAC
{
    /// <summary>
    /// 留言
    /// </summary>
    public class LeaveMessages
    {

        /// <summary>
        ///插入信息
        /// </summary>        
        /// <param name="ContactMan">留言人</param>
        /// <param name="ContactEmail">留言人邮箱</param>
        /// <param name="MessageContent">留言内容</param>
        /// <param name="IP">IP</param>
        /// <returns></returns>
        public static int LeaveMessageInsert(string ContactMan, string ContactEmail, string MessageContent, string IP)
        {
            string sqlString = @"insert into LeaveMessage(ContactMan,ContactEmail,MessageContent,IP) 
                    values(@ContactMan,@ContactEmail,@MessageContent,@IP)";
            SqlParameter[] cmdParms;           
            int val;
            // SqlClient matches parameters by name, so their order here does not have to follow
            // the SQL.
            cmdParms = new SqlParameter[] 
            { 
                new SqlParameter("@ContactMan", SqlDbType.NVarChar), 
                new SqlParameter("@ContactEmail", SqlDbType.NVarChar), 
                new SqlParameter("@MessageContent", SqlDbType.NVarChar), 
                new SqlParameter("@IP", SqlDbType.NVarChar) ,
            };           
            // Each argument must be non-null. SqlClient treats a parameter whose Value is null as
            // not supplied, and the insert then fails.
            cmdParms[0].Value = ContactMan;
            cmdParms[1].Value = ContactEmail;
            cmdParms[2].Value = MessageContent;
            cmdParms[3].Value = IP;
            // The result of SqlHelper.ExecuteNonQuery is passed back unchanged.
            val = SqlHelper.ExecuteNonQuery(SqlHelper.CONN_STRING_FHD, CommandType.Text, sqlString, cmdParms);
            return val;
           
        }
    }
}
