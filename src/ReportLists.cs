/*
 * Reads and writes rows of the ReportList table through the static OleDbHelper, and keeps no state
 * between calls. Each report belongs to a MemberID and is filed under a ReportTypeID and TwoTypeID
 * pair. ReportListGetByDefault reads the row flagged IsDefault=1 for such a pair,
 * ReportListClearDefault resets that flag across the pair, and ReportListSetDefault sets it on one
 * row. Lists come back as a ReportListList, as raw DataTables, or as JSON built by
 * DBCommon.GetJson. The paged lookups number rows with ROW_NUMBER, keep one window of rows, and
 * then run a separate COUNT to get the total.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using IxsaZo.Portal.Facilities;
using IxsaZo.Portal.BizEntities;

namespace IxsaZo.Portal.DAC
{
    public class ReportLists
    {
        #region 提供打印单列表
        public static ReportListObject ReportListGetByReportID(int ReportID)
        {
            // Returns null when no report has this ReportID.
            ReportListObject myOb = null;
            string sql = "Select * From ReportList Where ReportID=@ReportID ";
            OleDbParameter[] ps ={new OleDbParameter("@ReportID", OleDbType.Integer) 
							 };
            ps[0].Value = ReportID;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql, ps))
            {
                if (dr.Read())
                    myOb = new ReportListObject(dr);
            }
            return myOb;
        }

        /// <summary>
        /// 指定分类的默认模板(系统默认)
        /// </summary>
        public static ReportListObject ReportListGetByDefault(int MemberID,int ReportTypeID, int TwoTypeID)
        {
            // Returns null when the pair has no default. ReportListSetDefault does not clear other
            // rows, so if ReportListClearDefault was skipped, several rows can match and only the
            // first one read is returned.
            ReportListObject myOb = null;
            string sql = "Select * From ReportList Where MemberID=@MemberID And IsDefault=1 And ReportTypeID=@ReportTypeID And TwoTypeID=@TwoTypeID  ";
            OleDbParameter[] ps ={new OleDbParameter("@MemberID", OleDbType.Integer),
                                  new OleDbParameter("@ReportTypeID", OleDbType.Integer),
                                  new OleDbParameter("@TwoTypeID", OleDbType.Integer)
							     };
            ps[0].Value = MemberID;
            ps[1].Value = ReportTypeID;
            ps[2].Value = TwoTypeID;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql, ps))
            {
                if (dr.Read())
                    myOb = new ReportListObject(dr);
            }
            return myOb;
        }

        public static DataTable ReportListGetListForClient()
        {
            // Returns every column of every report for all members, ReportContent included, unlike
            // the filtered overload below.
            string sql = "Select * from ReportList ";
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, sql);
            DataTable dt = ds.Tables[0];
            return dt;
        }

        public static DataTable ReportListGetListForClient(int MemberID,int ReportTypeID, int TwoTypeID)
        {
            // The column list leaves out MemberID and ReportContent, so this table carries no
            // template content. The filter needs an exact match on all three ids.
            string sql = @"Select ReportID,ReportTypeID,TwoTypeID,ReportName,ReportFilePath,AddDate,IsDefault,OrderNo,
                    PrintRowCount,UserID,Remark from ReportList Where MemberID=@MemberID And ReportTypeID=@ReportTypeID And TwoTypeID=@TwoTypeID ";
            OleDbParameter[] ps ={new OleDbParameter("@MemberID", OleDbType.Integer),
                                  new OleDbParameter("@ReportTypeID", OleDbType.Integer),
                                  new OleDbParameter("@TwoTypeID", OleDbType.Integer)
							     };
            ps[0].Value = MemberID;
            ps[1].Value = ReportTypeID;
            ps[2].Value = TwoTypeID;
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, sql,ps);
            DataTable dt = ds.Tables[0];
            return dt;
        }

        /// <summary>
        /// 清除默认
        /// </summary>
        public static int ReportListClearDefault(int MemberID, int ReportTypeID, int TwoTypeID)
        {
            // Resets IsDefault on every report of this member for the type pair and returns the
            // number of rows touched. Call it before ReportListSetDefault so that only one row
            // stays flagged.
            int iRet = 0;
            string sql = @"Update ReportList Set IsDefault =0 Where MemberID = @MemberID And
                             ReportTypeID=@ReportTypeID And TwoTypeID=@TwoTypeID;";
            OleDbParameter[] ps ={new OleDbParameter("@MemberID", OleDbType.Integer),
                                  new OleDbParameter("@ReportTypeID", OleDbType.Integer),
                                  new OleDbParameter("@TwoTypeID", OleDbType.Integer)
							     };
            ps[0].Value = MemberID;
            ps[1].Value = ReportTypeID;
            ps[2].Value = TwoTypeID;
            iRet = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, ps);
            return iRet;
        }

        /// <summary>
        /// 设为默认
        /// </summary>
        public static int ReportListSetDefault(int ReportID)
        {
            // Flags one report without clearing any others. Returns the count from
            // ExecuteNonQuery, which is 0 when the id is unknown.
            int iRet = 0;
            string sqlUpdate = @"Update ReportList Set IsDefault =1 Where ReportID=@ReportID ;";
            OleDbParameter[] ps ={new OleDbParameter("@ReportID", OleDbType.Integer) 
                                 };
            ps[0].Value = ReportID;
            iRet = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sqlUpdate, ps);
            return iRet;
        }

        public static int ReportListInsert(int MemberID, int ReportTypeID, int TwoTypeID, int UserID, string  ReportContent)
        {
            int iRet = 0;
            // IsDefault, PrintRowCount and Remark are not given on insert; ReportListUpdate and
            // ReportListSetDefault can fill them later.
            string sql = @"INSERT INTO ReportList(MemberID,ReportTypeID,TwoTypeID,UserID,ReportName,ReportContent)
                              VALUES(@MemberID,@ReportTypeID,@TwoTypeID,@UserID,@ReportName,@ReportContent);";

            OleDbParameter[] ps = {new OleDbParameter("@MemberID",OleDbType.Integer),
                                                  new OleDbParameter("@ReportTypeID",OleDbType.Integer),
                                                  new OleDbParameter("@TwoTypeID",OleDbType.Integer),
                                                  new OleDbParameter("@UserID",OleDbType.Integer),
                                                  new OleDbParameter("@ReportName",OleDbType.VarChar),
                                                  new OleDbParameter("@ReportContent",OleDbType.VarChar)
                                                  
            };
            ps[0].Value = MemberID;
            ps[1].Value = ReportTypeID;
            ps[2].Value = TwoTypeID;
            ps[3].Value = UserID;
            // The name is a fixed prefix plus the local time as 14 digits, from year down to
            // second. Two inserts in the same second therefore get the same name.
            ps[4].Value = string.Format("未命名{0}",DateTime.Now.ToString("yyyyMMddHHmmss"));
            ps[5].Value = ReportContent;
            // Returns the row count from ExecuteNonQuery, not the new ReportID. A caller that
            // needs the new row must look it up by another query.
            iRet = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, ps);
            return iRet;
        }



        

        public static int ReportListUpdate(int ReportID, string ReportName, int PrintRowCount, string  Remark)
        {
            // Changes only the name, row count and remark; ReportContent is changed separately by
            // ReportListUpdateContent.
            string sqlUpdate = @"Update ReportList Set ReportName=@ReportName,PrintRowCount=@PrintRowCount,Remark=@Remark 
                    Where ReportID= @ReportID";
            OleDbParameter[] ps ={new OleDbParameter("@ReportName",OleDbType.VarChar),
                                 new OleDbParameter("@PrintRowCount",OleDbType.Integer),
                                 new OleDbParameter("@Remark",OleDbType.VarChar),
                                 new OleDbParameter("@ReportID",OleDbType.Integer)
                                 };
            ps[0].Value = ReportName;
            ps[1].Value = PrintRowCount;
            ps[2].Value = Remark;
            ps[3].Value = ReportID;
            int ret = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sqlUpdate, ps);
            return ret;
        }

        public static int ReportListUpdateContent(int ReportID, string ReportContent)
        {
            // Replaces the whole template content of one report and returns the row count, which
            // is 0 for an unknown id.
            string sqlUpdate = "Update ReportList Set ReportContent=@ReportContent Where ReportID= @ReportID";
            OleDbParameter[] ps ={new OleDbParameter("@ReportContent",OleDbType.VarChar),                                
                                 new OleDbParameter("@ReportID",OleDbType.Integer)
                                 };
            ps[0].Value = ReportContent;          
            ps[1].Value = ReportID;
            int ret = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sqlUpdate, ps);
            return ret;
        }

        public static ReportListList ReportListGetList(out int rowCount, int pageNo, int pageSize)
        {
            // Pages are numbered from 1. With pageSize 10 and pageNo 3 the window is rows 21 to 30
            // in ReportID order; pageNo 0 gives rows -9 to 0, which is an empty list.
            string sql = @"SELECT  T1.* From (Select *,ROW_NUMBER() OVER(ORDER BY ReportID ) AS ROWNUMBER
				                FROM ReportList A ) T1 
                                WHERE T1.ROWNUMBER BETWEEN (@PAGE_SIZE * (@PAGE_NO -1) + 1 ) AND ( @PAGE_SIZE * @PAGE_NO )
	                            ORDER BY T1.ROWNUMBER ";
            ReportListList myList = new ReportListList();
            OleDbParameter[] ps = {new OleDbParameter("@PAGE_SIZE",OleDbType.Integer),
                                    new OleDbParameter("@PAGE_NO",OleDbType.Integer)
                                };
            ps[0].Value = pageSize;
            ps[1].Value = pageNo;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql,ps))
            {
                while (dr.Read())
                    myList.Add(new ReportListObject(dr));
            }


            // The condition 2>1 is always true, so rowCount is the size of the whole table, not of
            // the page.
            sql = "Select Count(*) As iCount from ReportList Where 2>1 ";
            rowCount = 0;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql))
            {
                // COUNT returns a single row, so this loop runs once and leaves rowCount at that
                // count.
                while (dr.Read())
                {
                    FieldLoader loader = new FieldLoader(dr);
                    loader.LoadInt32("iCount", ref rowCount);

                }
            }

            return myList;

        }

        public static ReportListList ReportListGetList()
        {
            ReportListList myList = new ReportListList();
            string sql = "Select * FROM ReportList ";
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql))
            {
                while (dr.Read())
                    myList.Add(new ReportListObject(dr));
            }
            return myList;
        }

        public static int ReportListDelete(int ReportID)
        {
            string iParam = "Delete From ReportList Where ReportID=@ReportID";
            OleDbParameter[] ps ={new OleDbParameter("@ReportID",OleDbType.Integer)
                                 };
            ps[0].Value = ReportID;
            // Returns 0 when no report has this id.
            int ret = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, iParam, ps);
            return ret;
        }

        #endregion

        /// <summary>
        /// Builds one page as JSON, filtered by a substring of ReportName and sorted by a chosen
        /// column. The sort column, direction and filter are formatted into the SQL text, while the
        /// page bounds are passed as parameters.
        /// </summary>
        public static string ReportListGetListForJson(out int rowCount, int pageNo, int pageSize, string SortField, string SortDirect, string Key)
        {
            string json = "";
            string sql = @" SELECT * From (SELECT ReportName,Remark,ReportID,ROW_NUMBER() OVER(ORDER BY {0} {1} ) AS ROWNUMBER 
                                FROM ReportList Where 2>1 {2} ) T1 
                                WHERE T1.ROWNUMBER BETWEEN (@PAGE_SIZE * (@PAGE_NO -1) + 1 ) AND ( @PAGE_SIZE * @PAGE_NO )
	                            ORDER BY T1.ROWNUMBER ";
            // Key is placed inside a quoted LIKE literal, so single quotes are doubled, while %
            // and _ in Key still act as wildcards. A null Key becomes empty, and the filter then
            // matches every non-null ReportName.
            string safeKey = (Key ?? "").Replace("'", "''");
            // Only these three columns may reach ORDER BY. Any other value, null included, falls
            // back to ReportID.
            if (SortField != "ReportName" && SortField != "Remark" && SortField != "ReportID")
                SortField = "ReportID";
            // Only the word DESC, in any letter case, sorts descending. Null or any other value
            // gives ASC.
            SortDirect = string.Equals(SortDirect, "DESC", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC";
            string sqlWhere = string.Format(@" And ReportName like '%{0}%' ", safeKey);
            // {0} and {1} land in the ROW_NUMBER ORDER BY, and {2} is appended after the
            // always-true 2>1. The filter therefore narrows the rows before they are numbered, so
            // page windows count only matching reports.
            sql = string.Format(sql, SortField,SortDirect,sqlWhere);
            OleDbParameter[] ps = {new OleDbParameter("@PAGE_SIZE",OleDbType.Integer),
                                    new OleDbParameter("@PAGE_NO",OleDbType.Integer)
                                };
            ps[0].Value = pageSize;
            ps[1].Value = pageNo;
            // The page window uses the same arithmetic as ReportListGetList, so the DataSet holds
            // at most pageSize rows.
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, sql, ps);

            // Uses the same ReportName filter as the page query, so rowCount is the filtered total
            // rather than the table size.
            sql = "Select Count(*) As iCount from ReportList Where ReportName like '%{0}%' ";
            sql = string.Format(sql, safeKey);
            rowCount = 0;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql))
            {
                while (dr.Read())
                {
                    FieldLoader loader = new FieldLoader(dr);
                    loader.LoadInt32("iCount", ref rowCount);

                }
            }

            // Ceiling division: 25 rows at pageSize 10 gives (25 + 9) / 10 = 3 pages, and 0 rows
            // gives 0 pages. A pageSize of 0 throws DivideByZeroException here.
            int pageCount = (rowCount + pageSize - 1) / pageSize;
            // The page rows are handed to GetJson with ReportID as the id column, along with the
            // requested page number, the page count and the filtered total.
            json = DBCommon.GetJson(ds.Tables[0], "ReportID", pageNo, pageCount, rowCount);
            return json;

        }
    }
}
