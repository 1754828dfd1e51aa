/*
 * Data access for equipment records, issued through OleDbHelper against OleDbHelper.CONN_STRING.
 * Lookups join EquipInfo to vendor, department, category and status tables. A single record comes
 * back as an EquipInfoObject, while lists and print data come back as DataTables filtered by
 * category, department or a search key. Add and Edit fill parameters by reflection, matching each
 * parameter name to a property of the same name on EquipInfoObject. Import feeds every row of a
 * DataTable through the connection-taking Add overload on one shared connection, resolving names
 * to IDs first.
 */
using System;
using System.Data;
using System.Data.OleDb;
using IxsaZo.Portal.Facilities;
using IxsaZo.Portal.BizEntities;


namespace IxsaZo.Portal.DAC
{
    /// <summary>
    /// 设备信息
    /// </summary>
    public class EquipInfos
    {
        
        /// <summary>
        /// 根据设备ID获取设备信息
        /// </summary>
        public static EquipInfoObject EquipInfoGetByEquipID(int EquipID)
        {
            EquipInfoObject pio = null;

            // Left joins keep the equipment row even when its vendor, department, category or
            // status has no match; the joined name columns then come back null.
            string ssqlCom = @"Select A.*,B.VendorName,C.DeptName,D.CategoryName,E.StatusName From (((EquipInfo A
                        Left Join VendorInfo B On (A.VendorID=B.VendorID))
                        Left Join SysDeptInfo C On (A.DeptID=C.DeptID))
                        Left Join EquipCategory D On (A.CategoryID=D.CategoryID))
                        Left Join EquipStatus E On (A.Status=E.StatusID)  Where A.EquipID=@EquipID ";

            // OLE DB binds parameters by position, not by name, so the order of this array must
            // match the order of the markers in the SQL.
            OleDbParameter[] parms = new OleDbParameter[]{
				 new OleDbParameter("@EquipID",OleDbType.Integer)};
            parms[0].Value = EquipID;

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, ssqlCom, parms))
            {
                // Only the first matching row is read; the method returns null when no equipment
                // has the ID.
                if (dr.Read())
                    pio = new EquipInfoObject(dr);
            }
            return pio;
        }
        /// <summary>
        /// 设备清单打印
        /// </summary>
        /// <param name="EquipIDs">ID组</param>
        public static DataTable EquipInfoGetForPrint(string EquipIDs)
        {
            // The column aliases become the column names of the returned table, so the output
            // carries display headings instead of field names.
            string ssqlCom = @"Select A.EquipID as 设备ID,A.EquipName as 设备名称,A.EquipCode as 设备编码,A.EquipModal as 设备型号,B.VendorName as 供应商,C.DeptName as 使用部门,
                        A.BuyDate as 购买日期,A.EquipUser as 使用人,E.StatusName as 设备状态 From (((EquipInfo A
                        Left Join VendorInfo B On (A.VendorID=B.VendorID))
                        Left Join SysDeptInfo C On (A.DeptID=C.DeptID))
                        Left Join EquipCategory D On (A.CategoryID=D.CategoryID))
                        Left Join EquipStatus E On (A.Status=E.StatusID)  Where A.EquipID in (@EquipID) ";

            OleDbParameter[] parms = new OleDbParameter[]{
				 new OleDbParameter("@EquipID",OleDbType.VarChar)};
            parms[0].Value = EquipIDs;
            if (EquipIDs != null)
            {
                // Each comma-separated piece is trimmed and converted through SafeConvert.ToInt32
                // before the list is spliced into the IN clause. For example, "3, 7" becomes
                // "3,7".
                string[] ids = EquipIDs.Split(',');
                for (int i = 0; i < ids.Length; i++)
                    ids[i] = SafeConvert.ToInt32(ids[i].Trim()).ToString();
                EquipIDs = string.Join(",", ids);
            }
            // The marker is replaced in the text itself, because a single parameter cannot expand
            // into several IN values.
            ssqlCom = ssqlCom.Replace("@EquipID", EquipIDs);

            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, ssqlCom, null);
            ds.DataSetName = "设备";
            DataTable dt = ds.Tables[0];
            dt.TableName = "详情";

            return dt;
        }
        /// <summary>
        /// 设备列表
        /// </summary>
        public static DataTable EquipInfoGetList(int CategoryID, string Key)
        {
            string ssqlCom = @"Select A.*,B.VendorName,C.DeptName,D.CategoryName,E.StatusName From (((EquipInfo A
                        Left Join VendorInfo B On (A.VendorID=B.VendorID))
                        Left Join SysDeptInfo C On (A.DeptID=C.DeptID))
                        Left Join EquipCategory D On (A.CategoryID=D.CategoryID))
                        Left Join EquipStatus E On (A.Status=E.StatusID) Where 2>1 {0} ";


            string strWhere = "";

            // A positive ID filters to that category, -99 selects equipment with no category (null
            // or 0), and any other value adds no category filter.
            if (CategoryID > 0)
            {
                strWhere += string.Format(" And A.CategoryID = {0} ", CategoryID);
            }
            else
            {
                if (CategoryID == -99)
                {
                    strWhere += " And ((A.CategoryID is null) or (A.CategoryID=0)) ";
                }
            }
            // The key is matched as a substring of name, code or PY, with single quotes doubled.
            // An empty key adds no condition.
            if (Key != "")
            {
                strWhere += string.Format(" And ((A.EquipName like '%{0}%') or (A.EquipCode like '%{0}%') " +
                    "or (A.PY like '%{0}%')) ", (Key ?? "").Replace("'", "''"));
            }

            ssqlCom = string.Format(ssqlCom, strWhere);
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, ssqlCom, null);
            DataTable dt = ds.Tables[0];

            return dt;
        }

        /// <summary>
        /// 根据部门ID取设备列表
        /// </summary>
        public static DataTable EquipInfoGetListByDeptID(int DeptID, string Key)
        {
            string ssqlCom = @"Select A.*,B.VendorName,C.DeptName,D.CategoryName,E.StatusName From (((EquipInfo A
                        Left Join VendorInfo B On (A.VendorID=B.VendorID))
                        Left Join SysDeptInfo C On (A.DeptID=C.DeptID))
                        Left Join EquipCategory D On (A.CategoryID=D.CategoryID))
                        Left Join EquipStatus E On (A.Status=E.StatusID) Where 2>1 {0} ";


            string strWhere = "";

            // Only a positive DeptID filters; 0 or a negative ID lists equipment from every
            // department.
            if (DeptID > 0)
            {
                strWhere += string.Format(" And A.DeptID = {0} ", DeptID);
            }

            if (Key != "")
            {
                strWhere += string.Format(" And ((A.EquipName like '%{0}%') or (A.EquipCode like '%{0}%') " +
                    "or (A.PY like '%{0}%')) ", (Key ?? "").Replace("'", "''"));
            }

            ssqlCom = string.Format(ssqlCom, strWhere);
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, ssqlCom, null);
            DataTable dt = ds.Tables[0];

            return dt;
        }

        
        /// <summary>
        /// 新增设备
        /// </summary>
        public static int EquipInfoAdd(EquipInfoObject pio)
        {
            int iResult = 0;
            // The connection is disposed as soon as the single insert returns.
            using (OleDbConnection conn = new OleDbConnection(OleDbHelper.CONN_STRING))
            {
                iResult = EquipInfoAdd(conn, pio);
            }

            return iResult;
        }
        
        /// <summary>
        /// 新增设备
        /// </summary>
        public static int EquipInfoAdd(OleDbConnection conn, EquipInfoObject pio)
        {

            // Position is bracketed so that it is read as a column name. AddDate is written here
            // but not by EquipInfoEdit, so an edit keeps the original value.
            string ssqlCom = @"INSERT INTO EquipInfo(CategoryID ,EquipCode ,EquipName ,VendorID ,EquipModal ,Weight ,BuyDate ,UseDate ,BuyPrice ,DeptID ,EquipUser ,[Position] ,Status ,UserID ,AddDate ,Remark)
                              VALUES(@CategoryID ,@EquipCode ,@EquipName ,@VendorID ,@EquipModal ,@Weight ,@BuyDate ,@UseDate ,@BuyPrice ,@DeptID ,@EquipUser ,@Position ,@Status ,@UserID ,@AddDate ,@Remark);";
            OleDbParameter[] parms ={
                  new OleDbParameter("@CategoryID",OleDbType.Integer),
                 new OleDbParameter("@EquipCode",OleDbType.VarChar),
                 new OleDbParameter("@EquipName",OleDbType.VarChar),
                 new OleDbParameter("@VendorID",OleDbType.Integer),
                 new OleDbParameter("@EquipModal",OleDbType.VarChar),
                 new OleDbParameter("@Weight",OleDbType.Decimal),
                 new OleDbParameter("@BuyDate",OleDbType.Date),
                 new OleDbParameter("@UseDate",OleDbType.Date),
                 new OleDbParameter("@BuyPrice",OleDbType.Decimal),
                 new OleDbParameter("@DeptID",OleDbType.Integer),
                 new OleDbParameter("@EquipUser",OleDbType.VarChar),
                 new OleDbParameter("@Position",OleDbType.VarChar),
                 new OleDbParameter("@Status",OleDbType.Integer),
                 new OleDbParameter("@UserID",OleDbType.Integer),
                 new OleDbParameter("@AddDate",OleDbType.Date),
                 new OleDbParameter("@Remark",OleDbType.VarChar)
				
			};
            // For each parameter, the name without "@" must be a public property of
            // EquipInfoObject. For example, "@BuyDate" reads pio.BuyDate. A name with no matching
            // property makes GetProperty return null, and the call on it throws.
            for (int i = 0; i < parms.Length; i++)
            {
                string strPara = parms[i].ParameterName;
                string strField = strPara.Replace("@", "");
                OleDbType fildType = parms[i].OleDbType;
                object propValue = pio.GetType().GetProperty(strField).GetValue(pio, null);
                switch (fildType)
                {
                    case OleDbType.VarChar:
                        // A text property that is null throws here, because ToString is called on
                        // it directly.
                        parms[i].Value = propValue.ToString();
                        break;
                    case OleDbType.Integer:
                        parms[i].Value = SafeConvert.ToInt32(propValue);
                        break;
                    case OleDbType.Decimal:
                        parms[i].Value = SafeConvert.ToDecimal(propValue);
                        break;
                    case OleDbType.Date:
                        DateTime dt = SafeConvert.ToDateTime(propValue);
                        // DateTime.MinValue means no date and is stored as NULL; any other date is
                        // stored as is.
                        if (dt == DateTime.MinValue)
                        {
                            parms[i].Value = DBNull.Value;
                        }
                        else
                        {
                            parms[i].Value = dt;
                        }
                        break;
                }
            }
            // Returns the provider's affected-row count, normally 1 for a successful insert.
            int val = OleDbHelper.ExecuteNonQuery(conn, CommandType.Text, ssqlCom, parms);
            return val;
      
        }

        /// <summary>
        /// 修改设备
        /// </summary>
        public static int EquipInfoEdit(EquipInfoObject pio)
        {
            string ssqlCom = @"Update EquipInfo Set CategoryID =@CategoryID,EquipCode =@EquipCode ,EquipName=@EquipName ,VendorID =@VendorID,EquipModal =@EquipModal,
                    Weight=@Weight ,BuyDate =@BuyDate,UseDate=@UseDate ,BuyPrice=@BuyPrice ,DeptID=@DeptID ,EquipUser=@EquipUser ,[Position]=@Position ,
                    Status=@Status ,UserID =@UserID,Remark=@Remark Where EquipID= @EquipID;";
            // EquipID is last, matching the WHERE marker that follows all the SET markers, so
            // positional binding lines up.
            OleDbParameter[] parms ={
                  new OleDbParameter("@CategoryID",OleDbType.Integer),
                 new OleDbParameter("@EquipCode",OleDbType.VarChar),
                 new OleDbParameter("@EquipName",OleDbType.VarChar),
                 new OleDbParameter("@VendorID",OleDbType.Integer),
                 new OleDbParameter("@EquipModal",OleDbType.VarChar),
                 new OleDbParameter("@Weight",OleDbType.Decimal),
                 new OleDbParameter("@BuyDate",OleDbType.Date),
                 new OleDbParameter("@UseDate",OleDbType.Date),
                 new OleDbParameter("@BuyPrice",OleDbType.Decimal),
                 new OleDbParameter("@DeptID",OleDbType.Integer),
                 new OleDbParameter("@EquipUser",OleDbType.VarChar),
                 new OleDbParameter("@Position",OleDbType.VarChar),
                 new OleDbParameter("@Status",OleDbType.Integer),
                 new OleDbParameter("@UserID",OleDbType.Integer),
                 new OleDbParameter("@Remark",OleDbType.VarChar),
				 new OleDbParameter("@EquipID",OleDbType.Integer)
			};
            for (int i = 0; i < parms.Length; i++)
            {
                string strPara = parms[i].ParameterName;
                string strField = strPara.Replace("@", "");
                OleDbType fildType = parms[i].OleDbType;
                object propValue = pio.GetType().GetProperty(strField).GetValue(pio, null);
                switch (fildType)
                {
                    case OleDbType.VarChar:
                        parms[i].Value = propValue.ToString();
                        break;
                    case OleDbType.Integer:
                        parms[i].Value = SafeConvert.ToInt32(propValue);
                        break;
                    case OleDbType.Decimal:
                        parms[i].Value = SafeConvert.ToDecimal(propValue);
                        break;
                    case OleDbType.Date:
                        DateTime dt = SafeConvert.ToDateTime(propValue);
                        if (dt == DateTime.MinValue)
                        {
                            parms[i].Value = DBNull.Value;
                        }
                        else
                        {
                            parms[i].Value = dt;
                        }
                        break;
                }
            }
            // Opens its own connection from the connection string rather than accepting one, so
            // edits cannot share the import's connection.
            int val = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, ssqlCom, parms);
            return val;
        }
        /// <summary>
        /// 更新设备使用部门
        /// </summary>
        public static int EquipInfoUpdateDept(int EquipID,int DeptID,string EquipUser)
        {
            string ssqlCom = @"Update EquipInfo Set DeptID=@DeptID,EquipUser=@EquipUser Where EquipID= @EquipID;";
            OleDbParameter[] parms ={
                 new OleDbParameter("@DeptID",OleDbType.Integer),
                 new OleDbParameter("@EquipUser",OleDbType.VarChar),
                 new OleDbParameter("@EquipID",OleDbType.Integer)
			};
            // Values are set by index in the same order as the markers in the UPDATE.
            parms[0].Value = DeptID;
            parms[1].Value = EquipUser;
            parms[2].Value = EquipID;

            int val = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, ssqlCom, parms);
            return val;
        }
        /// <summary>
        /// 导入所有设备
        /// </summary>
        public static int EquipInfoImport(DataTable dt)
        {
            int iResult = 0;
            // One connection serves every row. The table's columns that carry EquipInfo's column
            // names fill the object; the vendor, department, category and status names become
            // IDs, and an unknown vendor, department or category is created on the way.
            using (OleDbConnection conn = new OleDbConnection(OleDbHelper.CONN_STRING))
            {
                using (DataTableReader reader = dt.CreateDataReader())
                {
                    while (reader.Read())
                    {
                        EquipInfoObject pio = new EquipInfoObject(reader);
                        // Rows with a blank equipment name are skipped and not counted.
                        if (pio.EquipName.Trim() == "")
                        {
                            continue;
                        }
                        pio.VendorID = VendorInfos.VendorInfoGetVendorIDByVendorName(conn, pio.VendorName);
                        pio.DeptID = SysDeptInfos.SysDeptInfoGetDeptIDByDeptName(conn, pio.DeptName);
                        pio.CategoryID = EquipCategorys.EquipCategoryGeCategoryIDByCategoryName(conn, pio.CategoryName);
                        // The IDs are resolved on the same open connection before the insert, so
                        // each row's foreign keys are set when EquipInfoAdd runs.
                        pio.Status = EquipStatuss.EquipStatusGetStatusIDByStatusName(conn, pio.StatusName);
                        EquipInfoAdd(conn, pio);
                        // Counts rows passed to EquipInfoAdd, not the affected-row count that it
                        // returns.
                        iResult++;
                    }
                }
            }
            return iResult;
        }
        /// <summary>
        /// 删除设备
        /// </summary>
        public static int EquipInfoDelete(int EquipID)
        {
            string ssqlCom = @"Delete From EquipInfo Where EquipID = @EquipID;";


            OleDbParameter[] parms ={
				 new OleDbParameter("@EquipID",OleDbType.Integer)
			};
            parms[0].Value = EquipID;

            // Returns the number of rows removed, which is 0 when no equipment has the ID.
            int val = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, ssqlCom, parms);
            return val;
        }
       
    }
}
