/*
 * Reads and writes rows of the INV_GoodsUnit table through OleDbHelper, running one parameterized
 * statement per method on OleDbHelper.CONN_STRING. Lookups return an InvGoodsUnitObject or null,
 * and the plain list returns a DataTable. The two paged methods number rows with ROW_NUMBER and
 * run a second count query to fill the out rowCount. InvGoodsUnitGetByUnitIDByUnitName calls
 * InvGoodsUnitInsert for a name it cannot find, so it returns an ID that was either found or newly
 * inserted. No state is kept between calls.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using IxsaZo.Portal.BizEntities;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.DAC
{
    public class InvGoodsUnits
    {
        /// <summary>
        /// 取得物料单位
        /// </summary>
        public static InvGoodsUnitObject InvGoodsUnitGetByGoodsUnitID(int GoodsUnitID)
        {
            // Stays null when no unit has this ID; only the first row read is used.
            InvGoodsUnitObject result = null;

            string strSql = @"Select * From INV_GoodsUnit Where GoodsUnitID=@GoodsUnitID ";
            OleDbParameter[] parameters ={
					new OleDbParameter("@GoodsUnitID",SqlDbType.Int)
				};
            parameters[0].Value = GoodsUnitID;

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, strSql, parameters))
            {
                if (dr.Read())
                    result = new InvGoodsUnitObject(dr);
            }
            return result;
        }

        /// <summary>
        /// 根据物料单位名称取得单位ID，不存在则新增
        /// </summary>
        public static int InvGoodsUnitGetByUnitIDByUnitName(string GoodsUnitName)
        {

            // Holds either the ID of the found unit or the ID returned by the insert below.
            int result = 0;
            InvGoodsUnitObject obj = null;

            string strSql = @"Select * From INV_GoodsUnit Where GoodsUnitName=@GoodsUnitName ";
            OleDbParameter[] parameters ={
					new OleDbParameter("@GoodsUnitName",SqlDbType.NVarChar)
				};
            parameters[0].Value = GoodsUnitName;

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, strSql, parameters))
            {
                // Matching is on the exact name; if several rows share the name, the first row the
                // reader returns wins.
                if (dr.Read())
                    obj = new InvGoodsUnitObject(dr);
            }

            if (obj == null)
            {
                // A name with no matching unit is inserted with an empty remark, so each new
                // spelling of a name creates its own unit.
                result= InvGoodsUnitInsert(GoodsUnitName, "");
            }
            else {
                result = obj.GoodsUnitID;
            }

            return result;
        }

        /// <summary>
        /// 查询物料单位列表
        /// </summary>
        public static DataTable InvGoodsUnitGetList()
        {
            // Returns all units unfiltered and in no set order, as the first table of the DataSet.
            string strSql = @"Select * from INV_GoodsUnit ";
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSql, null);
            DataTable dt = ds.Tables[0];

            return dt;
        }

        /// <summary>
        /// 新增物料单位
        /// </summary>
        public static int InvGoodsUnitInsert(string GoodsUnitName, string Remark)
        {
            int result = 0;

            string strSql = @"INSERT INTO INV_GoodsUnit(GoodsUnitName,Remark)
                              VALUES(@GoodsUnitName,@Remark)";
            OleDbParameter[] parameters ={
					new OleDbParameter("@GoodsUnitName",SqlDbType.NVarChar),
					new OleDbParameter("@Remark",SqlDbType.NVarChar)
				};

            parameters[0].Value = GoodsUnitName;
            parameters[1].Value = Remark;

            // Returns the new GoodsUnitID, read on the connection that inserted the row.
            result = OleDbHelper.ExecuteInsert(OleDbHelper.CONN_STRING, CommandType.Text, strSql, parameters);

            return result;
        }

        /// <summary>
        /// 更新物料单位
        /// </summary>
        public static void InvGoodsUnitUpdate(int GoodsUnitID, string GoodsUnitName, string Remark)
        {
            // An unknown GoodsUnitID updates no row, and the method returns nothing to signal it.
            string strSql = @"Update INV_GoodsUnit Set GoodsUnitName=@GoodsUnitName,Remark=@Remark 
                    Where GoodsUnitID= @GoodsUnitID";

            OleDbParameter[] parameters ={
					new OleDbParameter("@GoodsUnitName",SqlDbType.NVarChar),
                    new OleDbParameter("@Remark",SqlDbType.NVarChar),
					new OleDbParameter("@GoodsUnitID",SqlDbType.Int)
				};
            parameters[0].Value = GoodsUnitName;
            parameters[1].Value = Remark;
            parameters[2].Value = GoodsUnitID;
            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, strSql, parameters);
        }

        /// <summary>
        /// 分页获取单位列表
        /// </summary>
        public static InvGoodsUnitList InvGoodsUnitGetList(out int rowCount, int pageNo, int pageSize)
        {
            // Pages are numbered in GoodsUnitID order. pageNo 2 with pageSize 10 keeps rows 11 to
            // 20. pageNo 0 gives the range -9 to 0, which matches no row because ROW_NUMBER starts
            // at 1.
            string strSql = @"SELECT  T1.* From (Select *,ROW_NUMBER() OVER(ORDER BY GoodsUnitID  ) AS ROWNUMBER
				                FROM INV_GoodsUnit ) T1 
                                WHERE T1.ROWNUMBER BETWEEN (@PAGE_SIZE * (@PAGE_NO -1) + 1 ) AND ( @PAGE_SIZE * @PAGE_NO )
	                            ORDER BY T1.ROWNUMBER ";

            InvGoodsUnitList result = new InvGoodsUnitList();

            OleDbParameter[] parameters ={
					new OleDbParameter("@PAGE_SIZE",SqlDbType.Int),
					new OleDbParameter("@PAGE_NO",SqlDbType.Int)
				};
            parameters[0].Value = pageSize;
            parameters[1].Value = pageNo;

            // Each row of the page becomes one InvGoodsUnitObject; an empty page leaves the list
            // empty, not null.
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, strSql, parameters))
            {
                while (dr.Read())
                {
                    result.Add(new InvGoodsUnitObject(dr));
                }
            }

            //取总记录数
            strSql = @"Select Count(*) As iCount from INV_GoodsUnit Where 2>1 ";
            rowCount = 0;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, strSql, null))
            {
                while (dr.Read())
                {
                    FieldLoader field = new FieldLoader(dr);
                    field.LoadInt32("iCount", ref rowCount);
                }
            }

            return result;
        }

        /// <summary>
        /// 删除物料单位
        /// </summary>
        public static void InvGoodsUnitDelete(int GoodsUnitID)
        {
            string strSql = @"Delete From INV_GoodsUnit Where GoodsUnitID=@GoodsUnitID";
            OleDbParameter[] parameters ={
					new OleDbParameter("@GoodsUnitID",SqlDbType.Int)
				};

            parameters[0].Value = GoodsUnitID;
            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, strSql, parameters);
        }

        /// <summary>
        /// 取得json结果集
        /// </summary>
        public static string InvGoodsUnitGetListForJson(out int rowCount, int pageNo, int pageSize, string SortField, string SortDirect, string Key)
        {
            string result = "";

            // {0} and {1} take the sort column and direction, and {2} takes the name filter. "2>1"
            // is always true, so {2} can begin with And. Only the name, remark, ID and row number
            // are returned.
            string strSql = @" SELECT * From (SELECT GoodsUnitName,Remark,GoodsUnitID,ROW_NUMBER() OVER(ORDER BY {0} {1} ) AS ROWNUMBER 
                                FROM INV_GoodsUnit Where 2>1 {2} ) T1 
                                WHERE T1.ROWNUMBER BETWEEN (@PAGE_SIZE * (@PAGE_NO -1) + 1 ) AND ( @PAGE_SIZE * @PAGE_NO )
	                            ORDER BY T1.ROWNUMBER ";

            string strWhere = " And GoodsUnitName like @Key ";

            // A sort value that is empty or not a plain identifier falls back to GoodsUnitID
            // before it is spliced into the SQL.
            if (string.IsNullOrEmpty(SortField) || !Regex.IsMatch(SortField, @"^[A-Za-z_][A-Za-z0-9_]*$"))
                SortField = "GoodsUnitID";
            // Anything other than DESC, in any letter case, becomes ASC.
            if (!string.Equals(SortDirect, "DESC", StringComparison.OrdinalIgnoreCase))
                SortDirect = "ASC";

            strSql = string.Format(strSql, SortField, SortDirect, strWhere);
            OleDbParameter[] parameters ={
					new OleDbParameter("@Key",SqlDbType.NVarChar),
					new OleDbParameter("@PAGE_SIZE",SqlDbType.Int),
					new OleDbParameter("@PAGE_NO",SqlDbType.Int)
				};
            // A contains search: Key "kg" becomes "%kg%", and a null Key gives "%%", which matches
            // every non-null name.
            parameters[0].Value = "%" + Key + "%";
            parameters[1].Value = pageSize;
            parameters[2].Value = pageNo;

            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSql, parameters);

            //取总记录数
            strSql = @"Select Count(*) As iCount from INV_GoodsUnit Where GoodsUnitName like @Key ";
            OleDbParameter[] countParameters ={
					new OleDbParameter("@Key",SqlDbType.NVarChar)
				};
            countParameters[0].Value = "%" + Key + "%";
            // Set first so that rowCount stays 0 if the count query yields no row.
            rowCount = 0;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, strSql, countParameters))
            {
                while (dr.Read())
                {
                    FieldLoader field = new FieldLoader(dr);
                    field.LoadInt32("iCount", ref rowCount);
                }
            }

            //计算总页数
            int iPages = (rowCount + pageSize - 1) / pageSize;

            // iPages rounds up, so 25 rows at 10 per page give 3 and 20 rows give 2. A pageSize
            // of zero throws DivideByZeroException at that division, after both queries have
            // already run.
            result = DBCommon.GetJson(ds.Tables[0], "GoodsUnitID", pageNo, iPages, rowCount);

            return result;
        }
    }
}
