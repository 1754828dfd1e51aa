/*
 * Reads and writes equipment repair records through OleDbHelper, always against
 * OleDbHelper.CONN_STRING. The single-record lookup and the list queries join EquipRepair to the
 * equipment, department and status tables. Add and edit copy same-named properties of an
 * EquipRepairObject into OLE DB parameters by reflection. Submit and process write Status values 2
 * and 9, and both the by-equipment list and the paged list return only Status 9 rows. The paged
 * list runs a count query first and uses that count to shorten the last page before it runs the
 * nested TOP query.
 */
using System;
using System.Data;
using System.Data.OleDb;
using IxsaZo.Portal.Facilities;
using IxsaZo.Portal.BizEntities;

namespace IxsaZo.Portal.DAC
{
    /// <summary>
    /// Holds no state: every method is static, builds its own SQL and parameter array, and leaves
    /// opening the connection to OleDbHelper.
    /// </summary>
    public class EquipRepairs
    {
        /// <summary>
        /// 根据ID获取设备故障登记
        /// </summary>
        /// <param name="RepairID"></param>
        /// <returns></returns>
        public static EquipRepairObject EquipRepairGetByRepairID(int RepairID)
        {
            // Stays null when no row matches, so callers must check for null before using the
            // result.
            EquipRepairObject pio = null;
            // Left joins keep the repair row even when its equipment, department or status row is
            // missing; the joined name columns are then null. The parentheses nest the joins so
            // that each one applies to the result of the one before.
            string sql = @"Select A.*,B.EquipName,B.EquipCode,C.DeptName,E.StatusName From ((EquipRepair A
                        Left Join EquipInfo B On (A.EquipID=B.EquipID))
                        Left Join SysDeptInfo C On (A.DeptID=C.DeptID))
                        Left Join EquipRepairStatus E On (A.Status=E.StatusID) Where RepairID=@RepairID ";
            //参数
            OleDbParameter[] sqlParams;

            // The OLE DB provider binds parameters by position, not by name, so this array must
            // follow the order of the placeholders in the SQL.
            sqlParams = new OleDbParameter[]{
                                                new OleDbParameter("@RepairID",OleDbType.Integer)};

            sqlParams[0].Value = RepairID;


            // Only the first row is read; the reader is disposed by the using block whether or not
            // a row was found.
            using (OleDbDataReader rdr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql, sqlParams))
            {
                if (rdr.Read())
                    pio = new EquipRepairObject(rdr);
            }

            return pio;
        }
        /// <summary>
        /// 获取设备故障登记
        /// </summary>
        /// <param name="EquipID"></param>
        /// <returns></returns>
        public static DataTable EquipRepairGetListByEquipID(int EquipID)
        {
            // Only rows with Status 9 are returned, which is the value EquipRepairProcess writes.
            string sql = @"Select A.*,B.EquipName,B.EquipCode,C.DeptName,E.StatusName From ((EquipRepair A
                                Left Join EquipInfo B On (A.EquipID=B.EquipID))
                                Left Join SysDeptInfo C On (A.DeptID=C.DeptID))
                                Left Join EquipRepairStatus E On (A.Status=E.StatusID) Where A.Status=9 And A.EquipID=@EquipID ";
            //参数
            OleDbParameter[] sqlParams;

            sqlParams = new OleDbParameter[]{
                                                new OleDbParameter("@EquipID",OleDbType.Integer)};

            sqlParams[0].Value = EquipID;


            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, sql, sqlParams);
            // Returns the first table of the DataSet, which has no rows when nothing matches.
            DataTable dt = ds.Tables[0];
            return dt;

        }

        /// <summary>
        /// 设备故障登记实现新增
        /// </summary>
        /// <param name="pio"></param>
        /// <returns></returns>
        public static int EquipRepairAdd(EquipRepairObject pio)
        {
            //SQL
            string sql = @"INSERT INTO EquipRepair(RepairDate,DeptID,EquipID,EquipPart,Symptom ,Repairman ,RepairmanPhone ,Status,UserID ,AddTime ,Remark)
                              VALUES(@RepairDate,@DeptID,@EquipID,@EquipPart,@Symptom ,@Repairman ,@RepairmanPhone ,@Status,@UserID ,@AddTime ,@Remark);";
            //参数
            OleDbParameter[] sqlParams;

            // The order here must match the column and VALUES order of the INSERT, because
            // parameters are bound by position. RepairID is absent, so the database supplies it.
            sqlParams = new OleDbParameter[]{
                                                new OleDbParameter("@RepairDate",OleDbType.Date),
                                                 new OleDbParameter("@DeptID",OleDbType.Integer),
                                                 new OleDbParameter("@EquipID",OleDbType.Integer),
                                                 new OleDbParameter("@EquipPart",OleDbType.VarChar),
                                                 new OleDbParameter("@Symptom",OleDbType.VarChar),
                                                 new OleDbParameter("@Repairman",OleDbType.VarChar),
                                                 new OleDbParameter("@RepairmanPhone",OleDbType.VarChar),
                                                 new OleDbParameter("@Status",OleDbType.Integer),
                                                 new OleDbParameter("@UserID",OleDbType.Integer),
                                                 new OleDbParameter("@AddTime",OleDbType.Date),                                                
                                                 new OleDbParameter("@Remark",OleDbType.VarChar)
                                            };

            // Each parameter name, minus its "@", must be the name of a public property on pio's
            // runtime type, because GetProperty looks the property up by that exact text.
            for (int i = 0; i < sqlParams.Length; i++)
            {
                string fieldName = sqlParams[i].ParameterName;
                string propertyInfoName = fieldName.Replace("@", "");
                OleDbType paramType = sqlParams[i].OleDbType;
                object propertyValue = pio.GetType().GetProperty(propertyInfoName).GetValue(pio, null);

                // The OleDbType chosen in the array decides how the property value is converted. A
                // type with no case leaves that parameter's Value unset.
                switch (paramType)
                {
                    case OleDbType.VarChar:
                        sqlParams[i].Value = propertyValue.ToString();
                        break;
                    case OleDbType.Integer:
                        sqlParams[i].Value = SafeConvert.ToInt32(propertyValue);
                        break;
                    case OleDbType.Decimal:
                        sqlParams[i].Value = SafeConvert.ToDecimal(propertyValue);
                        break;
                    case OleDbType.Date:
                        DateTime time = SafeConvert.ToDateTime(propertyValue);
                        // A DateTime equal to MinValue, which is what an unset DateTime holds, is
                        // written as a database NULL instead of a year-one date. For example, an
                        // object whose AddTime was never assigned stores NULL in AddTime.
                        if (time == DateTime.MinValue)
                        {
                            sqlParams[i].Value = DBNull.Value;
                        }
                        else
                        {
                            sqlParams[i].Value = time;
                        }
                        break;

                }
            }

            // Returns whatever OleDbHelper.ExecuteNonQuery reports for the INSERT; the new
            // RepairID is not read back.
            int result = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, sqlParams);

            return result;
        }
        /// <summary>
        /// 设备故障登记实现修改
        /// </summary>
        /// <param name="pio"></param>
        /// <returns></returns>
        public static int EquipRepairEdit(EquipRepairObject pio)
        {
            //SQL
            string sql = @"Update EquipRepair Set RepairDate=@RepairDate,DeptID=@DeptID,EquipID=@EquipID,EquipPart=@EquipPart,Symptom=@Symptom ,
                        Repairman=@Repairman ,RepairmanPhone=@RepairmanPhone ,Remark=@Remark Where RepairID= @RepairID;";
            //参数
            OleDbParameter[] sqlParams;

            // Edit leaves Status, UserID, AddTime and SubmitTime unchanged. RepairID comes last
            // because its placeholder is last in the statement, in the WHERE clause.
            sqlParams = new OleDbParameter[]{
                                                new OleDbParameter("@RepairDate",OleDbType.Date),
                                                new OleDbParameter("@DeptID",OleDbType.Integer),
                                                new OleDbParameter("@EquipID",OleDbType.Integer),
                                                new OleDbParameter("@EquipPart",OleDbType.VarChar),
                                                new OleDbParameter("@Symptom",OleDbType.VarChar),
                                                new OleDbParameter("@Repairman",OleDbType.VarChar),
                                                new OleDbParameter("@RepairmanPhone",OleDbType.VarChar),
                                                new OleDbParameter("@Remark",OleDbType.VarChar),
                                                new OleDbParameter("@RepairID",OleDbType.Integer)};

            // Uses the same reflection mapping as the add method, so pio.RepairID must hold the id
            // of an existing record, or the UPDATE changes no row.
            for (int i = 0; i < sqlParams.Length; i++)
            {
                string fieldName = sqlParams[i].ParameterName;
                string propertyInfoName = fieldName.Replace("@", "");
                OleDbType paramType = sqlParams[i].OleDbType;
                object propertyValue = pio.GetType().GetProperty(propertyInfoName).GetValue(pio, null);

                switch (paramType)
                {
                    case OleDbType.VarChar:
                        sqlParams[i].Value = propertyValue.ToString();
                        break;
                    case OleDbType.Integer:
                        sqlParams[i].Value = SafeConvert.ToInt32(propertyValue);
                        break;
                    case OleDbType.Decimal:
                        sqlParams[i].Value = SafeConvert.ToDecimal(propertyValue);
                        break;
                    case OleDbType.Date:
                        // As in the add method, a MinValue date is stored as NULL, so an edit can
                        // clear RepairDate.
                        DateTime time = SafeConvert.ToDateTime(propertyValue);
                        if (time == DateTime.MinValue)
                        {
                            sqlParams[i].Value = DBNull.Value;
                        }
                        else
                        {
                            sqlParams[i].Value = time;
                        }
                        break;

                }
            }

            int result = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, sqlParams);

            return result;
        }

        /// <summary>
        /// 设备故障登记提交主管部门
        /// </summary>
        /// <param name="RepairID"></param>
        /// <returns></returns>
        public static int EquipRepairSubmit(int RepairID)
        {
            //SQL
            string sql = @"Update EquipRepair Set SubmitTime=@SubmitTime,Status=@Status  Where RepairID= @RepairID;";
            //参数
            OleDbParameter[] sqlParams;

            sqlParams = new OleDbParameter[]{
                                                new OleDbParameter("@SubmitTime",OleDbType.Date),                                                
                                                 new OleDbParameter("@Status",OleDbType.Integer),                                                
                                                 new OleDbParameter("@RepairID",OleDbType.Integer)};

            // The three values are set by index in the SQL's placeholder order: the local current
            // time for SubmitTime, Status 2, and the record id.
            sqlParams[0].Value = DateTime.Now;
            sqlParams[1].Value = 2;
            sqlParams[2].Value = RepairID;
            // A RepairID that matches no row updates nothing; the method does not check the
            // record's current Status first.
            int result = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, sqlParams);

            return result;
        }
        /// <summary>
        /// 设备故障登记处理
        /// </summary>
        /// <param name="RepairID"></param>
        /// <returns></returns>
        public static int EquipRepairProcess(int RepairID, string CauseOfFailure,
            string TreatmentMeasures, string Conclusion, string RemainingProblems, string ProcessingMan,
            string Remark)
        {
            //SQL
            string sql = @"Update EquipRepair Set CauseOfFailure=@CauseOfFailure,TreatmentMeasures=@TreatmentMeasures,Conclusion=@Conclusion,
                RemainingProblems=@RemainingProblems, ProcessingMan=@ProcessingMan,ProcessingTime=@ProcessingTime,Status=9,Remark=@Remark Where RepairID= @RepairID;";
            //参数
            OleDbParameter[] sqlParams;

            // Status is written as the literal 9 inside the SQL, so it has no parameter and the
            // eight parameters follow the remaining placeholders in order.
            sqlParams = new OleDbParameter[]{
                                                new OleDbParameter("@CauseOfFailure",OleDbType.VarChar), 
                                                 new OleDbParameter("@TreatmentMeasures",OleDbType.VarChar), 
                                                 new OleDbParameter("@Conclusion",OleDbType.VarChar), 
                                                 new OleDbParameter("@RemainingProblems",OleDbType.VarChar), 
                                                 new OleDbParameter("@ProcessingMan",OleDbType.VarChar), 
                                                 new OleDbParameter("@ProcessingTime",OleDbType.Date), 
                                                 new OleDbParameter("@Remark",OleDbType.VarChar), 
                                                new OleDbParameter("@RepairID",OleDbType.Integer)};
            // The string arguments go to the parameters as given, with no conversion.
            sqlParams[0].Value = CauseOfFailure;
            sqlParams[1].Value = TreatmentMeasures;
            sqlParams[2].Value = Conclusion;
            sqlParams[3].Value = RemainingProblems;
            sqlParams[4].Value = ProcessingMan;
            // ProcessingTime is taken from the server's local clock at the moment of the call, not
            // from the caller.
            sqlParams[5].Value = DateTime.Now;
            sqlParams[6].Value = Remark;
            sqlParams[7].Value = RepairID;

            int result = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, sqlParams);

            return result;
        }


        /// <summary>
        /// 实现删除
        /// </summary>
        /// <param name="RepairID"></param>
        /// <returns></returns>
        public static int EquipRepairDelete(int RepairID)
        {
            //SQL
            string sql = "Delete From EquipRepair Where RepairID = @RepairID;";
            //参数
            OleDbParameter[] sqlParams;

            // Removes the row outright; this method does not check Status and does not touch the
            // equipment, department or status tables.
            sqlParams = new OleDbParameter[]{
                                                new OleDbParameter("@RepairID",OleDbType.Integer)};
            sqlParams[0].Value = RepairID;

            int result = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, sqlParams);

            return result;
        }

        /// <summary>
        /// Returns all matching rows without paging; both filters are optional.
        /// </summary>
        public static DataTable EquipRepairGetList(int Status,string Key)
        {
            // "2>1" is always true, so every added filter can begin with "And" whether or not
            // another filter came before it.
            string sql = @"Select A.*,B.EquipName,B.EquipCode,C.DeptName,E.StatusName From ((EquipRepair A
                        Left Join EquipInfo B On (A.EquipID=B.EquipID))
                        Left Join SysDeptInfo C On (A.DeptID=C.DeptID))
                        Left Join EquipRepairStatus E On (A.Status=E.StatusID) Where 2>1 {0} ";
            string swhere = "";
            OleDbParameter[] keyParams = null;

            if (Status > 0) {
                // Status is an int formatted straight into the SQL. Zero or a negative value adds
                // no status filter; Status 2 adds " And A.Status = 2 ".
                swhere += string.Format(" And A.Status = {0} ",Status);
            }

            // A null Key is not equal to "", so it also takes this branch; KeyParams then builds
            // the pattern "%%".
            if (Key != "") {
                swhere += @" And ((B.EquipName like @Key0) or (B.EquipCode like @Key1) 
                or (B.PY like @Key2)) ";
                // Three parameters, because the clause has three placeholders, @Key0 to @Key2; all
                // three hold the same pattern.
                keyParams = KeyParams(Key, 3);
            }
            sql = string.Format(sql,swhere);
            // keyParams stays null when no key filter was added, so no parameters are bound.
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, sql, keyParams);
            DataTable dt = ds.Tables[0];
            return dt;
        }

        /// <summary>
        /// rowCount receives the total number of matches across all pages. pageNo counts from 1.
        /// </summary>
        public static DataTable EquipRepairGetList(out int rowCount, int pageNo, int pageSize,int EquipID,int DeptID,string Key)
        {
            int firstIndexInPage = (pageNo - 1) * pageSize;/** 当前页起始索引（从0开始） ***/
            int limitIndex = pageNo * pageSize;/***数据库所需索引*****/

            // The inner TOP takes the first pageNo*pageSize rows by RepairID descending. The outer
            // TOP keeps the last pageSize of those by reversing the order, or on the last page the
            // rows left after the pages before. Example: with pageNo 3 and pageSize 10, this gives
            // rows 21–30 of the descending order, returned in ascending RepairID order.
            string sql = @"Select A.*,B.EquipName,B.EquipCode,C.DeptName,E.StatusName From ((
                                (SELECT TOP @PageSize * FROM 
                                (SELECT TOP @totalCount * FROM EquipRepair Where Status = 9 {0} ORDER BY RepairID DESC) 
                                ORDER BY RepairID ) A
                                Left Join EquipInfo B On (A.EquipID=B.EquipID))
                                Left Join SysDeptInfo C On (A.DeptID=C.DeptID))
                                Left Join EquipRepairStatus E On (A.Status=E.StatusID) ";
            // EquipID and DeptID are not prefixed with a table alias because swhere goes inside
            // the subquery over EquipRepair alone.
            string swhere = "";
            bool hasKey = false;

            if (EquipID > 0)
            {
                // Both ids are formatted into the SQL as integers; zero or a negative value means
                // no filter on that column.
                swhere += string.Format(" And EquipID = {0} ", EquipID);
            }

            if (DeptID > 0)
            {
                swhere += string.Format(" And DeptID = {0} ", DeptID);
            }

           
            if (Key != "")
            {
                // Four placeholders here, against three in the unpaged list, so KeyParams is
                // called with 4 below. This search looks at the repair's own text columns rather
                // than the equipment's name or code.
                swhere += @" And ((EquipPart like @Key0) or (Symptom like @Key1) 
                or (Repairman like @Key2)  or (CauseOfFailure like @Key3) ) ";
                hasKey = true;
            }

            // The filter is placed inside the innermost SELECT, so rows are filtered before TOP
            // counts them.
            sql = string.Format(sql, swhere);

            // The count reuses the same filter without TOP, so it counts every match across all
            // pages. It runs first, so that the last page takes only the rows that are left.
            string countSql = @"Select Count(*) As iCount from EquipRepair 
                            Where Status = 9 {0} ";
            countSql = string.Format(countSql, swhere);
            rowCount = 0;
            // A new parameter array is built because parameter objects already added to one
            // command cannot be added to another one.
            using (OleDbDataReader odr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING,
                CommandType.Text, countSql, hasKey ? KeyParams(Key, 4) : null))
            {
                // The count query returns a single row; FieldLoader copies its iCount column into
                // rowCount.
                while (odr.Read())
                {
                    FieldLoader fl = new FieldLoader(odr);
                    fl.LoadInt32("iCount", ref rowCount);
                }
            }
            // Shortens only a partly filled last page. Example: rowCount 25, pageNo 3, pageSize 10
            // gives firstIndexInPage 20 and limitIndex 30; 25 lies between them, so pageSize
            // becomes 5 and the outer TOP takes rows 21 to 25. When rowCount equals limitIndex the
            // page is full and nothing changes; when rowCount is 20 or less, pageSize stays 10.
            if (rowCount > firstIndexInPage && rowCount < limitIndex)
                pageSize = rowCount - firstIndexInPage;

            // The two TOP values are placed into the SQL as integer text instead of being bound,
            // so only the @Key placeholders remain as parameters.
            sql = sql.Replace("@PageSize", pageSize.ToString());
            sql = sql.Replace("@totalCount", limitIndex.ToString());
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, sql, hasKey ? KeyParams(Key, 4) : null);
            // Rows come back in ascending RepairID order, because the outer query reverses the
            // inner descending order.
            DataTable dt = ds.Tables[0];
            return dt;
        }

        private static OleDbParameter[] KeyParams(string Key, int count)
        {
            OleDbParameter[] keyParams = new OleDbParameter[count];
            for (int i = 0; i < count; i++)
            {
                keyParams[i] = new OleDbParameter("@Key" + i, OleDbType.VarChar);
                // The pattern wraps Key in "%" so that LIKE matches it anywhere in the column. For
                // example, Key "pump" becomes "%pump%". Any % or _ typed inside Key still acts as
                // a wildcard.
                keyParams[i].Value = "%" + Key + "%";
            }
            return keyParams;
        }

    }
}
