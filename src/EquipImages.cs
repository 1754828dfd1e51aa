/*
 * Reads and writes rows of the EquipImage table through OleDbHelper, using OleDbHelper.CONN_STRING
 * for every call. The lookups take an integer key and return either one EquipImageObject built
 * from a data reader or a whole DataTable. Add, edit and delete return the affected row count from
 * ExecuteNonQuery. Add and edit fill their parameters by reflection: each parameter name without
 * its "@" must match a public property of EquipImageObject, and the parameter's OleDbType decides
 * how that property's value is converted.
 */
using System;
using System.Data;
using System.Data.OleDb;
using IxsaZo.Portal.Facilities;
using IxsaZo.Portal.BizEntities;

namespace IxsaZo.Portal.DAC
{
    /// <summary>
    /// Has no fields, and every method is static, so calls share nothing but the database they
    /// reach through OleDbHelper.
    /// </summary>
    public class EquipImages
    {
        /// <summary>
        /// 获取设备图片信息
        /// </summary>
        /// <param name="ImageID">图片ID</param>
        /// <returns>设备图片实体</returns>
        public static EquipImageObject EquipImageGetByImageID( int ImageID)
        {
            // Stays null when no row has this ImageID, so callers must check for null before using
            // the result.
            EquipImageObject pio = null;

            string strSQL = @"Select * From EquipImage Where ImageID=@ImageID ";
            OleDbParameter[] parameters = { 
                                          new OleDbParameter("@ImageID", OleDbType.Integer)
                                         };
            parameters[0].Value = ImageID;

            using (OleDbDataReader dr =
                OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text,
                strSQL, parameters))
            {

                // Only the first row becomes an entity; any further rows the reader holds are
                // ignored.
                if (dr.Read())
                    pio = new EquipImageObject(dr);
            }
            return pio;
        }
        #region 获得图片列表
        /// <summary>
        /// 获得图片列表
        /// </summary>
        /// <param name="EquipID">所据设备ID</param>
        /// <returns>图片列表</returns>
        public static DataTable EquipImageGetListByEquipID( int EquipID)
        {

            string strSQL = @"Select * From EquipImage Where EquipID=@EquipID ";
            OleDbParameter[] parameters = { 
                                          new OleDbParameter("@EquipID", OleDbType.Integer)
                                         };
            parameters[0].Value = EquipID;

            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSQL, parameters);
            // Returns the first table of the DataSet, which holds every EquipImage column for each
            // image of the given equipment.
            DataTable dt = ds.Tables[0];
            return dt;
        }
        #endregion

        /// <summary>
        /// 添加设备图片
        /// </summary>
        /// <param name="pio">设备图片实体</param>
        /// <returns>影响行数</returns>
        public static int EquipImageAdd(EquipImageObject pio)
        {
            // ImageID is not in the column list, and the method returns the affected row count
            // rather than any id.
            string strSQL = @"INSERT INTO EquipImage(EquipID ,ImageTitle ,Photo ,UserID ,AddDate ,Remark)
                              VALUES(@EquipID ,@ImageTitle ,@Photo ,@UserID ,@AddDate ,@Remark);";

            // OLE DB binds these by position, not by name, so the array order must match the order
            // of the placeholders in the VALUES list.
            OleDbParameter[] parameters = { 
                                          new OleDbParameter("@EquipID", OleDbType.Integer), 
                                          new OleDbParameter("@ImageTitle", OleDbType.VarChar), 
                                          new OleDbParameter("@Photo", OleDbType.VarChar), 
                                          new OleDbParameter("@UserID", OleDbType.Integer), 
                                          new OleDbParameter("@AddDate", OleDbType.Date), 
					                      new OleDbParameter("@Remark",OleDbType.VarChar)
                                         };

            #region 参数赋值
            for (int i = 0; i < parameters.Length; i++)
            {
                string strParam = parameters[i].ParameterName;

                string strProp = strParam.Replace("@", "");
                OleDbType para = parameters[i].OleDbType;

                // GetProperty returns null when no public property matches the stripped name, so
                // renaming a parameter or a property without the other makes this line throw; a
                // null property value also throws at ToString in the VarChar branch.
                object objProp = pio.GetType().GetProperty(strProp).GetValue(pio, null);
                switch (para)
                {
                    case OleDbType.VarChar:
                        parameters[i].Value = objProp.ToString();
                        break;
                    case OleDbType.Integer:
                        parameters[i].Value = SafeConvert.ToInt32(objProp);
                        break;
                    case OleDbType.Decimal:
                        parameters[i].Value = SafeConvert.ToDecimal(objProp);
                        break;
                    case OleDbType.Date:
                        // When conversion yields DateTime.MinValue, the column receives NULL
                        // instead of that date.
                        DateTime dt = SafeConvert.ToDateTime(objProp);
                        if (dt == DateTime.MinValue)
                        {
                            parameters[i].Value = DBNull.Value;
                        }
                        else
                        {
                            parameters[i].Value = dt;
                        }
                        break;
                    default:
                        break;
                }
            }
            #endregion

            int iResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING,
                CommandType.Text, strSQL, parameters);
            return iResult;
        }

        /// <summary>
        /// 修改设备图片
        /// </summary>
        /// <param name="pio">设备图片实体</param>
        /// <returns>影响行数</returns>
        public static int EquipImageEdit(EquipImageObject pio)
        {
            // Only ImageTitle and Remark change; EquipID, Photo, UserID and AddDate keep their
            // stored values, and pio.ImageID picks the row.
            string strSQL = @"Update EquipImage Set ImageTitle =@ImageTitle,Remark =@Remark Where ImageID= @ImageID;";

            // @ImageID comes last because OLE DB binds positionally and it is the last placeholder
            // in the statement.
            OleDbParameter[] parameters = { 
                                          new OleDbParameter("@ImageTitle", OleDbType.VarChar), 
					                      new OleDbParameter("@Remark",OleDbType.VarChar),
                                          new OleDbParameter("@ImageID",OleDbType.Integer)
                                         };

            #region 参数赋值
            for (int i = 0; i < parameters.Length; i++)
            {
                string strParam = parameters[i].ParameterName;

                string strProp = strParam.Replace("@", "");
                OleDbType para = parameters[i].OleDbType;

                object objProp = pio.GetType().GetProperty(strProp).GetValue(pio, null);
                switch (para)
                {
                    case OleDbType.VarChar:
                        parameters[i].Value = objProp.ToString();
                        break;
                    case OleDbType.Integer:
                        parameters[i].Value = SafeConvert.ToInt32(objProp);
                        break;
                    case OleDbType.Decimal:
                        parameters[i].Value = SafeConvert.ToDecimal(objProp);
                        break;
                    case OleDbType.Date:
                        DateTime dt = SafeConvert.ToDateTime(objProp);
                        if (dt == DateTime.MinValue)
                        {
                            parameters[i].Value = DBNull.Value;
                        }
                        else
                        {
                            parameters[i].Value = dt;
                        }
                        break;
                    default:
                        break;
                }
            }
            #endregion

            // A result of 0 means no row had pio.ImageID, so nothing was updated.
            int iResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING,
                CommandType.Text, strSQL, parameters);
            return iResult;
        }


        #region 删除设备图片
        /// <summary>
        /// 删除设备图片
        /// </summary>
        /// <param name="ImageID">所删ImageID</param>
        /// <returns>影响行数</returns>
        public static int EquipImageDelete(int ImageID)
        {
            // The returned count is 0 when no row has this ImageID.
            string strSQL = @"Delete From EquipImage Where ImageID = @ImageID;";

            OleDbParameter[] parameters = { 
                                          new OleDbParameter("@ImageID", OleDbType.Integer)
                                         };
            parameters[0].Value = ImageID;

            int iResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING,
                  CommandType.Text, strSQL, parameters);
            return iResult;
        }
        #endregion
    }
}
