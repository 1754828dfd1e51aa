/*
 * Reads and writes rows of the SysDeptInfo table through OleDbHelper, using SQL text with
 * parameters. Single-row lookups build a SysDeptInfoObject from the first row a reader returns and
 * return null when there is none. List methods return one of three things: a DataTable, a
 * SysDeptInfoList page, or a JSON string built by DBCommon.GetJson. The name-to-ID lookup inserts
 * a department when the name is missing, running the query and the insert on one connection so
 * GetIdentity can read the new key there. Paged reads number rows with ROW_NUMBER and get the
 * total from a separate COUNT query.
 */
namespace IxsaZo.Portal.DAC
{
    using IxsaZo.Portal.BizEntities;
    using IxsaZo.Portal.Facilities;
    using System;
    using System.Data;
    using System.Data.OleDb;

    /// <summary>
    /// Holds no state; methods either pass OleDbHelper.CONN_STRING to the helper or work on an
    /// OleDbConnection supplied by the caller.
    /// </summary>
    public class SysDeptInfos
    {
        /// <summary>
        /// Returns null when no row has this DeptID; when rows are found, only the first one read
        /// becomes the result.
        /// </summary>
        public static SysDeptInfoObject SysDeptInfoGetByDeptID(int DeptID)
        {
            SysDeptInfoObject dept = null;
            string sql = "Select * From SysDeptInfo Where DeptID=@DeptID ";
            OleDbParameter[] commandParameters = new OleDbParameter[] { new OleDbParameter("@DeptID", SqlDbType.Int) };
            commandParameters[0].Value = DeptID;
            // The object is built from the reader's current row before the using block disposes
            // the reader.
            using (OleDbDataReader reader = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql, commandParameters))
            {
                if (reader.Read())
                {
                    dept = new SysDeptInfoObject(reader);
                }
            }
            return dept;
        }

        /// <summary>
        /// Creates a connection for the connection overload and disposes it after the lookup and
        /// any insert that lookup triggers.
        /// </summary>
        public static int SysDeptInfoGetDeptIDByDeptName(string DeptName)
        {
            int deptID = 0;
            using (OleDbConnection connection = new OleDbConnection(OleDbHelper.CONN_STRING))
            {
                deptID = SysDeptInfoGetDeptIDByDeptName(connection, DeptName);
            }
            return deptID;
        }

        /// <summary>
        /// Returns 0 for an empty or whitespace-only name and the DeptID of the first row with that
        /// exact name. If no row matches, it inserts one with that name, empty code and remark, and
        /// ParentDeptID 0, then returns the new DeptID. A null DeptName throws
        /// NullReferenceException at Trim.
        /// </summary>
        public static int SysDeptInfoGetDeptIDByDeptName(OleDbConnection conn, string DeptName)
        {
            if (DeptName.Trim() == "")
            {
                return 0;
            }
            SysDeptInfoObject dept = null;
            string sql = "Select * From SysDeptInfo Where DeptName=@DeptName ";
            OleDbParameter[] commandParameters = new OleDbParameter[] { new OleDbParameter("@DeptName", OleDbType.VarChar) };
            commandParameters[0].Value = DeptName;
            // The reader's using block ends before any insert, so the insert below runs on the
            // same connection with no reader open.
            using (OleDbDataReader reader = OleDbHelper.ExecuteReader(conn, CommandType.Text, sql, commandParameters))
            {
                if (reader.Read())
                {
                    dept = new SysDeptInfoObject(reader);
                }
            }
            int deptID = 0;
            // A name that is not found is registered rather than reported as missing, so callers
            // get a usable DeptID for any non-blank name.
            if (dept == null)
            {
                deptID = SysDeptInfoInsert(conn, DeptName, "", 0, "");
                return deptID;
            }
            return dept.DeptID;
        }

        /// <summary>
        /// Runs the same query as the name lookup above without inserting anything, so an unknown
        /// name yields null.
        /// </summary>
        public static SysDeptInfoObject SysDeptInfoGeByDeptName(string DeptName)
        {
            SysDeptInfoObject dept = null;
            string sql = "Select * From SysDeptInfo Where DeptName=@DeptName ";
            OleDbParameter[] commandParameters = new OleDbParameter[] { new OleDbParameter("@DeptName", SqlDbType.NVarChar) };
            commandParameters[0].Value = DeptName;
            using (OleDbDataReader reader = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql, commandParameters))
            {
                if (reader.Read())
                {
                    dept = new SysDeptInfoObject(reader);
                }
            }
            return dept;
        }

        /// <summary>
        /// Returns every row and column of SysDeptInfo, unpaged, as the first table of the result
        /// set.
        /// </summary>
        public static DataTable SysDeptInfoGetList()
        {
            string sql = "Select * from SysDeptInfo ";
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, sql, null);
            return ds.Tables[0];
        }

        /// <summary>
        /// 获取最新的ID编号
        /// </summary>
        /// <returns></returns>
        public static int GetNewID()
        {
            int newID = 0;
            // Reads MAX(DeptID); newID starts at 0 and changes only if LoadInt32 assigns it from
            // the row.
            string sql = "Select Max(DeptID) As ID From SysDeptInfo ";
            using (OleDbDataReader reader = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql, null))
            {
                while (reader.Read())
                {
                    FieldLoader loader = new FieldLoader(reader);
                    loader.LoadInt32("ID", ref newID);
                }
            }
            return newID;
        }
        /// <summary>
        /// Uses its own connection, disposed after the insert. Returns the new DeptID.
        /// </summary>
        public static int SysDeptInfoInsert(string DeptName, string DeptCode, int ParentDeptID, string Remark)
        {
            int deptID = 0;
            using (OleDbConnection connection = new OleDbConnection(OleDbHelper.CONN_STRING))
            {
                deptID = SysDeptInfoInsert(connection, DeptName, DeptCode, ParentDeptID, Remark);
            }
            return deptID;
        }

        /// <summary>
        /// Both the INSERT and the identity read run on the caller's connection, which the caller
        /// owns and disposes. DeptID is absent from the column list, so the database supplies it.
        /// </summary>
        public static int SysDeptInfoInsert(OleDbConnection conn, string DeptName, string DeptCode, int ParentDeptID, string Remark)
        {
            int deptID = 0;
            string sql;
            OleDbParameter[] commandParameters = new OleDbParameter[]
            {
                new OleDbParameter("@DeptName", SqlDbType.NVarChar),
                new OleDbParameter("@DeptCode", SqlDbType.NVarChar),
                new OleDbParameter("@ParentDeptID", SqlDbType.Int),
                new OleDbParameter("@Remark", SqlDbType.NVarChar)
            };
            // The array order of the parameters matches the order of the placeholders in VALUES.
            sql = "INSERT INTO SysDeptInfo(DeptName,DeptCode,ParentDeptID,Remark)\r\n                              VALUES(@DeptName,@DeptCode,@ParentDeptID,@Remark);";
            commandParameters[0].Value = DeptName;
            commandParameters[1].Value = DeptCode;
            commandParameters[2].Value = ParentDeptID;
            commandParameters[3].Value = Remark;
            OleDbHelper.ExecuteNonQuery(conn, CommandType.Text, sql, commandParameters);
            // The new DeptID, read on the same connection.
            deptID = OleDbHelper.GetIdentity(conn);
            return deptID;
        }

        /// <summary>
        /// Returns 0 in every case, whatever the number of rows changed; a DeptID with no row
        /// leaves the table unchanged.
        /// </summary>
        public static int SysDeptInfoUpdate(int DeptID, string DeptName, string DeptCode, int ParentDeptID, string Remark)
        {
            string sql = "Update SysDeptInfo Set DeptName=@DeptName,DeptCode=@DeptCode,ParentDeptID=@ParentDeptID,Remark=@Remark \r\n                                 Where DeptID=@DeptID ;";
            // @DeptID comes last in the array, matching its position after the SET list in the
            // statement.
            OleDbParameter[] commandParameters = new OleDbParameter[] { new OleDbParameter("@DeptName", SqlDbType.NVarChar), new OleDbParameter("@DeptCode", SqlDbType.NVarChar), new OleDbParameter("@ParentDeptID", SqlDbType.Int), new OleDbParameter("@Remark", SqlDbType.NVarChar), new OleDbParameter("@DeptID", SqlDbType.Int) };
            commandParameters[0].Value = DeptName;
            commandParameters[1].Value = DeptCode;
            commandParameters[2].Value = ParentDeptID;
            commandParameters[3].Value = Remark;
            commandParameters[4].Value = DeptID;
            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, commandParameters);
            return 0;
        }

        /// <summary>
        /// Removes the row with this DeptID; when no row matches, nothing is removed and nothing is
        /// reported.
        /// </summary>
        public static void SysDeptInfoDelete(int DeptID)
        {
            string sql = "Delete From SysDeptInfo Where DeptID = @DeptID ;";
            OleDbParameter[] commandParameters = new OleDbParameter[] { new OleDbParameter("@DeptID", SqlDbType.NVarChar) };
            commandParameters[0].Value = DeptID;
            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, commandParameters);
        }

        /// <summary>
        /// Example: pageSize 10 and pageNo 3 select ROWNUMBER 21 through 30 in DeptID order.
        /// rowCount receives the total number of rows in the table from a second query, whatever
        /// page is asked for.
        /// </summary>
        public static SysDeptInfoList SysDeptInfoGetList(out int rowCount, int pageNo, int pageSize)
        {
            // Where 2>1 is always true, so every row is numbered.
            string sql = "SELECT  T1.* From (Select *,ROW_NUMBER() OVER(ORDER BY DeptID  ) AS ROWNUMBER\r\n\t\t\t\t                FROM SysDeptInfo A Where 2>1 ) T1 \r\n                                WHERE T1.ROWNUMBER BETWEEN (@PAGE_SIZE * (@PAGE_NO -1) + 1 ) AND ( @PAGE_SIZE * @PAGE_NO )\r\n\t                            ORDER BY T1.ROWNUMBER ";
            SysDeptInfoList list = new SysDeptInfoList();
            OleDbParameter[] commandParameters = new OleDbParameter[] { 
                new OleDbParameter("@PAGE_SIZE", SqlDbType.Int), 
                new OleDbParameter("@PAGE_NO", SqlDbType.Int)
             };
            commandParameters[0].Value = pageSize;
            commandParameters[1].Value = pageNo;
            using (OleDbDataReader reader = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql, commandParameters))
            {
                while (reader.Read())
                {
                    list.Add(new SysDeptInfoObject(reader));
                }
            }
            // The count query runs after the page reader has been disposed.
            sql = "Select Count(*) As iCount from SysDeptInfo Where 2>1 ";
            rowCount = 0;
            using (OleDbDataReader reader = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql, null))
            {
                while (reader.Read())
                {
                    FieldLoader loader = new FieldLoader(reader);
                    loader.LoadInt32("iCount", ref rowCount);
                }
            }
            return list;
        }

        /// <summary>
        /// Returns one page of departments whose DeptName contains Key, sorted by the requested
        /// column, as JSON with the page number, page count and filtered total. rowCount receives
        /// that filtered total.
        /// </summary>
        public static string SysDeptInfoGetListForJson(
            out int rowCount, int pageNo, int pageSize, string SortField, string SortDirect, string Key)
        {
            string json = "";
            string DataSql = " SELECT * From (SELECT DeptCode,DeptName,Remark,DeptID,ROW_NUMBER() OVER(ORDER BY {0} {1} ) AS ROWNUMBER \r\n                                FROM SysDeptInfo Where 2>1 {2} ) T1 \r\n                                WHERE T1.ROWNUMBER BETWEEN (@PAGE_SIZE * (@PAGE_NO -1) + 1 ) AND ( @PAGE_SIZE * @PAGE_NO )\r\n\t                            ORDER BY T1.ROWNUMBER ";
            // Sort column and direction are spliced into the SQL text, so only these four column
            // names are accepted, matched case-insensitively after trimming. Anything else,
            // including null, falls back to DeptID. Direction becomes DESC only for "desc" and ASC
            // otherwise.
            string[] sortFields = new string[] { "DeptCode", "DeptName", "Remark", "DeptID" };
            string safeSortField = Array.Find(sortFields, f => string.Equals(f, (SortField ?? "").Trim(), StringComparison.OrdinalIgnoreCase)) ?? "DeptID";
            string safeSortDirect = string.Equals((SortDirect ?? "").Trim(), "desc", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC";
            // Key is placed inside a LIKE string literal, so each single quote is doubled to stay
            // part of that literal; O'Neil becomes O''Neil. A null or empty Key gives '%%', which
            // matches every non-null DeptName.
            string safeKey = (Key ?? "").Replace("'", "''");
            string WhereStr = string.Format(" And DeptName like '%{0}%' ", safeKey);
            DataSql = string.Format(DataSql, safeSortField, safeSortDirect, WhereStr);

            OleDbParameter[] commandParameters = new OleDbParameter[] { 
                new OleDbParameter("@PAGE_SIZE", SqlDbType.Int), 
                new OleDbParameter("@PAGE_NO", SqlDbType.Int)
             };
            commandParameters[0].Value = pageSize;
            commandParameters[1].Value = pageNo;
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, DataSql, commandParameters);

            // The count uses the same Key filter as the page query, so rowCount and pageCount
            // describe the filtered set, not the whole table.
            DataSql = "Select Count(*) As iCount from SysDeptInfo Where DeptName like '%{0}%' ";
            DataSql = string.Format(DataSql, safeKey);
            rowCount = 0;
            using (OleDbDataReader reader = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, DataSql, null))
            {
                while (reader.Read())
                {
                    FieldLoader loader = new FieldLoader(reader);
                    loader.LoadInt32("iCount", ref rowCount);
                }
            }
            // Rounds up. For example, 25 rows at 10 per page give 3 and 20 rows give 2. A pageSize
            // of zero throws DivideByZeroException.
            int pageCount = (rowCount + pageSize - 1) / pageSize;
            // The page table, the DeptID column name, pageNo, the computed pageCount and the
            // filtered rowCount all go to DBCommon.GetJson.
            json = DBCommon.GetJson(ds.Tables[0], "DeptID", pageNo, pageCount, rowCount);
            return json;
        }
    }
}
