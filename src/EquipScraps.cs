/*
 * Reads and writes equipment scrap records in the EquipScrap table through OleDbHelper, with
 * static methods that each build one SQL text and its OleDbParameter array. Reads left-join
 * EquipInfo, SysDeptInfo and EquipScrapStatus to add equipment name and code, department name and
 * status name. The Status column gets numeric values from these methods: EquipScrapAdd stores
 * whatever the object carries, EquipScrapSubmit writes 2, EquipScrapReturn writes 1, and
 * EquipScrapProcess and EquipScrapExam write 9, the value the by-equipment and paged lists filter
 * on. EquipScrapExam also reads the record back to set its equipment's status in EquipInfo.
 */
using System;
using System.Data;
using System.Data.OleDb;
using IxsaZo.Portal.Facilities;
using IxsaZo.Portal.BizEntities;

namespace IxsaZo.Portal.DAC
{
    /// <summary>
    /// 报废管理数据访问类
    /// </summary>
    public class EquipScraps
    {
        /// <summary>
        /// 获取某个报废单信息
        /// </summary>
        /// <returns>报废单信息</returns>
        public static EquipScrapObject EquipScrapGetByScrapID(int ScrapID)
        {
            // Stays null when no row has this ScrapID, so callers get null rather than an empty
            // object.
            EquipScrapObject dto = null;
            // The left joins keep the scrap row even when the equipment, department or status row
            // is missing; the joined name columns are then null.
            string strSql = @"Select A.*,B.EquipName,B.EquipCode,C.DeptName,E.StatusName From ((EquipScrap A
                        Left Join EquipInfo B On (A.EquipID=B.EquipID))
                        Left Join SysDeptInfo C On (A.DeptID=C.DeptID))
                        Left Join EquipScrapStatus E On (A.Status=E.StatusID) Where ScrapID=@ScrapID ";

            OleDbParameter[] param = new OleDbParameter[] {
                    new OleDbParameter("@ScrapID", OleDbType.Integer)};
            param[0].Value = ScrapID;

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, strSql, param))
            {
                // Only the first row is read; ScrapID is expected to pick at most one record.
                if (dr.Read())
                    dto = new EquipScrapObject(dr);
            }
            return dto;
        }

        /// <summary>
        /// 获取某设备已报废的记录
        /// </summary>
        /// <returns>报废记录</returns>
        public static DataTable EquipScrapGetListByEquipID(int EquipID)
        {
            // Only records with Status 9 are returned, the value EquipScrapProcess and
            // EquipScrapExam write.
            string strSql = @"Select A.*,B.EquipName,B.EquipCode,C.DeptName,E.StatusName From ((EquipScrap A
                        Left Join EquipInfo B On (A.EquipID=B.EquipID))
                        Left Join SysDeptInfo C On (A.DeptID=C.DeptID))
                        Left Join EquipScrapStatus E On (A.Status=E.StatusID) Where A.Status=9 And A.EquipID=@EquipID ";

            OleDbParameter[] param = new OleDbParameter[] { 
                new OleDbParameter("@EquipID", OleDbType.Integer)};
            param[0].Value = EquipID;

            // An equipment with no matching records gives an empty table, not null.
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSql, param);
            DataTable dt = ds.Tables[0];

            return dt;
        }

        /// <summary>
        /// 添加报废记录
        /// </summary>
        /// <param name="pio">设备报废实物体</param>
        public static int EquipScrapAdd(EquipScrapObject pio)
        {
            // Status, UserID and AddTime come from the object as set by the caller; nothing here
            // defaults them.
            string strSql = @"INSERT INTO EquipScrap(ScrapDate,DeptID,EquipID,ScrapTitle ,Status,UserID ,AddTime ,Remark)
                              VALUES(@ScrapDate,@DeptID,@EquipID,@ScrapTitle ,@Status,@UserID ,@AddTime ,@Remark);";

            // OleDbCommand binds text-command parameters by position, not by name, so this array
            // must follow the order of the placeholders in the SQL above.
            OleDbParameter[] param = new OleDbParameter[] {
					new OleDbParameter("@ScrapDate", OleDbType.Date),
					new OleDbParameter("@DeptID", OleDbType.Integer),
					new OleDbParameter("@EquipID", OleDbType.Integer),
					new OleDbParameter("@ScrapTitle", OleDbType.VarChar),
					new OleDbParameter("@Status", OleDbType.Integer),
					new OleDbParameter("@UserID", OleDbType.Integer),
					new OleDbParameter("@AddTime", OleDbType.Date),
					new OleDbParameter("@Remark", OleDbType.VarChar)};

            // Each value is read by reflection: the parameter name without its "@" must be a
            // public property name of EquipScrapObject, and the declared OleDbType picks the
            // conversion.
            for (int i = 0; i < param.Length; i++)
            {
                string strPName = param[i].ParameterName;
                string strFName = strPName.Replace("@", "");
                OleDbType dbType = param[i].OleDbType;
                // For example "@ScrapDate" becomes "ScrapDate", and that property's value is
                // fetched from pio.
                object obj = pio.GetType().GetProperty(strFName).GetValue(pio, null);
                switch (dbType)
                {
                    case OleDbType.VarChar:
                        param[i].Value = obj.ToString();
                        break;
                    case OleDbType.Integer:
                        param[i].Value = SafeConvert.ToInt32(obj);
                        break;
                    case OleDbType.Decimal:
                        param[i].Value = SafeConvert.ToDecimal(obj);
                        break;
                    // A date that converts to DateTime.MinValue is treated as not set and stored
                    // as a database null instead of year 1.
                    case OleDbType.Date:
                        DateTime tmpDt = SafeConvert.ToDateTime(obj);
                        if (tmpDt == DateTime.MinValue)
                        {
                            param[i].Value = DBNull.Value;
                        }
                        else
                        {
                            param[i].Value = tmpDt;
                        }
                        break;
                }
            }

            // Returns what OleDbHelper.ExecuteNonQuery reports for the insert.
            int iResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, strSql, param);
            return iResult;
        }

        /// <summary>
        /// 修改报废记录
        /// </summary>
        /// <param name="pio">设备报废实物体</param>
        public static int EquipScrapEdit(EquipScrapObject pio)
        {
            // Only the title, date, department, equipment and remark change; Status, UserID and
            // AddTime are left as they were.
            string strSql = @"Update EquipScrap Set ScrapDate=@ScrapDate,DeptID=@DeptID,EquipID=@EquipID,ScrapTitle=@ScrapTitle,Remark=@Remark Where ScrapID= @ScrapID;";

            // Same positional rule as in EquipScrapAdd: ScrapID is last because the WHERE clause
            // comes after the SET list, and the same reflection loop fills all six values from
            // pio.
            OleDbParameter[] param = new OleDbParameter[] {
					new OleDbParameter("@ScrapDate", OleDbType.Date),
					new OleDbParameter("@DeptID", OleDbType.Integer),
					new OleDbParameter("@EquipID", OleDbType.Integer),
					new OleDbParameter("@ScrapTitle", OleDbType.VarChar),
					new OleDbParameter("@Remark", OleDbType.VarChar),
					new OleDbParameter("@ScrapID", OleDbType.Integer)};

            for (int i = 0; i < param.Length; i++)
            {
                string strPName = param[i].ParameterName;
                string strFName = strPName.Replace("@", "");
                OleDbType dbType = param[i].OleDbType;
                object obj = pio.GetType().GetProperty(strFName).GetValue(pio, null);
                switch (dbType)
                {
                    case OleDbType.VarChar:
                        param[i].Value = obj.ToString();
                        break;
                    case OleDbType.Integer:
                        param[i].Value = SafeConvert.ToInt32(obj);
                        break;
                    case OleDbType.Decimal:
                        param[i].Value = SafeConvert.ToDecimal(obj);
                        break;
                    case OleDbType.Date:
                        DateTime tmpDt = SafeConvert.ToDateTime(obj);
                        if (tmpDt == DateTime.MinValue)
                        {
                            param[i].Value = DBNull.Value;
                        }
                        else
                        {
                            param[i].Value = tmpDt;
                        }
                        break;
                }
            }

            int iResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, strSql, param);
            return iResult;
        }

        /// <summary>
        /// 设备报废单提交
        /// </summary>
        /// <param name="ScrapID">报废单ID</param>
        /// <returns></returns>
        public static int EquipScrapSubmit(int ScrapID)
        {
            // Submitting stamps the current time and sets Status to 2 for this record.
            string strSql = @"Update EquipScrap Set SubmitTime=@SubmitTime,Status=@Status  Where ScrapID= @ScrapID;";

            OleDbParameter[] param = new OleDbParameter[] {
					new OleDbParameter("@SubmitTime", OleDbType.Date),
					new OleDbParameter("@Status", OleDbType.Integer),
					new OleDbParameter("@ScrapID", OleDbType.Integer)};

            param[0].Value = DateTime.Now;
            // The status value is written as a literal; it is the same value the
            // EquipScrapGetList(Status, Key) filter would match with Status=2.
            param[1].Value = 2;
            param[2].Value = ScrapID;

            int iResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, strSql, param);
            return iResult;
        }

        /// <summary>
        /// 设备报废处理
        /// </summary>
        /// <param name="ScrapID">报废单ID</param>
        /// <param name="CauseOfFailure">故障原因</param>
        /// <param name="TreatmentMeasures">处理措施</param>
        /// <param name="Conclusion">报修结论</param>
        /// <param name="RemainingProblems">遗留问题</param>
        /// <param name="ProcessingMan">报废处理人</param>
        /// <returns></returns>
        public static int EquipScrapProcess(int ScrapID, string CauseOfFailure, string TreatmentMeasures, string Conclusion,
                 string RemainingProblems, string ProcessingMan, string Remark)
        {
            // Status=9 is literal SQL rather than a parameter, so it takes no slot in the
            // parameter array below.
            string strSql = @"Update EquipScrap Set CauseOfFailure=@CauseOfFailure,TreatmentMeasures=@TreatmentMeasures,Conclusion=@Conclusion,
                RemainingProblems=@RemainingProblems, ProcessingMan=@ProcessingMan,ProcessingTime=@ProcessingTime,Status=9,Remark=@Remark Where ScrapID= @ScrapID;";

            // Order follows the placeholders in the SQL: five texts, the processing time, Remark,
            // then ScrapID for the WHERE clause.
            OleDbParameter[] param = new OleDbParameter[] {
					new OleDbParameter("@CauseOfFailure", OleDbType.VarChar),
					new OleDbParameter("@TreatmentMeasures", OleDbType.VarChar),
					new OleDbParameter("@Conclusion", OleDbType.VarChar),
					new OleDbParameter("@RemainingProblems", OleDbType.VarChar),
                    new OleDbParameter("@ProcessingMan", OleDbType.VarChar),
					new OleDbParameter("@ProcessingTime", OleDbType.Date),
                    new OleDbParameter("@Remark", OleDbType.VarChar),
					new OleDbParameter("@ScrapID", OleDbType.Integer)};

            param[0].Value = CauseOfFailure;
            param[1].Value = TreatmentMeasures;
            param[2].Value = Conclusion;
            param[3].Value = RemainingProblems;
            param[4].Value = ProcessingMan;
            param[5].Value = DateTime.Now;
            param[6].Value = Remark;
            param[7].Value = ScrapID;

            int iResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, strSql, param);
            return iResult;
        }

        /// <summary>
        /// 删除报废单
        /// </summary>
        /// <param name="ScrapID">报废单ID</param>
        /// <returns></returns>
        public static int EquipScrapDelete(int ScrapID)
        {
            // Removes the record outright; no status check is made first.
            string strSql = @"Delete From EquipScrap Where ScrapID = @ScrapID;";

            OleDbParameter[] param=new OleDbParameter[]{
                      new OleDbParameter("@ScrapID",OleDbType.Integer)};

            param[0].Value = ScrapID;

            int iResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, strSql, param);
            return iResult;
        }

        /// <summary>
        /// Approves a scrap record: marks it Status 9 with the examiner and time, then sets the
        /// status of its equipment in EquipInfo to 4.
        /// </summary>
        public static int EquipScrapExam(int ScrapID, int ExamUserID)
        {
            // Parameter order matches the placeholders: ExamUserID, ExamTime, then ScrapID.
            string strSql = @"Update EquipScrap Set Status=9,ExamUserID=@ExamUserID,ExamTime=@ExamTime Where ScrapID = @ScrapID;";

            OleDbParameter[] param=new OleDbParameter[]{
                     new OleDbParameter("@ExamUserID",OleDbType.Integer),
                     new OleDbParameter("@ExamTime",OleDbType.Date),
                     new OleDbParameter("@ScrapID",OleDbType.Integer)};

            param[0].Value = ExamUserID;
            param[1].Value = DateTime.Now;
            param[2].Value = ScrapID;

            int iResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, strSql, param);

            // The EquipID is read back through EquipScrapGetByScrapID after the first update, and
            // written into the SQL text as a number.
            strSql = string.Format("Update EquipInfo Set Status = 4 Where EquipID = {0}", 
                EquipScrapGetByScrapID(ScrapID).EquipID);

            iResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, strSql, param);

            // Only the count from the EquipInfo update is returned; the first update's count is
            // overwritten.
            return iResult;

        }

        /// <summary>
        /// 报废驳回
        /// </summary>
        /// <param name="ScrapID">报废单ID</param>
        /// <param name="ExamUserID">审核人ID</param>
        /// <returns></returns>
        public static int EquipScrapReturn(int ScrapID, int ExamUserID)
        {
            // Rejection resets Status to 1 and records who rejected it and when, using the same
            // exam columns as approval.
            string strSql = @"Update EquipScrap Set Status=1,ExamUserID=@ExamUserID,ExamTime=@ExamTime Where ScrapID = @ScrapID;";

            OleDbParameter[] param = new OleDbParameter[]{
                     new OleDbParameter("@ExamUserID",OleDbType.Integer),
                     new OleDbParameter("@ExamTime",OleDbType.Date),
                     new OleDbParameter("@ScrapID",OleDbType.Integer)};

            param[0].Value = ExamUserID;
            param[1].Value = DateTime.Now;
            param[2].Value = ScrapID;

            int iResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, strSql, param);

            return iResult;
        }

        /// <summary>
        /// Lists scrap records of any status, with an optional status and keyword filter.
        /// </summary>
        public static DataTable EquipScrapGetList(int Status,string Key)
        {
            // "Where 2>1" is always true, so every optional condition can be appended as " And
            // ...".
            string strSql = @"Select A.*,B.EquipName,B.EquipCode,C.DeptName,E.StatusName From ((EquipScrap A
                        Left Join EquipInfo B On (A.EquipID=B.EquipID))
                        Left Join SysDeptInfo C On (A.DeptID=C.DeptID))
                        Left Join EquipScrapStatus E On (A.Status=E.StatusID) Where 2>1 {0} ";

            string strWhere = "";
            OleDbParameter[] param = null;

            // A Status of 0 or below adds no status filter, so all statuses are listed.
            if (Status > 0)
            {
                strWhere += string.Format(" And A.Status = {0} ", Status);
            }

            // An empty Key adds no keyword filter and no parameters; a null Key passes this check
            // and becomes the pattern "%%".
            if (Key != "")
            {
                strWhere += @" And ((B.EquipName like @Key1) or (B.EquipCode like @Key2) 
                or (B.PY like @Key3)) ";
                // Three parameters are created because the clause above has three LIKE
                // placeholders, bound in order.
                param = CreateKeyParams(Key);
            }

            strSql = string.Format(strSql, strWhere);

            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSql, param);
            DataTable dt = ds.Tables[0];
            return dt;
        }

        /// <summary>
        /// Returns one page of Status 9 records, filtered by equipment, department and keyword, and
        /// gives the full match count through rowCount.
        /// </summary>
        public static DataTable EquipScrapGetList(out int rowCount, int pageNo, int pageSize, int EquipID, int DeptID, string Key)
        {
            // pageNo starts at 1. For example, pageNo=3 and pageSize=10 give an inner TOP 30
            // sorted by ScrapID descending. From those, the outer TOP 10 in ascending order takes
            // the last ten of the thirty; on the last page it takes only the rows that are left.
            int startRow = (pageNo - 1) * pageSize;
            // recordCount is the number of rows through the end of the requested page, used as the
            // inner TOP.
            int recordCount = pageNo * pageSize;

            // @PageSize and @totalCount are not bound as parameters; they are replaced by numbers
            // in the text before the query runs, so only the keyword parameters are bound.
            string strSql = @"Select A.*,B.EquipName,B.EquipCode,C.DeptName,E.StatusName From ((
                                (SELECT TOP @PageSize * FROM 
                                (SELECT TOP @totalCount * FROM EquipScrap Where Status = 9 {0} ORDER BY ScrapID DESC) 
                                ORDER BY ScrapID ) A
                                Left Join EquipInfo B On (A.EquipID=B.EquipID))
                                Left Join SysDeptInfo C On (A.DeptID=C.DeptID))
                                Left Join EquipScrapStatus E On (A.Status=E.StatusID) ";

            // The same filter text goes into both the inner page query and the count query, so the
            // count matches the rows being paged.
            string strWhere = "";

            if (EquipID > 0)
            {
                strWhere += string.Format(" And EquipID = {0} ", EquipID);
            }

            if (DeptID > 0)
            {
                strWhere += string.Format(" And DeptID = {0} ", DeptID);
            }

            // Unlike the other list, the keyword is matched against the scrap record's own text
            // columns, and four LIKE placeholders are used, so four parameters are created.
            if (Key != "")
            {
                strWhere += @" And ((ScrapTitle like @Key1) or (Remark like @Key2) 
                or (ProcessingMan like @Key3)  or (CauseOfFailure like @Key4) ) ";
            }

            strSql = string.Format(strSql, strWhere);

            // The count uses no joins, so it counts EquipScrap rows only, with the same filter.
            string countSql = @"Select Count(*) As iCount from EquipScrap 
                            Where Status = 9 {0} ";

            countSql = string.Format(countSql, strWhere);

            // rowCount stays 0 if the count query returns no row.
            rowCount = 0;
            // A fresh parameter array is made here and again for the page query, since each
            // command gets its own parameter objects.
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, countSql,
                Key != "" ? CreateKeyParams(Key, 4) : null))
            {
                while (dr.Read())
                {
                    FieldLoader loader = new FieldLoader(dr);

                    loader.LoadInt32("iCount", ref rowCount);
                }
            }
            // Shrinks the outer TOP on a partly filled last page: with rowCount=25, pageNo=3 and
            // pageSize=10, startRow is 20 and recordCount 30, so pageSize becomes 5 and the outer
            // TOP picks the five oldest of the 25 rows rather than ten that would overlap page 2.
            if (rowCount > startRow && rowCount < recordCount)
                pageSize = rowCount - startRow;

            // Replacement must happen after the adjustment above so the reduced page size reaches
            // the SQL.
            strSql = strSql.Replace("@PageSize", pageSize.ToString());
            strSql = strSql.Replace("@totalCount", recordCount.ToString());

            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSql,
                Key != "" ? CreateKeyParams(Key, 4) : null);
            DataTable dt = ds.Tables[0];
            return dt;
        }

        /// <summary>
        /// Builds the three keyword parameters used by EquipScrapGetList(Status, Key).
        /// </summary>
        private static OleDbParameter[] CreateKeyParams(string Key)
        {
            return CreateKeyParams(Key, 3);
        }

        private static OleDbParameter[] CreateKeyParams(string Key, int count)
        {
            OleDbParameter[] param = new OleDbParameter[count];
            for (int i = 0; i < param.Length; i++)
            {
                param[i] = new OleDbParameter("@Key" + (i + 1), OleDbType.VarChar);
                // Wraps the key in % on both sides so LIKE matches it anywhere in the column; for
                // example "pump" becomes "%pump%".
                param[i].Value = "%" + Key + "%";
            }
            return param;
        }
    }
}
