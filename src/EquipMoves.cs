/*
 * Manages equipment move records in EquipMove, together with their lines in EquipMoveDetail,
 * through OleDbHelper. A move is inserted with Status 1; EquipMoveSubmit sets Status 2 and stamps
 * SubmitTime; EquipMoveReturn puts it back to 1 with SubmitTime cleared. EquipMoveExam records the
 * reviewer and sets Status 9 after calling EquipMoveDetails.EquipMoveDetailExam. The list queries
 * join department, user and status names onto each move, and most of them keep only Status 9 rows.
 * Search text goes through KeyParameters as %Key% LIKE parameters, while integer filters are
 * formatted straight into the SQL text.
 */
using System;
using System.Data;
using System.Data.OleDb;
using IxsaZo.Portal.Facilities;
using IxsaZo.Portal.BizEntities;

namespace IxsaZo.Portal.DAC
{
    /// <summary>
    /// Has no fields, and every method is static and builds its own SQL and parameters, so calls
    /// share nothing but the database.
    /// </summary>
    public class EquipMoves
    {
        /// <summary>
        /// 获取转移信息
        /// </summary>
        /// <param name="MoveID">转移ID</param>
        /// <returns>转移实体</returns>
        public static EquipMoveObject EquipMoveGetByMoveID( int MoveID)
        {
            // Stays null when no move has this MoveID.
            EquipMoveObject pio = null;

            string strSQL = @"Select * From EquipMove Where MoveID=@MoveID ";
            OleDbParameter[] parameters = { 
                                          new OleDbParameter("@MoveID", OleDbType.Integer)
                                         };
            parameters[0].Value = MoveID;

            using (OleDbDataReader dr =
                OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text,
                strSQL, parameters))
            {

                if (dr.Read())
                    pio = new EquipMoveObject(dr);
            }
            return pio;
        }

        /// <summary>
        /// 获取最新获取的ID
        /// </summary>
        /// <returns></returns>
        public static int GetNewID()
        {
            // Stays 0 unless the loader sets it from the ID column. An aggregate with no GROUP BY
            // yields a single row, so the loop body runs once.
            int iID = 0;

            // Returns the highest MoveID in the table.
            string strSQL = "Select Max(MoveID) As ID From EquipMove ";

            using (OleDbDataReader dr =
              OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text,
              strSQL, null))
            {
                while (dr.Read())
                {
                    FieldLoader fl = new FieldLoader(dr);
                    fl.LoadInt32("ID", ref iID);
                }
            }

            return iID;
        }

        /// <summary>
        /// 生成关键字查询参数
        /// </summary>
        /// <param name="Key">关键字</param>
        /// <param name="count">参数个数</param>
        /// <returns></returns>
        private static OleDbParameter[] KeyParameters(string Key, int count)
        {
            // Each call builds new parameters named @Key0, @Key1 and so on, all holding the same
            // pattern; for Key "pump" and count 2, both values are "%pump%". Several are needed
            // because OLE DB binds by position, so each LIKE placeholder in the SQL needs its own
            // entry, in order.
            OleDbParameter[] parameters = new OleDbParameter[count];
            for (int i = 0; i < count; i++)
            {
                parameters[i] = new OleDbParameter("@Key" + i, OleDbType.VarChar);
                parameters[i].Value = "%" + Key + "%";
            }
            return parameters;
        }

        /// <summary>
        /// 添加转移信息
        /// </summary>
        /// <param name="pio"></param>
        /// <returns></returns>
        public static int EquipMoveAdd(EquipMoveObject pio)
        {
            // Status is written as the literal 1 rather than a parameter, so every new move starts
            // in that state whatever pio.Status holds; SubmitTime and the exam columns are left
            // unset.
            string strSQL = @"INSERT INTO EquipMove(MoveDate ,MoveTitle ,SourceDeptID ,DestDeptID ,UserID ,Status,AddTime ,Remark )
                              VALUES(@MoveDate ,@MoveTitle ,@SourceDeptID ,@DestDeptID ,@UserID ,1,@AddTime ,@Remark );";

            // The order follows the VALUES placeholders, which OLE DB binds positionally; the
            // literal 1 for Status takes no slot.
            OleDbParameter[] parameters = { 
                                          new OleDbParameter("@MoveDate", OleDbType.Date), 
                                          new OleDbParameter("@MoveTitle", OleDbType.VarChar),								
                                          new OleDbParameter("@SourceDeptID",OleDbType.Integer),
                                          new OleDbParameter("@DestDeptID",OleDbType.Integer),
                                          new OleDbParameter("@UserID",OleDbType.Integer),
                                          new OleDbParameter("@AddTime", OleDbType.Date), 
					                      new OleDbParameter("@Remark",OleDbType.VarChar)
                                         };

            #region 参数赋值
            for (int i = 0; i < parameters.Length; i++)
            {
                string strParam = parameters[i].ParameterName;

                string strProp = strParam.Replace("@", "");
                OleDbType para = parameters[i].OleDbType;

                // The same reflection rule applies here: the name without "@" must be a public
                // property of EquipMoveObject, or GetProperty returns null and the call throws.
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
                        // A MoveDate or AddTime that converts to DateTime.MinValue is stored as
                        // NULL.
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

            // The caller receives the new move's id, read on the connection that inserted it.
            int iResult = OleDbHelper.ExecuteInsert(OleDbHelper.CONN_STRING,
                CommandType.Text, strSQL, parameters);
            return iResult;
        }

        /// <summary>
        /// 修改转移信息
        /// </summary>
        /// <param name="pio"></param>
        /// <returns></returns>
        public static int EquipMoveEdit(EquipMoveObject pio)
        {
            // Status, UserID, AddTime, SubmitTime and the exam columns are not touched, so editing
            // leaves the move in its current state.
            string strSQL = @"Update EquipMove Set MoveDate=@MoveDate ,MoveTitle=@MoveTitle ,SourceDeptID=@SourceDeptID ,DestDeptID=@DestDeptID,Remark=@Remark Where MoveID= @MoveID;";

            // @MoveID is last, matching its place after the SET list, since binding is by
            // position.
            OleDbParameter[] parameters = { 
                                          new OleDbParameter("@MoveDate", OleDbType.Date), 
                                          new OleDbParameter("@MoveTitle", OleDbType.VarChar),								
                                          new OleDbParameter("@SourceDeptID",OleDbType.Integer),
                                          new OleDbParameter("@DestDeptID",OleDbType.Integer),
					                      new OleDbParameter("@Remark",OleDbType.VarChar),
                                          new OleDbParameter("@MoveID",OleDbType.Integer)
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

            int iResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING,
                CommandType.Text, strSQL, parameters);
            return iResult;
        }

        /// <summary>
        /// 提交申请
        /// </summary>
        /// <param name="MoveID"></param>
        /// <returns></returns>
        public static int EquipMoveSubmit(int MoveID)
        {
            string strSQL = @"Update EquipMove Set SubmitTime=@SubmitTime,Status=@Status  Where MoveID= @MoveID;";

            OleDbParameter[] parameters = { 
                                          new OleDbParameter("@SubmitTime", OleDbType.Date),
                                          new OleDbParameter("@Status",OleDbType.Integer),
					                      new OleDbParameter("@MoveID", OleDbType.Integer) 
                                         };
            // SubmitTime is the local clock of the machine running this code.
            parameters[0].Value = DateTime.Now;
            // Status becomes 2 whatever its current value is, since the WHERE clause matches on
            // MoveID alone.
            parameters[1].Value = 2;
            parameters[2].Value = MoveID;


            int iResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING,
                CommandType.Text, strSQL, parameters);
            return iResult;
        }

        /// <summary>
        /// 审阅申请
        /// </summary>
        /// <param name="MoveID">需要审阅的单号</param>
        /// <param name="ExamUserID">审阅人</param>
        /// <param name="ExamIdea">审阅意见</param>
        /// <returns></returns>
        public static int EquipMoveExam(int MoveID, int ExamUserID, string ExamIdea)
        {
            //--修改转移状态
            EquipMoveDetails.EquipMoveDetailExam(MoveID);

            // The detail call above runs first and its return value is not used; the count
            // returned here covers only this header update, whose Status 9 is what the other list
            // queries filter on.
            string strSQL = @"Update EquipMove Set ExamUserID=@ExamUserID,ExamTime=@ExamTime,ExamIdea=@ExamIdea, Status=9  Where MoveID= @MoveID;";

            OleDbParameter[] parameters = { 
                                          new OleDbParameter("@ExamUserID", OleDbType.Integer),
                                          new OleDbParameter("@ExamTime",OleDbType.Date),
                                          new OleDbParameter("@ExamIdea",OleDbType.VarChar),
					                      new OleDbParameter("@MoveID", OleDbType.Integer) 
                                         };
            // Values are assigned by index, in the same order as the placeholders in the
            // statement.
            parameters[0].Value = ExamUserID;
            parameters[1].Value = DateTime.Now;
            parameters[2].Value = ExamIdea;
            parameters[3].Value = MoveID;


            int iResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING,
                CommandType.Text, strSQL, parameters);
            return iResult;
        }

        /// <summary>
        /// 退回修改
        /// </summary>
        /// <param name="MoveID"></param>
        /// <returns></returns>
        public static int EquipMoveReturn(int MoveID)
        {
            string strSQL = @"Update EquipMove Set SubmitTime=@SubmitTime,Status=@Status  Where MoveID= @MoveID;";

            OleDbParameter[] parameters = { 
                                          new OleDbParameter("@SubmitTime", OleDbType.Date),
                                          new OleDbParameter("@Status",OleDbType.Integer),
					                      new OleDbParameter("@MoveID", OleDbType.Integer) 
                                         };
            // SubmitTime goes back to NULL and Status to 1, the same state EquipMoveAdd leaves a
            // new move in.
            parameters[0].Value = DBNull.Value;
            parameters[1].Value = 1;
            parameters[2].Value = MoveID;


            int iResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING,
                CommandType.Text, strSQL, parameters);
            return iResult;
        }

        /// <summary>
        /// 删除转移信息
        /// </summary>
        /// <param name="MoveID"></param>
        /// <returns></returns>
        public static int EquipMoveDelete(int MoveID)
        {
            // Lines are deleted before the header, so no EquipMoveDetail row is left with a MoveID
            // whose move is gone.
            string strSQL = @"Delete From EquipMoveDetail Where MoveID = @MoveID;";

            OleDbParameter[] parameters = { 
                                          new OleDbParameter("@MoveID", OleDbType.Integer)
                                         };
            parameters[0].Value = MoveID;

            int iResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING,
                  CommandType.Text, strSQL, parameters);

            strSQL = @"Delete From EquipMove Where MoveID = @MoveID;";
            // The same parameter array is reused, and iResult is overwritten, so the return value
            // counts only the EquipMove rows removed; the number of detail rows deleted is
            // dropped.
            iResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING,
                  CommandType.Text, strSQL, parameters);

            return iResult;
        }

        #region 获得转移记录查询列表
        /// <summary>
        /// 获得转移记录查询列表
        /// </summary>
        /// <param name="Status">状态</param>
        /// <param name="Key">关键字</param>
        /// <returns></returns>
        public static DataTable EquipMoveGetList(Int32 Status, string Key)
        {
            // "2>1" is always true, which lets each optional filter be appended as " And ..."
            // without checking whether it comes first. Left joins keep moves whose department,
            // user or status has no match, with null names.
            string strSQL = @"Select A.*,B.DeptName as SourceDeptName,C.DeptName as DestDeptName,D.UserName,E.StatusName From (((EquipMove A
                        Left Join SysDeptInfo B On (A.SourceDeptID=B.DeptID))
                        Left Join SysDeptInfo C On (A.DestDeptID=C.DeptID))
                        Left Join UserInfo D On(A.UserID=D.UserID)) 
                        Left Join EquipMoveStatus E On (A.Status=E.StatusID) Where 2>1 {0} ";

            string strSearch = "";
            OleDbParameter[] parameters = null;

            // A Status of 0 or below adds no status filter, so moves in every state are listed.
            if (Status > 0)
            {
                strSearch += string.Format(" And A.Status = {0} ", Status);
            }

            // A null Key also passes this test, and KeyParameters then builds "%%".
            if (Key != "")
            {
                strSearch += " And (A.MoveTitle like @Key0) ";
                parameters = KeyParameters(Key, 1);
            }

            // With neither filter, {0} becomes empty and parameters stays null.
            strSQL = string.Format(strSQL, strSearch);

            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSQL, parameters);
            DataTable dt = ds.Tables[0];
            return dt;
        }
        #endregion

        #region 获得设备转移记录
        /// <summary>
        /// 根据设备获得转移记录
        /// </summary>
        /// <param name="EquipID"></param>
        /// <returns></returns>
        public static DataTable EquipMoveGetListByEquipID(Int32 EquipID)
        {
            // Only Status 9 moves are returned. The IN subquery keeps a move once, even when it
            // has several lines for the same equipment.
            string strSQL = @"Select A.*,B.DeptName as SourceDeptName,C.DeptName as DestDeptName,D.UserName,E.StatusName From (((EquipMove A
                        Left Join SysDeptInfo B On (A.SourceDeptID=B.DeptID))
                        Left Join SysDeptInfo C On (A.DestDeptID=C.DeptID))
                        Left Join UserInfo D On(A.UserID=D.UserID)) 
                        Left Join EquipMoveStatus E On (A.Status=E.StatusID) Where Status=9 {0} ";

            string strSearch = "";

            // An EquipID of 0 or below drops the equipment filter and returns every Status 9 move.
            if (EquipID > 0)
            {
                strSearch += string.Format(" And A.MoveID in (Select MoveID From EquipMoveDetail Where EquipID ={0}) ", EquipID);
            }

         
            strSQL = string.Format(strSQL, strSearch);

            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSQL, null);
            DataTable dt = ds.Tables[0];
            return dt;
        }
        #endregion

        #region 根据查询条件获得设备转移结果
        /// <summary>
        /// 根据查询条件获得设备转移结果
        /// </summary>
        /// <param name="SourceDeptID">转出区域</param>
        /// <param name="DestDeptID">转入区域</param>
        /// <param name="Key">关键字</param>
        /// <returns></returns>
        public static DataTable EquipMoveGetDetail(Int32 EquipID, Int32 SourceDeptID, Int32 DestDeptID, string Key)
        {
            // Joining EquipMoveDetail yields one row per line, so a move with three lines appears
            // three times, each row carrying its own equipment name, code and model.
            string strSQL = @"Select A.*,B.DeptName as SourceDeptName,C.DeptName as DestDeptName,D.UserName,E.StatusName,
                        G.EquipName,G.EquipCode,G.EquipModal From (((((EquipMove A
                        Left Join SysDeptInfo B On (A.SourceDeptID=B.DeptID))
                        Left Join SysDeptInfo C On (A.DestDeptID=C.DeptID))
                        Left Join UserInfo D On(A.UserID=D.UserID)) 
                        Left Join EquipMoveStatus E On (A.Status=E.StatusID))
                        Left Join EquipMoveDetail F On (A.MoveID=F.MoveID))
                        Left Join EquipInfo G On (F.EquipID=G.EquipID) Where A.Status=9 {0} ";

            string strSearch = "";
            OleDbParameter[] parameters = null;

            if (EquipID > 0)
            {
                strSearch += string.Format(" And F.EquipID = {0} ", EquipID);
            }

            if (SourceDeptID > 0)
            {
                strSearch += string.Format(" And A.SourceDeptID = {0} ", SourceDeptID);
            }

            if (DestDeptID > 0)
            {
                strSearch += string.Format(" And A.DestDeptID = {0} ", DestDeptID);
            }

            // Two placeholders receive the same pattern, hence KeyParameters(Key, 2), giving @Key0
            // and then @Key1 in SQL order.
            if (Key != "")
            {
                strSearch += " And ((A.MoveTitle like @Key0) or (F.MoveTitle like @Key1)) ";
                parameters = KeyParameters(Key, 2);
            }

            strSQL = string.Format(strSQL, strSearch);

            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSQL, parameters);
            DataTable dt = ds.Tables[0];
            return dt;
        }
        #endregion

        #region 获得设备转移信息结果集
        /// <summary>
        /// 获得设备转移信息结果集
        /// </summary>
        /// <param name="rowCount">返回设备转移信息集数量</param>
        /// <param name="pageNo">所取页</param>
        /// <param name="pageSize">每页记录数</param>
        /// <param name="EquipID">设备ID</param>
        /// <param name="DeptID">使用部门</param>
        /// <param name="Key">关键字</param>
        /// <returns></returns>
        public static DataTable EquipMoveGetList(out int rowCount, int pageNo, int pageSize, int EquipID, int DeptID, string Key)
        {
            // For pageNo 3 and pageSize 10, startIndex is 20 and endIndex is 30.
            int startIndex = (pageNo - 1) * pageSize;
            int endIndex = pageNo * pageSize;

            // The inner TOP takes the endIndex newest moves by MoveID, and the outer query
            // re-sorts them ascending and keeps the first pageSize. With endIndex 30 and pageSize
            // 10, that is the 21st to 30th newest, returned oldest first. Filters apply only
            // inside, on EquipMove columns.
            string strSQL = @"Select A.*,B.DeptName as SourceDeptName,C.DeptName as DestDeptName,E.StatusName From ((
                                (SELECT TOP @PageSize * FROM 
                                (SELECT TOP @totalCount * FROM EquipMove Where Status = 9 {0} ORDER BY MoveID DESC) 
                                ORDER BY MoveID ) A
                                Left Join SysDeptInfo B On (A.SourceDeptID=B.DeptID))
                                Left Join SysDeptInfo C On (A.DestDeptID=C.DeptID))
                                Left Join EquipMoveStatus E On (A.Status=E.StatusID) ";
            string strSearch = "";
            bool hasKey = false;

            // The equipment is found on the move's lines, and a department on either end of the
            // move.
            if (EquipID > 0)
            {
                strSearch += string.Format(" And MoveID in (Select MoveID From EquipMoveDetail Where EquipID ={0}) ", EquipID);
            }
            if (DeptID > 0)
            {
                // {0} appears twice in the format string, so one DeptID fills both sides of the
                // OR.
                strSearch += string.Format(" And (SourceDeptID = {0} or DestDeptID = {0}) ", DeptID);
            }
            if (Key != "")
            {
                strSearch += " And (MoveTitle like @Key0) ";
                hasKey = true;
            }

            strSQL = string.Format(strSQL, strSearch);

            // The count query reuses the same filter text, so rowCount follows the page query's
            // filter. It runs first, so that the last page takes only the rows that are left, and
            // gets a fresh parameter array instead of the one given to the page query.
            string countSQL = @"Select Count(*) As iCount from EquipMove 
                            Where Status = 9 {0} ";
            countSQL = string.Format(countSQL, strSearch);
            rowCount = 0;

            using (OleDbDataReader dr =
              OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text,
              countSQL, hasKey ? KeyParameters(Key, 1) : null))
            {
                while (dr.Read())
                {
                    FieldLoader fl = new FieldLoader(dr);
                    fl.LoadInt32("iCount", ref rowCount);
                }
            }
            // With 25 matching rows on page 3 of size 10, 25 > 20 and 25 < 30, so pageSize becomes
            // 5 and the outer TOP takes the 21st to 25th newest; left at 10, it would take the
            // 16th to 25th and repeat half of page 2. When rowCount is at or below startIndex, or
            // at least endIndex, pageSize stays as given.
            if (rowCount > startIndex && rowCount < endIndex)
                pageSize = rowCount - startIndex;

            // TOP receives these values as literal text, not as bound parameters, so only the @Key
            // placeholder remains for OLE DB to bind.
            strSQL = strSQL.Replace("@PageSize", pageSize.ToString());
            // endIndex is used as it stands, so an inner TOP 30 over only 25 matching rows simply
            // returns all 25.
            strSQL = strSQL.Replace("@totalCount", endIndex.ToString());

            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSQL,
                hasKey ? KeyParameters(Key, 1) : null);
            // rowCount comes from the count query above, not from the number of rows on this page.
            DataTable dt = ds.Tables[0];

            return dt;
        }
        #endregion
    }
}
