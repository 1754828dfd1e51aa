/*
 * Reads and writes rows of the EquipStatus table through OleDbHelper, running each statement
 * against OleDbHelper.CONN_STRING. Each method builds its own SQL text and OleDbParameter array.
 * Single-row lookups build an EquipStatusObject from the first reader row; they return null when
 * nothing matches, or 0 for the name lookup. The list methods return either a raw DataTable or a
 * typed EquipStatusList. The insert, update and delete methods pass through the helper's result,
 * and no method keeps state, so calls can come in any order.
 */
using System;
using System.Data;
using System.Data.OleDb;

using IxsaZo.Portal.BizEntities;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.DAC
{
    /// <summary>
    /// 测量设备的类别信息
    /// Table: EquipStatus 
    /// </summary>
    public class EquipStatuss
    {

        #region CRUD
        #region 获取一个类实例
        /// <summary>
        /// Returns null when no row has the given StatusID; the reader is read at most once, so
        /// only the first matching row is ever used.
        /// </summary>
        public static EquipStatusObject EquipStatusGetByStatusID(System.Int32 StatusID)
        {
            EquipStatusObject returnValue = null;
            string SqlText = @"Select * From EquipStatus Where StatusID=@StatusID ";
            OleDbParameter[] parameters = new OleDbParameter[]{
                new OleDbParameter("@StatusID",OleDbType.Integer)
                };
            parameters[0].Value = StatusID;

            using (IDataReader reader = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, SqlText, parameters))
            {
                if (reader.Read())
                    returnValue = new EquipStatusObject(reader);
            }
            return returnValue;
        }

        /// <summary>
        /// 门类名称查询类型
        /// </summary>
        /// <param name="StatusName"></param>
        /// <returns></returns>
        public static int EquipStatusGetStatusIDByStatusName(string StatusName)
        {
            int returnValue = 0;
            // Creates a connection from the shared connection string, lets the overload below run
            // the query on it, and disposes it when the lookup returns.
            using (OleDbConnection conn = new OleDbConnection(IxsaZo.Portal.Facilities.OleDbHelper.CONN_STRING))
            {
                returnValue = EquipStatusGetStatusIDByStatusName(conn, StatusName);
            }

            return returnValue;
        }

        /// <summary>
        /// Runs the lookup on a connection the caller supplies; this method never disposes conn
        /// itself, so the caller keeps ownership of it.
        /// </summary>
        public static int EquipStatusGetStatusIDByStatusName(OleDbConnection conn, string StatusName)
        {
            // StatusName must not be null, since Trim is called on it; a blank or all-space name
            // such as "  " returns 0 without querying the table.
            if (StatusName.Trim() == "")
            {
                return 0;
            }
            else
            {
                EquipStatusObject returnValue = null;
                string SqlText = @"Select * From EquipStatus Where StatusName=@StatusName ";
                OleDbParameter[] parameters = new OleDbParameter[]{
                new OleDbParameter("@StatusName",OleDbType.VarChar)
                };
                parameters[0].Value = StatusName;

                using (IDataReader reader = OleDbHelper.ExecuteReader(conn, CommandType.Text, SqlText, parameters))
                {
                    if (reader.Read())
                        returnValue = new EquipStatusObject(reader);
                }

                // 0 doubles as the not-found result, so a caller cannot tell a blank name from a
                // name with no row; a match whose StatusID is 7 returns 7.
                int intRet = 0;
                if (returnValue != null)
                {
                    intRet = returnValue.StatusID;
                }


                return intRet;
            }

        }

        #endregion
        /// <summary>
        /// Returns the first table of the helper's DataSet, holding every EquipStatus row and
        /// column, with no filter or ordering applied.
        /// </summary>
        public static DataTable EquipStatusGetList()
        {
            string sqlText = @"Select * FROM EquipStatus  ";
            DataSet ds = OleDbHelper.ExecuteDataset(IxsaZo.Portal.Facilities.OleDbHelper.CONN_STRING, CommandType.Text, sqlText, null);
            DataTable result = ds.Tables[0];
            return result;
        }


        /// <summary>
        /// Builds one EquipStatusObject per reader row, so an empty table yields an empty list
        /// rather than null.
        /// </summary>
        public static EquipStatusList EquipStatusGet()
        {
            EquipStatusList returnValue = new EquipStatusList();
            string SqlText = @"Select * FROM EquipStatus ";
            using (IDataReader reader = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, SqlText, null))
            {
                while (reader.Read())
                    returnValue.Add(new EquipStatusObject(reader));
            }
            return returnValue;
        }



        /// <summary>
        /// 获取最新的ID
        /// </summary>
        /// <returns></returns>
        public static int GetNewID()
        {
            int ExcuteResult = 0;
            // Reads the current largest StatusID; MAX is an aggregate, so the loop sees one row,
            // and ExcuteResult keeps its starting 0 unless FieldLoader.LoadInt32 assigns it.
            string SqlText = @"Select Max(StatusID) As ID From EquipStatus ";
            using (IDataReader reader = OleDbHelper.ExecuteReader(IxsaZo.Portal.Facilities.OleDbHelper.CONN_STRING, CommandType.Text, SqlText, null))
            {
                while (reader.Read())
                {
                    FieldLoader loader = new FieldLoader(reader);
                    loader.LoadInt32("ID", ref ExcuteResult);
                }
            }

            return ExcuteResult;
        }


        #region 门类目录添加更新删除

        /// <summary>
        /// Returns the new row's StatusID, read on the connection that inserted it.
        /// </summary>
        public static int EquipStatusInsert(int ParentStatusID, string CategoryName, int OrderNo, string Remark)
        {
            int ExcuteResult = 0;
            string SqlText = @"INSERT INTO EquipStatus(ParentStatusID,CategoryName,OrderNo,Remark)
                              VALUES(@ParentStatusID,@CategoryName,@OrderNo,@Remark)";
            OleDbParameter[] parameters = new OleDbParameter[]{
                new OleDbParameter("@ParentStatusID",OleDbType.Integer),
                new OleDbParameter("@CategoryName",OleDbType.VarChar),
                new OleDbParameter("@OrderNo",OleDbType.Integer),
                new OleDbParameter("@Remark",OleDbType.VarChar)
                };

            // Values are filled by array index, so each index here must match the parameter at the
            // same position in the array and the column list above.
            parameters[0].Value = ParentStatusID;
            parameters[1].Value = CategoryName;
            parameters[2].Value = OrderNo;
            parameters[3].Value = Remark;

            ExcuteResult = OleDbHelper.ExecuteInsert(OleDbHelper.CONN_STRING, CommandType.Text, SqlText, parameters);

            return ExcuteResult;
        }

        /// <summary>
        /// Changes only the name, code and remark of one row; ParentStatusID is changed through
        /// EquipStatusUpdateParentID, and OrderNo by neither method.
        /// </summary>
        public static int EquipStatusUpdate(int StatusID, string CategoryName, string CategoryCode, string Remark)
        {

            int ExcuteResult = 0;
            string SqlText = @"Update EquipStatus Set CategoryName=@CategoryName,CategoryCode=@CategoryCode,Remark=@Remark Where StatusID=@StatusID;";
            OleDbParameter[] parameters = new OleDbParameter[]{
                new OleDbParameter("@CategoryName",OleDbType.VarChar),
                   new OleDbParameter("@CategoryCode",OleDbType.VarChar),
                new OleDbParameter("@Remark",OleDbType.VarChar),
                new OleDbParameter("@StatusID",OleDbType.Integer)
                };

            parameters[0].Value = CategoryName;
            parameters[1].Value = CategoryCode;
            parameters[2].Value = Remark;
            parameters[3].Value = StatusID;

            ExcuteResult = OleDbHelper.ExecuteNonQuery(IxsaZo.Portal.Facilities.OleDbHelper.CONN_STRING, CommandType.Text, SqlText, parameters);

            return ExcuteResult;
        }

        public static int EquipStatusUpdateParentID(int StatusID, int ParentStatusID)
        {
            int ExcuteResult = 0;
            string SqlText = @"Update EquipStatus Set ParentStatusID=@ParentStatusID Where StatusID=@StatusID;";
            OleDbParameter[] parameters = new OleDbParameter[]{                
                new OleDbParameter("@ParentStatusID",OleDbType.Integer),   
                new OleDbParameter("@StatusID",OleDbType.Integer)  

                };

            // Values follow the order the names appear in the statement: the new parent first,
            // then the row's own StatusID.
            parameters[0].Value = ParentStatusID;
            parameters[1].Value = StatusID;

            ExcuteResult = OleDbHelper.ExecuteNonQuery(IxsaZo.Portal.Facilities.OleDbHelper.CONN_STRING, CommandType.Text, SqlText, parameters);
            return ExcuteResult;
        }

        public static int EquipStatusDelete(int StatusID)
        {
            // The statement removes only the row with this StatusID; rows whose ParentStatusID
            // names it are left as they are.
            string SqlText = @"Delete From EquipStatus Where StatusID = @StatusID;";
            OleDbParameter[] parameters = new OleDbParameter[]{
                new OleDbParameter("@StatusID",OleDbType.Integer)
                };
            parameters[0].Value = StatusID;
            int result = OleDbHelper.ExecuteNonQuery(IxsaZo.Portal.Facilities.OleDbHelper.CONN_STRING, CommandType.Text, SqlText, parameters);
            return result;
        }
        #endregion 

        #endregion

    }
}
