/*
 * Reads and writes rows of the ProductSort table through the static OleDbHelper, and keeps no
 * state between calls. Single-row lookups map the first matching row into a ProductSortObject, and
 * list lookups map every row into a ProductSortList. The client variant returns a raw DataTable
 * instead. Sorts form a tree through ParentSortID, with 0 marking the top level, and
 * GetDefaultSortID uses ProductSortGetByParentID and ProductSortInsert so that a top-level sort
 * exists. Values go in as OLE DB parameters, which the provider binds by position, so each
 * parameter array must follow the placeholder order in its SQL.
 */
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using IxsaZo.Portal.Facilities;
using IxsaZo.Portal.BizEntities;

namespace IxsaZo.Portal.DAC
{
    public class ProductSorts
    {
        #region 提供产品分类基本资料

        /// <summary>
        /// Returns null when no row has this SortID. If several rows matched, only the first one
        /// read is mapped.
        /// </summary>
        public static ProductSortObject ProductSortGeBySortID(int SortID)
        {
            ProductSortObject myOb = null;
            string sql = "Select * From ProductSort Where SortID=@SortID ";
            OleDbParameter[] ps ={new OleDbParameter("@SortID", OleDbType.Integer) 
							 };
            ps[0].Value = SortID;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql, ps))
            {
                if (dr.Read())
                    myOb = new ProductSortObject(dr);
            }
            return myOb;
        }

        

        /// <summary>
        /// Returns the SortID of the first top-level sort, the one with ParentSortID 0. "First" is
        /// the order the database yields, because the lookup has no ORDER BY.
        /// </summary>
        public static int GetDefaultSortID()
        {
            int SortID = 0;
            ProductSortList myList = ProductSorts.ProductSortGetByParentID(0);
            if (myList.Count > 0)
            {
                SortID = myList[0].SortID;
            }
            else
            {
                // With no top-level sort, one is created with order 0, MemberID 0 and a fixed name
                // and remark. The id that ExecuteInsert gives back is returned, so later calls
                // find this row instead of inserting again.
                SortID=ProductSorts.ProductSortInsert(0,"默认分类",0,0,"系统生成");
            }
            return SortID;
        }

        /// <summary>
        /// Matches the exact name and returns 0 when nothing matches, so 0 is the not-found signal.
        /// With duplicate names, the first row read wins.
        /// </summary>
        public static int ProductSortGeSortIDBySortName(string  SortName)
        {
            ProductSortObject myOb = null;
            string sql = "Select * From ProductSort Where SortName=@SortName ";
            OleDbParameter[] ps ={new OleDbParameter("@SortName", OleDbType.VarChar) 
							 };
            ps[0].Value = SortName;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql, ps))
            {
                if (dr.Read())
                    myOb = new ProductSortObject(dr);
            }
            int SortID = (myOb == null) ? 0 : myOb.SortID;
            return SortID;
        }

        public static DataTable ProductSortGetListForClient(int MemberID)
        {
            // MemberID is an int, so formatting it into the SQL text yields only digits and an
            // optional minus sign. All matching rows come back as the first table of the DataSet,
            // which is empty when the member has none.
            string sql = string.Format("Select * FROM ProductSort Where MemberID={0} ",MemberID);
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, sql);
            DataTable dt = ds.Tables[0];
            return dt;
        }

        /// <summary>
        /// 取产成品目录
        /// </summary>
        public static ProductSortList ProductSortGetForFinishedProduct()
        {
            // Lists only the direct children of sort 7. Deeper levels of the tree are not
            // included.
            ProductSortList myList = new ProductSortList();
            string sql = "Select * FROM ProductSort Where ParentSortID=7 ";
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql))
            {
                while (dr.Read())
                    myList.Add(new ProductSortObject(dr));
            }

            return myList;
        }

        /// <summary>
        /// Passing 0 yields the top-level sorts, which GetDefaultSortID relies on. An unknown
        /// parent gives an empty list rather than null, and rows keep database order because there
        /// is no ORDER BY.
        /// </summary>
        public static ProductSortList ProductSortGetByParentID(int ParentSortID)
        {
            ProductSortList myList = new ProductSortList();
            string sql = "Select * FROM ProductSort Where ParentSortID=@ParentSortID";
            OleDbParameter[] ps ={new OleDbParameter("@ParentSortID",OleDbType.Integer) 
                                 };
            ps[0].Value = ParentSortID;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql, ps))
            {
                while (dr.Read())
                    myList.Add(new ProductSortObject(dr));
            }

            return myList;
        }


        public static ProductSortList ProductSortGetList()
        {
            ProductSortList myList = new ProductSortList();
            string sql = "Select * FROM ProductSort ";
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql))
            {
                while (dr.Read())
                    myList.Add(new ProductSortObject(dr));
            }
            return myList;
        }


        /// <summary>
        /// SortCode is not set on insert; ProductSortUpdate can fill it in later. The new sort gets
        /// the given parent, so passing 0 makes it top-level.
        /// </summary>
        public static int ProductSortInsert(int ParentSortID, string SortName, int OrderNo, int MemberID, string Remark)
        {
            int iRet = 0;
            string sql = @"INSERT INTO ProductSort(ParentSortID,SortName,OrderNo,MemberID,Remark)
                              VALUES(@ParentSortID,@SortName,@OrderNo,@MemberID,@Remark)";

            OleDbParameter[] ps = {new OleDbParameter("@ParentSortID",OleDbType.Integer),
                                                  new OleDbParameter("@SortName",OleDbType.VarChar),
                                                  new OleDbParameter("@OrderNo",OleDbType.Integer),
                                                  new OleDbParameter("@MemberID",OleDbType.Integer),
                                                  new OleDbParameter("@Remark",OleDbType.VarChar)
            };
            ps[0].Value = ParentSortID;
            ps[1].Value = SortName;
            ps[2].Value = OrderNo;
            ps[3].Value = MemberID;
            ps[4].Value = Remark;
            // Returns the new row's SortID, read on the connection that inserted it.
            iRet = OleDbHelper.ExecuteInsert(OleDbHelper.CONN_STRING, CommandType.Text, sql, ps);
            return iRet;
        }


        /// <summary>
        /// Rewrites the name, code and remark of one sort and leaves ParentSortID and OrderNo
        /// untouched. Moving a sort to another parent is done by ProductSortUpdateParentID.
        /// </summary>
        public static int ProductSortUpdate(int SortID, string SortName, string SortCode, string  Remark)
        {
            int iRet = 0;
            string sqlUpdate = @"Update ProductSort Set SortName=@SortName,SortCode=@SortCode,Remark=@Remark Where SortID=@SortID;";
            // SortID is bound last because it is the last placeholder in the statement, after the
            // three SET values.
            OleDbParameter[] ps ={
                                  new OleDbParameter("@SortName",OleDbType.VarChar),                                 
                                  new OleDbParameter("@SortCode",OleDbType.VarChar),  
                                  new OleDbParameter("@Remark",OleDbType.VarChar),                                
                                  new OleDbParameter("@SortID",OleDbType.Integer)
                                 };
            ps[0].Value = SortName;
            ps[1].Value = SortCode;
            ps[2].Value = Remark;
            ps[3].Value = SortID;
            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sqlUpdate, ps);
            // Callers get 0 here whether or not any row was updated.
            return iRet;
        }

        public static int ProductSortUpdateParentID(int SortID,int ParentSortID)
        {
            int iRet = 0;
            string sqlUpdate = @"Update ProductSort Set ParentSortID=@ParentSortID Where SortID=@SortID;";
            OleDbParameter[] ps ={
                                  new OleDbParameter("@ParentSortID",OleDbType.Integer),
                                  new OleDbParameter("@SortID",OleDbType.Integer) 
                                 };
            ps[0].Value = ParentSortID;
            ps[1].Value = SortID;
            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sqlUpdate, ps);
            // ps[1] holds the SortID passed in, so the result is that same id parsed back from its
            // text form. It does not show whether any row changed.
            iRet = int.Parse(ps[1].Value.ToString());          
            return iRet;
        }


        public static int ProductSortDelete(int SortID)
        {
            string sql = "Delete From ProductSort Where SortID = @SortID;";
            OleDbParameter[] ps ={new OleDbParameter("@SortID",OleDbType.Integer) };
            ps[0].Value = SortID;
            // Returns the count from ExecuteNonQuery, so 0 means no sort had this id. Child sorts
            // that point at this SortID through ParentSortID are left in place.
            int ret = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, ps);
            return ret;
        }
        #endregion
    }
}
