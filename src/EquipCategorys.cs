/*
 * Reads and writes rows of the EquipCategory table through OleDbHelper, building parameterised SQL
 * and turning reader rows into EquipCategoryObject or EquipCategoryList. Categories form a tree
 * through ParentCategoryID, and 0 marks a root. GetDefaultCategoryID and the name lookup both fall
 * back on EquipCategoryInsert when nothing matches, so these reads can add a row. The overloads
 * that take an OleDbConnection let a lookup and its insert, and an insert and its identity read,
 * share one connection. The overloads without one create a connection from CONN_STRING and dispose
 * it when the call returns.
 */
using System;
using System.Data;
using System.Data.OleDb;

using IxsaZo.Portal.BizEntities;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.DAC
{ 
	/// <summary>
	/// Holds no state: every member is static, and each call builds its own command and parameters.
	/// </summary>
	public class EquipCategorys
	{	
        /// <summary>
        /// 根据CategoryID对象获取设备类型对象
		/// </summary>
		/// <param name="CategoryID"></param>
		/// <returns>如果未找到则为null</returns>
        public static EquipCategoryObject EquipCategoryGetByCategoryID(int CategoryID)
		{
            // Stays null when no row matches; when several rows match, only the first one read is
            // used.
            EquipCategoryObject re = null;

            string sql = "Select * From EquipCategory Where CategoryID=@CategoryID ";
			OleDbParameter[] cmdParms =
				{
					new OleDbParameter("@CategoryID",OleDbType.Integer),
				};

            cmdParms[0].Value = CategoryID;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql, cmdParms))
			{
			if (dr.Read())
                    re = new EquipCategoryObject(dr);
			}
			return re;
		}

        /// <summary>
        /// 获取默认设备类型ID
        /// </summary>
        /// <returns></returns>
        public static int GetDefaultCategoryID()
        {
            int re = 0;
            // Roots are categories whose ParentCategoryID is 0. The first root the query returns
            // wins, and the query has no ORDER BY, so with several roots the pick follows the
            // database's row order.
            EquipCategoryList cl =EquipCategoryGetByParentID(0);
            if (cl.Count > 0)
            {
                re = cl[0].CategoryID;
            }
            else
            {
                // When there is no root yet, a root category with order 0 is created and its new
                // ID is returned, so a caller gets a usable ID even on an empty table.
                re = EquipCategoryInsert(0, "默认分类", 0, "系统生成");
            }
            return re;
        }

        /// <summary>
        /// 按设备类型名称获取设备类型ID
        /// </summary>
        public static int EquipCategoryGeCategoryIDByCategoryName(string CategoryName)
        {
            int re = 0;

            // The connection is disposed only after the lookup and any insert it triggers have
            // both finished on it.
            using (OleDbConnection conn = new OleDbConnection(OleDbHelper.CONN_STRING))
            {
                re= EquipCategoryGeCategoryIDByCategoryName(conn,CategoryName);
            }
            return re;
        }
      /// <summary>
        /// 按设备类型名称获取设备类型ID
        /// </summary>
        public static int EquipCategoryGeCategoryIDByCategoryName(OleDbConnection conn, string CategoryName)
        {
            int re = 0;
            // A blank or whitespace-only name returns 0 without running a query or an insert.
            if (CategoryName.Trim() == "")
            {
                return 0;
            }
            try
            {
                EquipCategoryObject cm = null;
                string sql = "Select * From EquipCategory Where CategoryName=@CategoryName ";
                OleDbParameter[] cmdParms =
                    {
                        new OleDbParameter("@CategoryName",OleDbType.VarChar),
                    };

                cmdParms[0].Value = CategoryName;
                // The reader runs on conn, the same connection the insert below uses.
                using (OleDbDataReader dr = OleDbHelper.ExecuteReader(conn, CommandType.Text, sql, cmdParms))
                {
                    if (dr.Read())
                        cm = new EquipCategoryObject(dr);
                }

                // This is find-or-create: an unknown name becomes a new root category. Looking up
                // the same new name twice yields one row and the same ID both times.
                if (cm == null)
                {
                    re = EquipCategoryInsert(conn, 0, CategoryName, 0, "导入分类");
                }
                else
                {
                    re = cm.CategoryID;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookup or the insert is swallowed. Because re is assigned
                // only after a call returns, the method then returns 0.
                string v = ex.Message;
            }
            return re;
        }

        /// <summary>
        /// 获取设备类型列表
        /// </summary>
        public static DataTable EquipCategoryGetList()
        {
            string sql = @"Select * FROM EquipCategory  ";
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, sql, null);
            // Returns the first table of the data set, holding every column of every category,
            // with no filter and no order.
            DataTable dt = ds.Tables[0];
            return dt;
        }

        /// <summary>
        /// 按上级ID获取设备类型对象列表
        /// </summary>
        /// <param name="ParentCategoryID"></param>
        public static EquipCategoryList EquipCategoryGetByParentID(int ParentCategoryID)
        {
            // Returns an empty list, not null, when no category has this parent.
            EquipCategoryList cl = new EquipCategoryList();

            string sql = @"Select * FROM EquipCategory Where ParentCategoryID=@ParentCategoryID";
            OleDbParameter[] cmdParms =
				{
					new OleDbParameter("@ParentCategoryID",OleDbType.Integer),
				};

            cmdParms[0].Value = ParentCategoryID;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql, cmdParms))
            {
                while (dr.Read())
                {
                    cl.Add(new EquipCategoryObject(dr));
                }
            }
            return cl;
        }

		/// <summary>
        /// 获取全部设备类型对象列表
		/// </summary>
        public static EquipCategoryList EquipCategoryGet()
		{
            EquipCategoryList cl = new EquipCategoryList();
 
            string sql = @"Select * FROM EquipCategory ";
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql, null))
            {
                while (dr.Read())
                {
                    cl.Add(new EquipCategoryObject(dr));
                }
            }
            return cl;
		}

		/// <summary>
		/// 获取一个新的自动编号
		/// </summary>
		/// <returns></returns>
		public static int GetNewID()
		{
			int re = 0;
			// The aggregate yields a single row whose ID is the current largest CategoryID. That
			// value is returned as read, with nothing added to it.
			string sql = "Select Max(CategoryID) As ID From EquipCategory ";

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql, null))
			{
				while (dr.Read())
				{
					FieldLoader fl = new FieldLoader(dr);
					fl.LoadInt32("ID",ref re);
				}
			}
			return re;
		}

		/// <summary>
        /// 根据参数新建一个设备类型
		/// </summary>
		/// <param name="ParentCategoryID"></param>
		/// <param name="CategoryName"></param>
		/// <param name="OrderNo"></param>
		/// <param name="Remark"></param>
		/// <returns></returns>
        public static int EquipCategoryInsert(int ParentCategoryID,string CategoryName,int OrderNo,string Remark)
		{
            int re = 0;

            using (OleDbConnection conn = new OleDbConnection(OleDbHelper.CONN_STRING))
            {
                re = EquipCategoryInsert(conn, ParentCategoryID, CategoryName, OrderNo, Remark);
            }
            return re;
		}

        /// <summary>
        /// 根据参数新建一个设备类型
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="ParentCategoryID"></param>
        /// <param name="CategoryName"></param>
        /// <param name="OrderNo"></param>
        /// <param name="Remark"></param>
        /// <returns></returns>
        public static int EquipCategoryInsert(OleDbConnection conn, int ParentCategoryID, string CategoryName, int OrderNo, string Remark)
        {
            int re = 0;
            // CategoryID is left to the database. CategoryCode is not set here; only
            // EquipCategoryUpdate writes it.
            string sql = @"INSERT INTO EquipCategory(ParentCategoryID,CategoryName,OrderNo,Remark)
                              VALUES(@ParentCategoryID,@CategoryName,@OrderNo,@Remark)";
			// OleDb binds parameters by position, not by name, so this array must keep the order
			// of the placeholders in the VALUES list.
			OleDbParameter[] cmdParms =
				{
					new OleDbParameter("@ParentCategoryID",OleDbType.Integer),
					new OleDbParameter("@CategoryName",OleDbType.VarChar),
					new OleDbParameter("@OrderNo",OleDbType.Integer),
					new OleDbParameter("@Remark",OleDbType.VarChar)
				};
            cmdParms[0].Value = ParentCategoryID;
            cmdParms[1].Value = CategoryName;
            cmdParms[2].Value = OrderNo;
            cmdParms[3].Value = Remark;
            OleDbHelper.ExecuteNonQuery(conn, CommandType.Text, sql, cmdParms);
            // The new row's ID, read on conn, the connection that inserted it.
            re = OleDbHelper.GetIdentity(conn);
            return re;
        }

        /// <summary>
        /// 根据参数更新设备类型
        /// </summary>
		/// <param name="CategoryID"></param>
		/// <param name="CategoryName"></param>
		/// <param name="CategoryCode"></param>
		/// <param name="Remark"></param>
        /// <returns></returns>
        public static int EquipCategoryUpdate(int CategoryID, string CategoryName,string CategoryCode,string Remark)
        {
            int re = 0;
            // ParentCategoryID and OrderNo are not touched here; EquipCategoryUpdateParentID is
            // what moves a category under another parent.
            string sql = @"Update EquipCategory Set CategoryName=@CategoryName,CategoryCode=@CategoryCode,Remark=@Remark Where CategoryID=@CategoryID;";
			// @CategoryID is last in the array because it is last in the SQL, which positional
			// binding requires.
			OleDbParameter[] cmdParms =
				{
					new OleDbParameter("@CategoryName",OleDbType.VarChar),
					new OleDbParameter("@CategoryCode",OleDbType.VarChar),
					new OleDbParameter("@Remark",OleDbType.VarChar),
					new OleDbParameter("@CategoryID",OleDbType.Integer),
				};
			cmdParms[0].Value = CategoryName;
            cmdParms[1].Value = CategoryCode;
            cmdParms[2].Value = Remark;
			cmdParms[3].Value = CategoryID;
            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, cmdParms);
			// Returns 0 whatever happens, because the result of ExecuteNonQuery is not kept.
			return re;
		}

        /// <summary>
        /// 根据参数更新设备类型
        /// </summary>
        /// <param name="CategoryID"></param>
        /// <param name="ParentCategoryID"></param>
        public static int EquipCategoryUpdateParentID(int CategoryID, int ParentCategoryID)
        {
            int re = 0;
            string sql = @"Update EquipCategory Set ParentCategoryID=@ParentCategoryID Where CategoryID=@CategoryID;";
			OleDbParameter[] cmdParms =
				{
					new OleDbParameter("@ParentCategoryID",OleDbType.Integer),
					new OleDbParameter("@CategoryID",OleDbType.Integer),
				};
			cmdParms[0].Value = ParentCategoryID;
            cmdParms[1].Value = CategoryID;
            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, cmdParms);
            // Returns the ParentCategoryID that was passed in, read back from the parameter,
            // rather than a count of updated rows.
            re = int.Parse(cmdParms[0].Value.ToString());
			return re;
		}

		/// <summary>
		/// 删除一个设备类型
		/// </summary>
		/// <param name="CategoryID"></param>
		public static int EquipCategoryDelete(int CategoryID)
		{
            string sql = "Delete From EquipCategory Where CategoryID = @CategoryID;";
			OleDbParameter[] cmdParms =
				{
					new OleDbParameter("@CategoryID",OleDbType.Integer),
				};
			cmdParms[0].Value = CategoryID;
            // Returns whatever ExecuteNonQuery reports. Only the row with this ID is deleted;
            // categories that name it as their parent keep that ParentCategoryID.
            int re = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, cmdParms);
            return re;
        }

	}

}
