/*
 * Manages VendorInfo rows: lookup by ID or by name, keyword search, insert, update, bulk import
 * from a DataTable and delete. Insert and update build their parameters by reflection, taking each
 * value from the VendorInfoObject property whose name is the parameter name without the @. Both
 * recompute Py from VendorName first, so keyword search on Py stays in step with the name. Methods
 * that take an OleDbConnection let a caller run several steps on one connection: a name lookup may
 * fall through to an insert, and import adds many rows, each reading its new ID back on that same
 * connection.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text;
using IxsaZo.Portal.BizEntities;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.DAC
{
	/// <summary>
	/// 客户供应商信息类
	/// </summary>
	public class VendorInfos
	{
		#region VendorInfo Functions

		/// <summary>
        /// 返回 VendorInfoObject类型对象
		/// </summary>
        static public VendorInfoObject VendorInfoGeByVendorID(int VendorID)
		{
            // Returns null when no vendor has this ID.
            VendorInfoObject vio = null;
            string sql = @"Select * From VendorInfo Where VendorID=@VendorID ";
            OleDbParameter[] p = new OleDbParameter[] { new OleDbParameter("@VendorID", OleDbType.Integer) };
            p[0].Value = VendorID;
            using (IDataReader reader = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql, p))
            {
                if (reader.Read()) vio = new VendorInfoObject(reader);
            }
            return vio;
		}

        /// <summary>
        /// Wraps the connection overload in a connection it creates and disposes; CategoryName is
        /// passed through as the vendor name to resolve.
        /// </summary>
        static public int VendorInfoGetVendorIDByVendorName(string CategoryName)
        {
            int ProductID = 0;
            using (OleDbConnection conn = new OleDbConnection(OleDbHelper.CONN_STRING))
            {
                ProductID = VendorInfoGetVendorIDByVendorName(conn, CategoryName);
            }
            return ProductID;
        }

        /// <summary>
        /// 获取
        /// </summary>
        static public int VendorInfoGetVendorIDByVendorName(OleDbConnection conn , string VendorName)
        {
            // A blank or whitespace-only name returns 0 with no query and no insert; a null name
            // throws on Trim.
            if (VendorName.Trim() == "")
            {
                return 0;
            }

            VendorInfoObject vio = null;
            string sql = @"Select * From VendorInfo Where VendorName=@VendorName ";
            OleDbParameter[] p = new OleDbParameter[] { new OleDbParameter("@VendorName", OleDbType.VarChar) };
            p[0].Value = VendorName;
            using (IDataReader reader = OleDbHelper.ExecuteReader(conn, CommandType.Text, sql, p))
            {
                if (reader.Read()) vio = new VendorInfoObject(reader);
            }

            // Get-or-create: a name not yet in the table is inserted as a new vendor with only
            // VendorName set, and that vendor's new ID is returned; a known name returns the first
            // matching row's VendorID.
            int ID = 0;
            if (vio == null)
            {
                VendorInfoObject vendorInfo = new VendorInfoObject();
                vendorInfo.VendorName = VendorName;
                ID = VendorInfoAdd(conn, vendorInfo);
            }
            else
            {
                ID = vio.VendorID;
            }
            return ID;

        }

        static public DataTable VenderInfoGetList(string Key)
        {
            // 2>1 is always true, so the keyword clause can be appended as "And ..." or left out
            // without changing the query's shape; {0} receives keycs.
            string sql = @"select * from VendorInfo Where 2>1 {0} ";
            string keycs = "";
            OleDbParameter[] p = null;
            // An empty Key leaves p null and keycs empty, so every vendor is returned.
            if (Key != "")
            {
                keycs += @" And ((VendorName like @Key1) or (VendorCode like @Key2) 
                or (PY like @Key3)) ";
                p = new OleDbParameter[] 
                { 
                    new OleDbParameter("@Key1", OleDbType.VarChar),
                    new OleDbParameter("@Key2", OleDbType.VarChar),
                    new OleDbParameter("@Key3", OleDbType.VarChar),
                };
                // The key is wrapped in % on both sides for a contains match, and the same value
                // is bound three times because each LIKE has its own parameter. Example: Key "ab"
                // matches a row whose VendorName, VendorCode or Py contains "ab".
                p[0].Value = "%" + Key + "%";
                p[1].Value = "%" + Key + "%";
                p[2].Value = "%" + Key + "%";
            }

            sql = string.Format(sql, keycs);
            DataSet dst = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, sql, p);
            DataTable dt = dst.Tables[0];
            return dt;
        }

        /// <summary>
        /// Returns the largest VendorID currently stored, read through FieldLoader into ID, which
        /// stays 0 unless LoadInt32 assigns it.
        /// </summary>
        static public int GetNewID()
        {
            int ID = 0;
            string sql = @"Select Max(VendorID) As ID From VendorInfo ";
            using (IDataReader reader = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql, null))
            {
                while (reader.Read())
                {
                    FieldLoader loader = new FieldLoader(reader);
                    loader.LoadInt32("ID", ref ID);
                }
            }
            return ID;
        }

        /// <summary>
        /// Uses a dedicated connection for a single insert and returns the new vendor's ID from the
        /// connection overload.
        /// </summary>
        static public int VendorInfoAdd(VendorInfoObject pio)
        {
            int ret = 0;
            using (OleDbConnection conn = new OleDbConnection(OleDbHelper.CONN_STRING))
            {
                ret = VendorInfoAdd(conn, pio);
            }
            return ret;

        }

        static public int VendorInfoAdd(OleDbConnection conn, VendorInfoObject pio)
        {
            // Py is set to the initials that Pinyin.GetInitials computes from VendorName under the
            // GB2312 encoding, overwriting whatever the caller put on pio.
            pio.Py = Pinyin.GetInitials(pio.VendorName, Encoding.GetEncoding("GB2312"));
            string sql = @"INSERT INTO VendorInfo(VendorName,VendorCode,ContactPhone,MobilePhone,Address,Email,FaxNum,ContactMan,
                                ContactTitle,AccountBank,AccountNo,Py,Remark)
                              VALUES(@VendorName,@VendorCode,@ContactPhone,@MobilePhone,@Address,@Email,@FaxNum,@ContactMan,@ContactTitle,
                            @AccountBank,@AccountNo,@Py,@Remark);";


            OleDbParameter[] p = new OleDbParameter[] 
            { 
                        new OleDbParameter("@VendorName",   OleDbType.VarChar),
                        new OleDbParameter("@VendorCode",   OleDbType.VarChar),
                        new OleDbParameter("@ContactPhone", OleDbType.VarChar),
                        new OleDbParameter("@MobilePhone",  OleDbType.VarChar),
                        new OleDbParameter("@Address",      OleDbType.VarChar),
                        new OleDbParameter("@Email",        OleDbType.VarChar),
                        new OleDbParameter("@FaxNum",       OleDbType.VarChar),
                        new OleDbParameter("@ContactMan",   OleDbType.VarChar),
                        new OleDbParameter("@ContactTitle", OleDbType.VarChar),
                        new OleDbParameter("@AccountBank",  OleDbType.VarChar),
                        new OleDbParameter("@AccountNo",    OleDbType.VarChar),
                       
                        new OleDbParameter("@Py",           OleDbType.VarChar),
                        new OleDbParameter("@Remark",           OleDbType.VarChar),
                      
            };

            // Each parameter name, minus the @, must name a public property of VendorInfoObject:
            // GetProperty returns null for an unknown name, and the call on that null throws.
            // VarChar values go through ToString, so a null string property also throws.
            for (int i = 0; i < p.Length; i++)
            {
                string ParaName = p[i].ParameterName;
                string PropertyName = ParaName.Replace("@", "");
                OleDbType dbType = (p[i].OleDbType);

                object v = pio.GetType().GetProperty(PropertyName).GetValue(pio, null);
                switch (dbType)
                {
                    case OleDbType.VarChar:
                        p[i].Value = v.ToString();
                        break;

                    case OleDbType.Integer:
                        p[i].Value = SafeConvert.ToInt32(v);
                        break;

                    case OleDbType.Decimal:
                        p[i].Value = SafeConvert.ToDecimal(v);
                        break;

                    // A DateTime.MinValue result is written as DBNull, so an unset date is stored
                    // as NULL.
                    case OleDbType.Date:
                        DateTime dtTime = SafeConvert.ToDateTime(v);
                        if (dtTime == DateTime.MinValue)
                        {
                            p[i].Value = DBNull.Value;
                        }
                        else
                        {
                            p[i].Value = dtTime;
                        }
                        
                        break;
                    
                }
            }

            int ret = OleDbHelper.ExecuteNonQuery(conn, CommandType.Text, sql, p);
            // The affected-row count is replaced by the new vendor's ID, read on the same
            // connection as the insert.
            ret = OleDbHelper.GetIdentity(conn);
            return ret;
        }

        /// <summary>
        /// Updates the row matched by VendorID with every listed column, so properties left empty
        /// on pio overwrite stored values. Py is recomputed as in VendorInfoAdd. Returns the number
        /// of rows changed.
        /// </summary>
        static public int VendorInfoEdit(VendorInfoObject pio)
        {
            pio.Py = Pinyin.GetInitials(pio.VendorName, Encoding.GetEncoding("GB2312"));
            string sql = @"Update VendorInfo Set VendorName=@VendorName,VendorCode=@VendorCode,ContactPhone=@ContactPhone,
                MobilePhone=@MobilePhone,Address=@Address,Email=@Email,FaxNum=@FaxNum,ContactMan=@ContactMan,
                ContactTitle=@ContactTitle,AccountBank=@AccountBank,AccountNo=@AccountNo,Py=@Py,Remark=@Remark Where VendorID= @VendorID;";
            OleDbParameter[] p = new OleDbParameter[] 
            { 
                        new OleDbParameter("@VendorName",   OleDbType.VarChar),
                        new OleDbParameter("@VendorCode",   OleDbType.VarChar),
                        new OleDbParameter("@ContactPhone", OleDbType.VarChar),
                        new OleDbParameter("@MobilePhone",  OleDbType.VarChar),
                        new OleDbParameter("@Address",      OleDbType.VarChar),
                        new OleDbParameter("@Email",        OleDbType.VarChar),
                        new OleDbParameter("@FaxNum",       OleDbType.VarChar),
                        new OleDbParameter("@ContactMan",   OleDbType.VarChar),
                        new OleDbParameter("@ContactTitle", OleDbType.VarChar),
                        new OleDbParameter("@AccountBank",  OleDbType.VarChar),
                        new OleDbParameter("@AccountNo",    OleDbType.VarChar),
                       
                        new OleDbParameter("@Py",           OleDbType.VarChar),
                        new OleDbParameter("@Remark",           OleDbType.VarChar),
                        new OleDbParameter("@VendorID", OleDbType.Integer),
                      
            };

            // Same reflection mapping as VendorInfoAdd; the extra VendorID parameter takes the
            // Integer branch through SafeConvert.ToInt32.
            for (int i = 0; i < p.Length; i++)
            {
                string ParaName = p[i].ParameterName;
                string PropertyName = ParaName.Replace("@", "");
                OleDbType dbType = (p[i].OleDbType);

                object v = pio.GetType().GetProperty(PropertyName).GetValue(pio, null);
                switch (dbType)
                {
                    case OleDbType.VarChar:
                        p[i].Value = v.ToString();
                        break;

                    case OleDbType.Integer:
                        p[i].Value = SafeConvert.ToInt32(v);
                        break;

                    case OleDbType.Decimal:
                        p[i].Value = SafeConvert.ToDecimal(v);
                        break;

                    case OleDbType.Date:
                        DateTime dtTime = SafeConvert.ToDateTime(v);
                        if (dtTime == DateTime.MinValue)
                        {
                            p[i].Value = DBNull.Value;
                        }
                        else
                        {
                            p[i].Value = dtTime;
                        }
                        break;

                }
            }

            // Runs on a connection built from the connection string, not on one supplied by the
            // caller.
            int ret = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, p);
            return ret;
        }

        /// <summary>
        /// Adds each row whose VendorName is not blank, on one connection, taking the columns
        /// that carry VendorInfo's column names. Returns the number of vendors added.
        /// </summary>
        static public int VendorInfoImport(DataTable dt)
        {
            int ret = 0;
            using (OleDbConnection conn = new OleDbConnection(OleDbHelper.CONN_STRING))
            {
                using (DataTableReader reader = dt.CreateDataReader())
                {
                    while (reader.Read())
                    {
                        // Each VendorInfoObject is built from the current DataTableReader row.
                        VendorInfoObject vio = new VendorInfoObject(reader);
                        // Rows with a blank VendorName are skipped and not counted; a null
                        // VendorName throws on Trim.
                        if (vio.VendorName.Trim() == "")
                        {
                            continue;
                        }
                        // Rows are added on the shared connection. ret counts the calls made, not
                        // the IDs VendorInfoAdd returns, and no check for an existing name is made
                        // here, unlike VendorInfoGetVendorIDByVendorName.
                        VendorInfoAdd(conn, vio);
                        ret++;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the number of rows deleted, 0 for an unknown VendorID.
        /// </summary>
        static public int VendorInfoDelete(int VendorID)
        {
            string sql = @"Delete From VendorInfo Where VendorID = @VendorID;";
            OleDbParameter[] p = new OleDbParameter[] { new OleDbParameter("@VendorID", OleDbType.Integer) };
            p[0].Value = VendorID;
            int intRet = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, p);
            return intRet;
        }
		#endregion
	}
}
