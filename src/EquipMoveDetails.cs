/*
 * Reads and writes the detail lines of an equipment move in the EquipMoveDetail table through
 * OleDbHelper. Each line holds one piece of equipment, its new user and a remark. Reads come back
 * either as a DataTable joined to EquipInfo or as an EquipMoveDetailList. The batch save walks a
 * DataTable and sends each row to the insert or the update according to its DetailID, and those
 * two methods fill their parameters by reflection from a detail object. The exam step loads the
 * move header and its details and reassigns each piece of equipment to the header's destination
 * department through EquipInfos.
 */
using System;
using System.Data;
using System.Data.OleDb;
using IxsaZo.Portal.BizEntities;
using IxsaZo.Portal.Facilities;
#pragma warning disable
namespace IxsaZo.Portal.DAC
{
    /// <summary>
    /// 设备移动单明细
    /// </summary>
    public class EquipMoveDetails
    { 
        /// <summary>
        /// 获取设备移动单明细
        /// </summary>
        /// <param name="DetailID"></param>
        /// <returns></returns>
        public static EquipMoveDetailObject EquipMoveDetailGetByDetailID(int DetailID)
        {
            // Stays null when no row has this DetailID, so callers must check for null before
            // using the result.
            EquipMoveDetailObject pio = null;
            string sqlString = "Select * From EquipMoveDetail Where DetailID=@DetailID ";
            OleDbParameter[] cmdParms;

            // OleDb binds parameters by position rather than by name, so every parameter array in
            // this class must list its parameters in the order their placeholders appear in the
            // SQL.
            cmdParms = new OleDbParameter[] {
						new OleDbParameter("@DetailID", System.Data.OleDb.OleDbType.Integer)   
										 };

            cmdParms[0].Value = DetailID;

            // The reader is disposed when the using block ends. Only the first matching row is
            // turned into an object.
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sqlString, cmdParms))
            {
                if (dr.Read())
                    pio = new EquipMoveDetailObject(dr);
            }
            return pio;
        }
        
        /// <summary>
        /// 获取设备移动单明细
        /// </summary> 
        /// <param name="MoveID"></param>
        /// <returns></returns>
        public static DataTable EquipMoveDetailGetListByMoveID(int MoveID)
        {
            // The Left Join keeps a detail whose EquipID has no EquipInfo row, and that detail's
            // EquipName, EquipCode and EquipModal come back as DBNull.
            string sqlString = @"Select A.*,B.EquipName,B.EquipCode,B.EquipModal From EquipMoveDetail A
                                Left Join EquipInfo B On (A.EquipID=B.EquipID) Where A.MoveID=@MoveID ";
            OleDbParameter[] cmdParms;

            cmdParms = new OleDbParameter[] {
						new OleDbParameter("@MoveID", System.Data.OleDb.OleDbType.Integer)   
										 };

            cmdParms[0].Value = MoveID;

            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, sqlString, cmdParms);
            // Only the first result table is returned. It has no rows when the move has no
            // details.
            DataTable dt = ds.Tables[0];
            return dt;
        }

        /// <summary>
        /// 获取设备移动单明细
        /// </summary> 
        /// <param name="MoveID"></param>
        /// <returns></returns>
        public static EquipMoveDetailList EquipMoveDetailGetListByMoveID2(int MoveID)
        {
            // Runs the same query as EquipMoveDetailGetListByMoveID, but each row becomes an
            // EquipMoveDetailObject. EquipMoveDetailExam reads details through this form.
            string sqlString = @"Select A.*,B.EquipName,B.EquipCode,B.EquipModal From EquipMoveDetail A
                                Left Join EquipInfo B On (A.EquipID=B.EquipID) Where A.MoveID=@MoveID ";
            OleDbParameter[] cmdParms;

            cmdParms = new OleDbParameter[] {
						new OleDbParameter("@MoveID", System.Data.OleDb.OleDbType.Integer)   
										 };

            cmdParms[0].Value = MoveID;

            // Returned empty, not null, when the move has no details, so a caller's loop simply
            // does nothing.
            EquipMoveDetailList list = new EquipMoveDetailList();
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sqlString,cmdParms))
            {
                while (dr.Read())
                    list.Add(new EquipMoveDetailObject(dr));
            }
            return list;

        }

        /// <summary>
        /// 设备移动单的保存
        /// </summary>
        /// <param name="MoveID"></param>
        /// <param name="dtDetail"></param>
        /// <returns></returns>
        public static int EquipMoveDetailEdit(int MoveID, DataTable dtDetail)
        {
            // Rows are handled one at a time in table order, and each row runs its own command.
            // This loop only inserts or updates, so removing a detail goes through
            // EquipMoveDetailDelete.
            for (int i = 0; i < dtDetail.Rows.Count; i++)
            {
                DataRow dr = dtDetail.Rows[i];

                EquipMoveDetailObject edo = new EquipMoveDetailObject();
                // The DataTable must have DetailID, EquipID, NewEquipUser and Remark columns,
                // because the DataRow indexer throws for a column name it does not have.
                edo.DetailID = SafeConvert.ToInt32(dr["DetailID"]);
                // MoveID comes from the argument and not from the row, so every inserted detail is
                // tied to this move.
                edo.MoveID = MoveID;
                edo.EquipID = SafeConvert.ToInt32(dr["EquipID"]);
                edo.NewEquipUser = SafeConvert.ToString(dr["NewEquipUser"]);
                edo.Remark = SafeConvert.ToString(dr["Remark"]);
                // A positive DetailID means the row already exists, so DetailID 17 updates row 17.
                // A DetailID of 0 or below inserts a new row instead.
                if (edo.DetailID > 0)
                {
                    // Resolves to the EquipMoveDetailObject overload below, not to this method.
                    EquipMoveDetailEdit(edo);
                }
                else
                {
                    EquipMoveDetailAdd(edo);
                }
            }

            return 1;

        }

        /// <summary>
        /// Insert　EquipMoveDetail  
        /// </summary>
        public static int EquipMoveDetailAdd(EquipMoveDetailObject pio)
        {
            // DetailID is not in the column list, so the table supplies it.
            string sqlString = @"INSERT INTO EquipMoveDetail(MoveID,EquipID ,NewEquipUser ,Remark)
                              VALUES(@MoveID,@EquipID ,@NewEquipUser  ,@Remark);";
            OleDbParameter[] cmdParms;

            cmdParms = new OleDbParameter[] {  
                                                  new OleDbParameter("@MoveID", OleDbType.Integer),
                                                  new OleDbParameter("@EquipID", OleDbType.Integer),
                                                  new OleDbParameter("@NewEquipUser", OleDbType.VarChar),
                                                  new OleDbParameter("@Remark", OleDbType.VarChar)    
                                                  
         };
            // Each parameter takes its value from the property of pio whose name is the parameter
            // name without '@'. For example, '@NewEquipUser' reads pio.NewEquipUser, so renaming
            // either side breaks the match.
            for (int i = 0; i < cmdParms.Length; i++)
            {
                string pName = cmdParms[i].ParameterName;
                string sName = pName.Replace("@", "");
                OleDbType dType = cmdParms[i].OleDbType;
                // GetProperty returns null when no public property has that name, and the GetValue
                // call on it then throws.
                object val = pio.GetType().GetProperty(sName).GetValue(pio, null);
                switch (dType)
                {
                    case OleDbType.VarChar:
                        // A null string property throws at ToString here.
                        cmdParms[i].Value = val.ToString();
                        break;
                    case OleDbType.Integer:
                        cmdParms[i].Value = SafeConvert.ToInt32(val);
                        break;
                    case OleDbType.Decimal:
                        cmdParms[i].Value = SafeConvert.ToDecimal(val);
                        break;
                    case OleDbType.Date:
                        DateTime date1 = SafeConvert.ToDateTime(val);
                        // DateTime.MinValue is treated as no date and written to the database as
                        // DBNull.
                        if (date1 == DateTime.MinValue)
                        {
                            cmdParms[i].Value = System.DBNull.Value;
                        }
                        else
                        {
                            cmdParms[i].Value = date1;
                        }
                        break;
                }
            }
            // The helper's result is passed back unchanged.
            int rValue = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sqlString, cmdParms);
            return rValue;
        }

        /// <summary>
        /// Update　EquipMoveDetail  
        /// </summary>
        public static int EquipMoveDetailEdit(EquipMoveDetailObject pio)
        {
            // MoveID is not in the Set list, so an update never moves a detail to another move.
            // The parameters below follow the placeholder order: EquipID, NewEquipUser, Remark,
            // DetailID.
            string sqlString = @"Update EquipMoveDetail Set EquipID=@EquipID,NewEquipUser=@NewEquipUser, Remark =@Remark Where DetailID= @DetailID;";
            OleDbParameter[] cmdParms;

            cmdParms = new OleDbParameter[] {          
                                                  new OleDbParameter("@EquipID", OleDbType.Integer),
                                                  new OleDbParameter("@NewEquipUser", OleDbType.VarChar),
                                                  new OleDbParameter("@Remark", OleDbType.VarChar),
                                                  new OleDbParameter("@DetailID", OleDbType.Integer)   
         };
            // Uses the same reflection fill as EquipMoveDetailAdd. Here '@DetailID' reads
            // pio.DetailID for the Where clause.
            for (int i = 0; i < cmdParms.Length; i++)
            {
                string pName = cmdParms[i].ParameterName;
                string sName = pName.Replace("@", "");
                OleDbType dType = cmdParms[i].OleDbType;
                object val = pio.GetType().GetProperty(sName).GetValue(pio, null);
                switch (dType)
                {
                    case OleDbType.VarChar:
                        cmdParms[i].Value = val.ToString();
                        break;
                    case OleDbType.Integer:
                        cmdParms[i].Value = SafeConvert.ToInt32(val);
                        break;
                    case OleDbType.Decimal:
                        cmdParms[i].Value = SafeConvert.ToDecimal(val);
                        break;
                    case OleDbType.Date:
                        DateTime date1 =  SafeConvert.ToDateTime(val);
                        if (date1 == DateTime.MinValue)
                        {
                            cmdParms[i].Value = System.DBNull.Value;
                        }
                        else
                        {
                            cmdParms[i].Value = date1;
                        }
                        break;
                }
            }
            int rValue = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sqlString, cmdParms);
            return rValue;
        }

        /// <summary>
        /// 设备移动单审核
        /// </summary> 
        /// <param name="MoveID"></param>
        /// <returns></returns>
        public static int EquipMoveDetailExam(int MoveID)
        {
            // The header supplies DestDeptID. If no move has this ID, o is null and the first
            // detail throws at o.DestDeptID.
            EquipMoveObject o = EquipMoves.EquipMoveGetByMoveID(MoveID);
            EquipMoveDetailList list = EquipMoveDetailGetListByMoveID2(MoveID);

            // Each piece of equipment is reassigned by its own call in list order. An exception
            // partway through stops the loop with the earlier equipment already reassigned, and a
            // move with no details changes nothing.
            for (int i = 0; i < list.Count; i++)
            {
                EquipMoveDetailObject edo = list[i];
              
                //将设备移动转换为设备使用		                
                EquipInfos.EquipInfoUpdateDept(edo.EquipID, o.DestDeptID, edo.NewEquipUser);
            }

            return 1;
        }



        /// <summary>
 /// Delete　EquipMoveDetail  
 /// </summary>
 public static int EquipMoveDetailDelete(int DetailID)
 {
     // Removes one detail line only; the move header and the equipment record are left untouched.
     string sqlString = "Delete From EquipMoveDetail Where DetailID = @DetailID;";
     OleDbParameter[] cmdParms;
     int val;

     cmdParms = new OleDbParameter[] 
     { 
         new OleDbParameter("@DetailID", OleDbType.Integer) 
     };
     cmdParms[0].Value = DetailID;
     val = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sqlString, cmdParms);
     return val;
 }
      
    }
}
