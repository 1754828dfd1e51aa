/*
 * Reads and writes rows of the ProductInfo table, sometimes joined to unit, category, storage,
 * store and sales-category tables, through static methods that build SQL text and pass it to
 * OleDbHelper. Single-row lookups wrap the first reader row in a ProductInfoObject. List methods
 * fill a ProductInfoList or return a DataTable or JSON string, and paged methods run a page query
 * and then a separate Count(*) query whose result goes to the rowCount out parameter. The State
 * column is shared across methods: ProductInfoStop sets 2 and ProductInfoRestore sets 1. The stop
 * list reads State 2, while most other lists read only State 1. The three private helpers prepare
 * caller text that is spliced into SQL rather than bound.
 */
using System;
using System.Data;
using System.Data.OleDb;
using IxsaZo.Portal.Facilities;
using System.Text;
using IxsaZo.Portal.BizEntities;

namespace IxsaZo.Portal.DAC
{
    /// <summary>
    /// Has no fields, so every call depends only on its arguments and the database. Methods that
    /// take an OleDbConnection run on the caller's connection, so several calls can share it.
    /// </summary>
    public class ProductInfos
    {
        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' SQL literal, e.g. O'Neil
        /// becomes O''Neil. Null passes through, and string.Format then renders it as an empty
        /// string. LIKE wildcards such as % and _ are left as they are.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Wraps each dot-separated part of a column name in square brackets so it can be spliced
        /// where a parameter cannot go, such as ORDER BY or a SET target. Existing brackets are
        /// stripped first and any remaining ] is doubled: A.ProductName becomes [A].[ProductName],
        /// [Price] stays [Price], and a]b becomes [a]]b].
        /// </summary>
        private static string QuoteSortField(string field)
        {
            // Null or empty comes back unchanged.
            if (string.IsNullOrEmpty(field))
                return field;
            string[] parts = field.Split('.');
            for (int i = 0; i < parts.Length; i++)
                parts[i] = "[" + parts[i].Trim().TrimStart('[').TrimEnd(']').Replace("]", "]]") + "]";
            return string.Join(".", parts);
        }

        /// <summary>
        /// Maps a caller's sort direction to one of two fixed keywords, so only Asc or Desc ever
        /// reaches the ORDER BY text.
        /// </summary>
        private static string NormalizeSortDirect(string direct)
        {
            // Only desc gives Desc, in any letter case and with or without surrounding spaces.
            // Null, empty and every other value fall back to Asc, e.g. DESC gives Desc and
            // descending gives Asc.
            if (direct != null && direct.Trim().Equals("desc", StringComparison.OrdinalIgnoreCase))
                return "Desc";
            return "Asc";
        }

        /// <summary>
        /// Returns the product with the given ID, or null when no row matches.
        /// </summary>
        public static ProductInfoObject ProductInfoGeByProductID(int ProductID)
        {
            ProductInfoObject vpo = null;
            string sSQL = "";
            OleDbParameter[] paras;

            #region SqlString

            sSQL = "Select * From ProductInfo Where ProductID=@ProductID ";

            #endregion

            paras = new OleDbParameter[] { new OleDbParameter("@ProductID", OleDbType.Integer) };
            paras[0].Value = ProductID;

            // The using block disposes the reader before the object is returned, so
            // ProductInfoObject has to take what it needs from dr inside its constructor.
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING,
                                                                  CommandType.Text, sSQL, paras))
            {
                if (dr.Read())
                    vpo = new ProductInfoObject(dr);
            }
            return vpo;
        }


        /// <summary>
        /// Returns the product whose BarCode starts with Prefix and sorts highest as text, or null
        /// when none does.
        /// </summary>
        public static ProductInfoObject ProductInfoGeByPrefix(string Prefix)
        {
            ProductInfoObject vpo = null;
            string sSQL = "";

            #region SqlString

            // Descending order with Top 1 picks the largest match. For prefix 69 with bar codes
            // 6901 and 6950, the 6950 row comes back. The comparison is textual, so 699 would sort
            // above 6950.
            sSQL = "Select Top 1 * From ProductInfo  Where BarCode Like '{0}%'  Order By BarCode Desc ";
            // Prefix goes in as a literal after EscapeSql, so a % or _ in it still acts as a LIKE
            // wildcard. A null Prefix becomes an empty string, and the pattern then matches every
            // non-null bar code.
            sSQL = string.Format(sSQL, EscapeSql(Prefix));
            #endregion

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING,
                                                                  CommandType.Text, sSQL, null))
            {
                if (dr.Read())
                    vpo = new ProductInfoObject(dr);
            }
            return vpo;
        }

        /// <summary>
        /// Returns the highest ProductID currently stored, read on the caller's connection. The
        /// value is the current maximum, not one past it.
        /// </summary>
        public static int GetNewID(OleDbConnection conn)
        {
            int NewID = 0;
            string sSQL;

            #region SqlString

            sSQL = "Select Max(ProductID) As ID From ProductInfo ";

            #endregion

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(conn, CommandType.Text, sSQL, null))
            {
                // Max yields a single row, so this loop body runs once. What NewID holds when that
                // row is NULL on an empty table depends on FieldLoader.LoadInt32; NewID starts at
                // 0 and only LoadInt32 changes it.
                while (dr.Read())
                {
                    FieldLoader loader = new FieldLoader(dr);
                    loader.LoadInt32("ID", ref NewID);
                }
            }
            return NewID;
        }

        /// <summary>
        /// Runs the same query as the overload above, on a connection made from
        /// OleDbHelper.CONN_STRING instead of one supplied by the caller.
        /// </summary>
        public static int GetNewID()
        {
            int NewID = 0;
            string sSQL;

            #region SqlString

            sSQL = "Select Max(ProductID) As ID From ProductInfo ";

            #endregion

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sSQL, null))
            {
                while (dr.Read())
                {
                    FieldLoader loader = new FieldLoader(dr);
                    loader.LoadInt32("ID", ref NewID);
                }
            }
            return NewID;
        }

        #region 以产品名称 产品编码 型号取 ProductInfo

        /// <summary>
        /// Finds a product on conn that matches all four of name, code, spec and model, and inserts
        /// a new one when none matches. Either way the caller gets a non-null ProductInfoObject.
        /// </summary>
        public static ProductInfoObject ProductInfoGeByProducName(OleDbConnection conn, string ProductName,
                                                                   string ProductCode, string ProductSpec,
                                                                   string ProductModal)
        {
            ProductInfoObject pi = null;
            string sSQL = "";
            OleDbParameter[] parameters;

            #region SqlString

            // The left join keeps products whose SortID has no EquipCategory row; SortName is then
            // NULL for them.
            sSQL = @"Select A.*,B.SortName From ProductInfo A 
                        Left Join EquipCategory B On (A.SortID=B.SortID) 
                        Where A.ProductName=@ProductName And A.ProductCode=@ProductCode And 
                              A.ProductSpec=@ProductSpec And A.ProductModal=@ProductModal  ";

            #endregion

            // OleDb binds parameters by position, so this array must follow the order of the
            // placeholders in sSQL.
            parameters = new OleDbParameter[] {new OleDbParameter("@ProductName", OleDbType.VarChar),
                                                 new OleDbParameter("@ProductCode", OleDbType.VarChar),
                                                 new OleDbParameter("@ProductSpec", OleDbType.VarChar),
                                                 new OleDbParameter("@ProductModal", OleDbType.VarChar)};
            parameters[0].Value = ProductName;
            parameters[1].Value = ProductCode;
            parameters[2].Value = ProductSpec;
            parameters[3].Value = ProductModal;

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(conn, CommandType.Text, sSQL, parameters))
            {
                // When several products share all four values, the first row the database returns
                // is used.
                if (dr.Read())
                    pi = new ProductInfoObject(dr);
            }

            //找不到 就 新建一条 
            if (pi == null)
            {
                // The new object gets only the four lookup values, State 1 and the Py initials.
                // Every other property keeps ProductInfoObject's defaults when ProductInfoAdd
                // copies it into the insert.
                pi = new ProductInfoObject();
                pi.ProductName = ProductName;
                pi.ProductCode = ProductCode;
                pi.ProductSpec = ProductSpec;
                pi.ProductModal = ProductModal;
                pi.State = 1;

                //首字母
                pi.Py = Pinyin.GetInitials(ProductName, System.Text.Encoding.GetEncoding("GB2312"));
                
                // The insert and the identity read both run on conn, and in this order, so the
                // identity comes from the connection that just ran the insert. It is stored on pi
                // because ProductInfoAdd does not set ProductID.
                ProductInfoAdd(conn, pi);
                pi.ProductID = OleDbHelper.GetIdentity(conn);
            }
            
            return pi;

        }
        #endregion

        #region 以 条码 取 ProductInfo

        /// <summary>
        /// Returns the product with this exact bar code, with both unit names and the category name
        /// joined in, or null when none matches.
        /// </summary>
        public static ProductInfoObject ProductInfoGeByBarCode(string BarCode)
        {
            ProductInfoObject pi = null;
            string sSQL = "";
            OleDbParameter[] parameters;

            #region SqlString

            // INV_GoodsUnit is joined twice, as B and C, so that GoodsUnitID and GoodsUnitID2 each
            // resolve to a name. The second name is renamed GoodsUnitName2 to keep the two column
            // names distinct.
            sSQL = @"Select A.*,B.GoodsUnitName,C.GoodsUnitName GoodsUnitName2,D.SortName SortName  
                                From ProductInfo A 
                                Left Join INV_GoodsUnit B On (A.GoodsUnitID=B.GoodsUnitID)
                                Left Join INV_GoodsUnit C On (A.GoodsUnitID2=C.GoodsUnitID)
                                Left Join EquipCategory D on (A.SortID=D.SortID)
                        Where A.BarCode=@BarCode ";

            #endregion

            parameters = new OleDbParameter[] {new OleDbParameter("@BarCode", OleDbType.VarChar)};
            parameters[0].Value = BarCode;

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sSQL, parameters))
            {
                // Duplicate bar codes resolve to whichever matching row is read first.
                if (dr.Read())
                    pi = new ProductInfoObject(dr);
            }
            return pi;

        }
        #endregion

        #region ProductInfoAdd

        /// <summary>
        /// Inserts a product on the caller's connection and returns the rows affected, 1 for a
        /// successful insert. ProductID is not in the column list and the method does not return
        /// it. Callers read it afterwards, as ProductInfoGeByProducName does with GetIdentity.
        /// </summary>
        public static int ProductInfoAdd(OleDbConnection conn, ProductInfoObject pio)
        {
            string sSQL = "";
            OleDbParameter[] parameters;

            #region SqlString

            sSQL = @"insert into ProductInfo(ProductName,SortID,ProductCode,ProductSpec,ProductModal,GoodsUnitName,GoodsUnitName2,StockPrice,UnitPrice,SalePrice,Manufacturer,
                                 ProducingArea,Brand,BarCode,MinInventory,MaxInventory,StorageID,CustomField1,CustomField2,CustomField3,CustomField4,
                                CustomField5,CustomField6,CustomField7,CustomField8,CustomField9,CustomField10,MemberID,Quantity,Remark) 
                              values(@ProductName,@SortID,@ProductCode,@ProductSpec,@ProductModal,@GoodsUnitName,@GoodsUnitName2,@StockPrice,@UnitPrice,@SalePrice,@Manufacturer,
                                 @ProducingArea,@Brand,@BarCode,@MinInventory,@MaxInventory,@StorageID,@CustomField1,@CustomField2,@CustomField3,@CustomField4,
                                @CustomField5,@CustomField6,@CustomField7,@CustomField8,@CustomField9,@CustomField10,@MemberID,@Quantity,@Remark);";
            #endregion

            // Each parameter name without its @ must equal a public property name on
            // ProductInfoObject, because the loop below looks the value up by that name. The array
            // order must also match the values list, since OleDb binds by position.
            parameters = new OleDbParameter[] {new OleDbParameter("@ProductName",OleDbType.VarChar)
                                                 ,new OleDbParameter("@SortID",OleDbType.Integer)
                                                 ,new OleDbParameter("@ProductCode",OleDbType.VarChar)
                                                 ,new OleDbParameter("@ProductSpec",OleDbType.VarChar)
                                                 ,new OleDbParameter("@ProductModal",OleDbType.VarChar)
                                                 ,new OleDbParameter("@GoodsUnitName",OleDbType.VarChar)
                                                 ,new OleDbParameter("@GoodsUnitName2",OleDbType.VarChar)
                                                 ,new OleDbParameter("@StockPrice",OleDbType.Decimal)
                                                 ,new OleDbParameter("@UnitPrice",OleDbType.Decimal)
                                                 ,new OleDbParameter("@SalePrice",OleDbType.Decimal)
                                                 ,new OleDbParameter("@Manufacturer",OleDbType.VarChar)
                                                 ,new OleDbParameter("@ProducingArea",OleDbType.VarChar)
                                                 ,new OleDbParameter("@Brand",OleDbType.VarChar)
                                                 ,new OleDbParameter("@BarCode",OleDbType.VarChar)
                                                 ,new OleDbParameter("@MinInventory",OleDbType.Decimal)
                                                 ,new OleDbParameter("@MaxInventory",OleDbType.Decimal)
                                                 ,new OleDbParameter("@StorageID",OleDbType.Integer)
                                                 ,new OleDbParameter("@CustomField1",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField2",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField3",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField4",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField5",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField6",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField7",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField8",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField9",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField10",OleDbType.VarChar)
                                                 ,new OleDbParameter("@MemberID",OleDbType.Integer)
                                                 ,new OleDbParameter("@Quantity",OleDbType.Integer)
                                                 ,new OleDbParameter("@Remark",OleDbType.VarChar)};
            // Fills each parameter from pio by reflection and converts the value according to the
            // declared OleDbType. For @SortID the loop reads property SortID and stores
            // SafeConvert.ToInt32 of it. A name with no matching property makes GetProperty return
            // null, and the GetValue call then throws.
            int j = 0;
            while (j < parameters.Length)
            {
                string pn = parameters[j].ParameterName;
                string fn = pn.Replace("@", "");
                OleDbType oType = parameters[j].OleDbType;
                // GetProperty matches names case-sensitively by default, so the exact parameter
                // spelling decides which property is read.
                object objValue = pio.GetType().GetProperty(fn).GetValue(pio, null);
                switch (oType)
                {
                    // ToString is called on the raw value, so string properties must not be null
                    // here or this throws NullReferenceException.
                    case OleDbType.VarChar:
                        parameters[j].Value = objValue.ToString();
                        break;
                    case OleDbType.Integer:
                        // SortID, StorageID, MemberID and Quantity pass through
                        // SafeConvert.ToInt32.
                        parameters[j].Value = SafeConvert.ToInt32(objValue);
                        break;
                    // The three prices and the two inventory limits pass through
                    // SafeConvert.ToDecimal.
                    case OleDbType.Decimal:
                        parameters[j].Value = SafeConvert.ToDecimal(objValue);
                        break;
                    case OleDbType.Date:
                        DateTime dtTime = SafeConvert.ToDateTime(objValue);
                        if (dtTime == DateTime.MinValue)
                        {
                            parameters[j].Value = System.DBNull.Value;
                        }
                        else
                        {
                            parameters[j].Value = dtTime;
                        }
                        break;
                }
                j++;
            }
            // Runs on conn, so the insert can be followed by reads on the same connection, as the
            // lookup-or-create method does.
            int rowAffected = OleDbHelper.ExecuteNonQuery(conn,
                                                           CommandType.Text, sSQL, parameters);
            return rowAffected;
        }

        #endregion

        #region ProductInfoAdd

        /// <summary>
        /// Inserts a product on a connection from CONN_STRING, with a different column set from the
        /// overload above. It writes the Date1, Date2 and AddDate dates, thirty custom fields,
        /// colour, initials and State, but no price, unit or inventory columns. Returns the rows
        /// affected.
        /// </summary>
        public static int ProductInfoAdd(ProductInfoObject pio)
        {
            string sSQL = "";
            OleDbParameter[] parameters;

            #region SqlString

            // The column is spelled PY while the parameter is @Py. SQL uses the column name, and
            // the parameter name decides which property is read, which is Py.
            sSQL = @"insert into ProductInfo(ProductName,BarCode,Date1,Date2,CustomField1,CustomField2,CustomField3,CustomField4,CustomField5,CustomField6,CustomField7
                                    ,CustomField8,CustomField9,CustomField10,CustomField11,CustomField12,CustomField13,CustomField14,CustomField15,CustomField16
                                    ,CustomField17,CustomField18,CustomField19,CustomField20,CustomField21,CustomField22,CustomField23,CustomField24,CustomField25
                                    ,CustomField26,CustomField27,CustomField28,CustomField29,CustomField30,ColorID,PY,AddDate,State,Quantity,Remark  ) 
                              values(@ProductName,@BarCode,@Date1,@Date2,@CustomField1,@CustomField2,@CustomField3,@CustomField4,@CustomField5,@CustomField6,@CustomField7
                                    ,@CustomField8,@CustomField9,@CustomField10,@CustomField11,@CustomField12,@CustomField13,@CustomField14,@CustomField15,@CustomField16
                                    ,@CustomField17,@CustomField18,@CustomField19,@CustomField20,@CustomField21,@CustomField22,@CustomField23,@CustomField24,@CustomField25
                                    ,@CustomField26,@CustomField27,@CustomField28,@CustomField29,@CustomField30,@ColorID,@PY,@AddDate,@State,@Quantity,@Remark  );";
            #endregion

            // Forty parameters in the same order as the values list. @Py reads property Py, and
            // @AddDate has to be set on pio, since the method does not fill it in.
            parameters = new OleDbParameter[] {new OleDbParameter("@ProductName",OleDbType.VarChar)
                                                 ,new OleDbParameter("@BarCode",OleDbType.VarChar)
                                                 ,new OleDbParameter("@Date1",OleDbType.Date)
                                                 ,new OleDbParameter("@Date2",OleDbType.Date)
                                                 ,new OleDbParameter("@CustomField1",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField2",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField3",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField4",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField5",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField6",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField7",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField8",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField9",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField10",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField11",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField12",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField13",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField14",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField15",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField16",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField17",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField18",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField19",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField20",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField21",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField22",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField23",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField24",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField25",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField26",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField27",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField28",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField29",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField30",OleDbType.VarChar)

                                                 ,new OleDbParameter("@ColorID",OleDbType.Integer)
                                                 ,new OleDbParameter("@Py",OleDbType.VarChar)
                                                 ,new OleDbParameter("@AddDate",OleDbType.Date)
                                                 ,new OleDbParameter("@State",OleDbType.Integer)
                                                 ,new OleDbParameter("@Quantity",OleDbType.Integer)
                                                 ,new OleDbParameter("@Remark",OleDbType.VarChar)};
            // Same reflection copy as in the other insert. Here the Date branch serves Date1,
            // Date2 and AddDate. Any value that SafeConvert turns into DateTime.MinValue, such as
            // an unset DateTime, is stored as NULL instead of that date.
            int j = 0;
            while (j < parameters.Length)
            {
                string pn = parameters[j].ParameterName;
                string fn = pn.Replace("@", "");
                OleDbType oType = parameters[j].OleDbType;
                object objValue = pio.GetType().GetProperty(fn).GetValue(pio, null);
                switch (oType)
                {
                    case OleDbType.VarChar:
                        parameters[j].Value = objValue.ToString();
                        break;
                    case OleDbType.Integer:
                        parameters[j].Value = SafeConvert.ToInt32(objValue);
                        break;
                    case OleDbType.Decimal:
                        parameters[j].Value = SafeConvert.ToDecimal(objValue);
                        break;
                    case OleDbType.Date:
                        DateTime dtTime = SafeConvert.ToDateTime(objValue);
                        if (dtTime == DateTime.MinValue)
                        {
                            parameters[j].Value = System.DBNull.Value;
                        }
                        else
                        {
                            parameters[j].Value = dtTime;
                        }
                        break;
                }
                j++;
            }
            int rowAffected = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING,
                                                           CommandType.Text, sSQL, parameters);
            return rowAffected;
        }

        #endregion

        #region ProductInfoUpdate

        /// <summary>
        /// Overwrites the columns the second insert writes, except AddDate, for the row whose
        /// ProductID equals pio.ProductID. Returns the rows affected, 0 when no row has that ID.
        /// Columns outside the list keep their stored values.
        /// </summary>
        public static int ProductInfoUpdate(ProductInfoObject pio)
        {
            string sSQL = "";
            OleDbParameter[] parameters;

            #region SqlString

            sSQL = @"Update ProductInfo Set ProductName=@ProductName,BarCode=@BarCode,Date1=@Date1,Date2=@Date2,
                                 CustomField1=@CustomField1,CustomField2=@CustomField2,CustomField3=@CustomField3,
                                 CustomField4=@CustomField4,CustomField5=@CustomField5,CustomField6=@CustomField6,CustomField7=@CustomField7,
                                 CustomField8=@CustomField8,CustomField9=@CustomField9,CustomField10=@CustomField10,
                                 CustomField11=@CustomField11,CustomField12=@CustomField12,CustomField13=@CustomField13,
                                 CustomField14=@CustomField14,CustomField15=@CustomField15,CustomField16=@CustomField16,CustomField17=@CustomField17,
                                 CustomField18=@CustomField18,CustomField19=@CustomField19,CustomField20=@CustomField20,
                                 CustomField21=@CustomField21,CustomField22=@CustomField22,CustomField23=@CustomField23,
                                 CustomField24=@CustomField24,CustomField25=@CustomField25,CustomField26=@CustomField26,CustomField27=@CustomField27,
                                 CustomField28=@CustomField28,CustomField29=@CustomField29,CustomField30=@CustomField30,
                                 ColorID=@ColorID,PY=@PY,State=@State,Quantity=@Quantity,Remark=@Remark Where ProductID = @ProductID; ";

            #endregion

            // @ProductID is last because it fills the Where placeholder, which comes after every
            // SET placeholder in sSQL. Moving it would bind values to the wrong columns.
            parameters = new OleDbParameter[] {new OleDbParameter("@ProductName",OleDbType.VarChar)
                                                 ,new OleDbParameter("@BarCode",OleDbType.VarChar)
                                                 ,new OleDbParameter("@Date1",OleDbType.Date)
                                                 ,new OleDbParameter("@Date2",OleDbType.Date)
                                                 ,new OleDbParameter("@CustomField1",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField2",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField3",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField4",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField5",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField6",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField7",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField8",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField9",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField10",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField11",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField12",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField13",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField14",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField15",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField16",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField17",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField18",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField19",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField20",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField21",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField22",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField23",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField24",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField25",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField26",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField27",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField28",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField29",OleDbType.VarChar)
                                                 ,new OleDbParameter("@CustomField30",OleDbType.VarChar)

                                                 ,new OleDbParameter("@ColorID",OleDbType.Integer)
                                                 ,new OleDbParameter("@Py",OleDbType.VarChar)
                                                 ,new OleDbParameter("@State",OleDbType.Integer)
                                                 ,new OleDbParameter("@Quantity",OleDbType.Integer)
                                                 ,new OleDbParameter("@Remark",OleDbType.VarChar)
                                                 ,new OleDbParameter("@ProductID",OleDbType.Integer)};
            // Copies pio into the parameters as the insert does. A Date1 or Date2 equal to
            // DateTime.MinValue clears the stored date to NULL rather than leaving it as it was.
            int j = 0;
            while (j < parameters.Length)
            {
                string pn = parameters[j].ParameterName;
                string fn = pn.Replace("@", "");
                OleDbType oType = parameters[j].OleDbType;
                object objValue = pio.GetType().GetProperty(fn).GetValue(pio, null);
                switch (oType)
                {
                    case OleDbType.VarChar:
                        parameters[j].Value = objValue.ToString();
                        break;
                    case OleDbType.Integer:
                        parameters[j].Value = SafeConvert.ToInt32(objValue);
                        break;
                    case OleDbType.Decimal:
                        parameters[j].Value = SafeConvert.ToDecimal(objValue);
                        break;
                    case OleDbType.Date:
                        DateTime dtTime = SafeConvert.ToDateTime(objValue);
                        if (dtTime == DateTime.MinValue)
                        {
                            parameters[j].Value = System.DBNull.Value;
                        }
                        else
                        {
                            parameters[j].Value = dtTime;
                        }
                        break;
                }
                j++;
            }
            int rowAffected = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING,
                                                           CommandType.Text, sSQL, parameters);
            return rowAffected;
        }

        #endregion



        #region 产品拼音 更新

        /// <summary>
        /// Sets only the PY column of one product and returns the rows affected. The caller
        /// supplies initials that are already computed.
        /// </summary>
        public static int ProductInfoUpdatePY(int ProductID, string PY)
        {
            string sSQL;

            #region SqlString

            sSQL = "Update ProductInfo Set PY=@PY Where ProductID = @ProductID; ";

            #endregion

            OleDbParameter[] parameters = new OleDbParameter[] {new OleDbParameter("@PY", OleDbType.VarChar),
                                                                   new OleDbParameter("@ProductID", OleDbType.Integer)};
            parameters[0].Value = PY;
            parameters[1].Value = ProductID;
            int rowAffected = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING,
                                                           CommandType.Text, sSQL, parameters);
            return rowAffected;
        }

        #endregion

        /// <summary>
        /// Adds an Integer Quantity column to ProductInfo when the table lacks one. A second call
        /// finds the column and does nothing, so repeated calls alter the table at most once.
        /// </summary>
        public static void AddQuantityField()
        {
            // The condition 1>2 is never true, so no rows come back. The DataTable still carries
            // the table's column list, which is all the check needs.
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text,
                                                    "Select * From ProductInfo Where 1>2 ", null);
            DataTable dtColumns = ds.Tables[0];

            if (!dtColumns.Columns.Contains("Quantity"))
            {
                OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, System.Data.CommandType.Text,
                                            "alter table ProductInfo Add Quantity Integer;", null);
            }
        }

        #region 产品条码 更新

        /// <summary>
        /// Replaces one product's bar code and returns the rows affected, 0 when the ID does not
        /// exist.
        /// </summary>
        public static int ProductInfoUpdateBarCode(int ProductID, string BarCode)
        {
            string sSQL;

            #region SqlString

            sSQL = "Update ProductInfo Set BarCode=@BarCode Where ProductID = @ProductID; ";

            #endregion

            OleDbParameter[] parameters = new OleDbParameter[] {new OleDbParameter("@BarCode", OleDbType.VarChar),
                                                                   new OleDbParameter("@ProductID", OleDbType.Integer)};
            parameters[0].Value = BarCode;
            parameters[1].Value = ProductID;
            int rowAffected = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING,
                                                           CommandType.Text, sSQL, parameters);
            return rowAffected;
        }

        #endregion

        /// <summary>
        /// Updates price and description columns from separate arguments rather than from a
        /// ProductInfoObject. Parameters are filled in the same order as their placeholders, ending
        /// with ProductID for the Where clause. Returns the rows affected.
        /// </summary>
        public static int ProductInfoUpdate(int ProductID,string ProductName, string ProductSpec, decimal price, decimal TradePrice, decimal BehalfPrice, 
            string ProductIntro, string Remark, int SortID)
        {
            string sSQL;
            #region SqlString
            sSQL = @"Update ProductInfo Set ProductName=@ProductName,ProductSpec=@ProductSpec,price=@price,
                TradePrice=@TradePrice,BehalfPrice=@BehalfPrice,ProductIntro=@ProductIntro,Remark=@Remark,SortID=@SortID Where ProductID = @ProductID; ";
            #endregion
            OleDbParameter[] parameters = new OleDbParameter[] {new OleDbParameter("@ProductName", OleDbType.VarChar),
                                                                new OleDbParameter("@ProductSpec", OleDbType.VarChar),
                                                                new OleDbParameter("@price", OleDbType.Decimal),
                                                                new OleDbParameter("@TradePrice", OleDbType.Decimal),
                                                                new OleDbParameter("@BehalfPrice", OleDbType.Decimal),
                                                                new OleDbParameter("@ProductIntro", OleDbType.VarChar), 
                                                                new OleDbParameter("@Remark", OleDbType.VarChar),
                                                                new OleDbParameter("@SortID", OleDbType.Integer),
                                                                new OleDbParameter("@ProductID", OleDbType.Integer)};
            parameters[0].Value = ProductName;
            parameters[1].Value = ProductSpec;
            parameters[2].Value = price;
            parameters[3].Value = TradePrice;
            parameters[4].Value = BehalfPrice;
            parameters[5].Value = ProductIntro;
            parameters[6].Value = Remark;
            parameters[7].Value = SortID;
            parameters[8].Value = ProductID;

            int rowAffected = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, 
                                                            CommandType.Text, sSQL, parameters);
            return rowAffected;
        }

        #region 产品分类 更新

        /// <summary>
        /// Moves one product to another category by setting SortID, and returns the rows affected.
        /// </summary>
        public static int ProductInfoUpdateEquipCategory(int ProductID, int SortID)
        {
            string sSQL;

            #region SqlString

            sSQL = "Update ProductInfo Set SortID=@SortID  Where ProductID = @ProductID;";

            #endregion

            OleDbParameter[] parameters = new OleDbParameter[] {new OleDbParameter("@SortID", OleDbType.Integer),
                                                                   new OleDbParameter("@ProductID", OleDbType.Integer)};
            parameters[0].Value = SortID;
            parameters[1].Value = ProductID;
            int rowAffected = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING,
                                                           CommandType.Text, sSQL, parameters);
            return rowAffected;

        }

        #endregion

        #region 在线订购 更新

        /// <summary>
        /// Sets the CanSell flag that the sellable list, the BySortID and BySalesVolume pages and
        /// both JSON lists test with CanSell=1. Any other value hides the product from those lists.
        /// </summary>
        public static int ProductInfoUpdateCanSell(int ProductID, int CanSell)
        {
            string sSQL;

            #region SqlString

            sSQL = "Update ProductInfo Set CanSell=@CanSell Where ProductID = @ProductID;";

            #endregion

            OleDbParameter[] parameters = new OleDbParameter[] {new OleDbParameter("@CanSell", OleDbType.Integer),
                                                                   new OleDbParameter("@ProductID", OleDbType.Integer)};
            parameters[0].Value = CanSell;
            parameters[1].Value = ProductID;
            int rowAffected = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, 
                                                          CommandType.Text, sSQL, parameters);
            return rowAffected;
        }

        #endregion

        #region 产品图片 更新

        /// <summary>
        /// Stores four image paths for one product and returns the rows affected. The JSON list
        /// methods read the small, middle and big paths back.
        /// </summary>
        public static int ProductInfoUpdateImg(int ProductID, string ProductImg, string ProductSmallImg, string ProductMiddleImg, string ProductBigImg)
        {
            string sSQL;

            #region SqlString

            sSQL = @"Update ProductInfo Set ProductImg=@ProductImg,ProductSmallImg=@ProductSmallImg,
                   ProductMiddleImg=@ProductMiddleImg, ProductBigImg=@ProductBigImg Where ProductID = @ProductID;";

            #endregion

            OleDbParameter[] parameters = new OleDbParameter[] {new OleDbParameter("@ProductImg", OleDbType.VarChar),
                                                                   new OleDbParameter("@ProductSmallImg", OleDbType.VarChar), 
                                                                   new OleDbParameter("@ProductMiddleImg", OleDbType.VarChar), 
                                                                   new OleDbParameter("@ProductBigImg", OleDbType.VarChar),
                                                                   new OleDbParameter("@ProductID", OleDbType.VarChar)};
            parameters[0].Value = ProductImg;
            parameters[1].Value = ProductSmallImg;
            parameters[2].Value = ProductMiddleImg;
            parameters[3].Value = ProductBigImg;
            parameters[4].Value = ProductID;
            int rowAffected = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING,
                                                           CommandType.Text, sSQL, parameters);
            return rowAffected;
        }

        #endregion

        /// <summary>
        /// Returns every in-use product (State 1), ordered by category and then ID, with no paging.
        /// </summary>
        public static ProductInfoList ProductInfoGetList()
        {
            string sSQL;
            #region SqlString
            sSQL = "SELECT  * FROM ProductInfo A Where State=1 Order By SortID,ProductID ";
            #endregion

            ProductInfoList pil = new ProductInfoList();
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, 
                                                                    CommandType.Text, sSQL, null))
            {
                while (dr.Read())
                {
                    pil.Add(new ProductInfoObject(dr));
                }
            }
            return pil;
        }

        /// <summary>
        /// Same as the list above, but also requires CanSell=1.
        /// </summary>
        public static ProductInfoList ProductInfoGetListForCanSell()
        {
            string sSQL = "";

            #region SqlString
            sSQL = "SELECT  * FROM ProductInfo A Where State=1 And CanSell=1 Order By SortID,ProductID ";
            #endregion

            ProductInfoList pil = new ProductInfoList();
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING,
                                                                    CommandType.Text, sSQL, null))
            {
                while (dr.Read())
                {
                    pil.Add(new ProductInfoObject(dr));
                }
            }
            return pil;
        }


        /// <summary>
        /// Pages in-use and stopped products alike, newest ID first, with an optional keyword.
        /// Returns the page as a DataTable and the filtered total in rowCount. Paging uses Top with
        /// Not In rather than ROW_NUMBER.
        /// </summary>
        public static DataTable ProductInfoGetList(out int rowCount, int pageNo, int pageSize, string Key)
        {
            // pageStart is the number of rows to skip. Page 3 of size 20 gives (3-1)*20 = 40, so
            // the outer query takes the top 20 IDs not among the first 40. Page 1 gives 0, which
            // selects the shorter query below.
            int pageStart = (pageNo - 1) * pageSize;
            string sSQL = @"select top @PageSize A.* from ProductInfo A 
                        where A.ProductID not in (select top @pageStart ProductID From ProductInfo A
                        Where 2>1 {0} Order By A.ProductID Desc) {0} Order By A.ProductID Desc ";
            // With nothing to skip, a plain Top query replaces the Not In form.
            if (pageStart == 0)
            {
                sSQL = @"select top @PageSize * from ProductInfo A where 2>1 {0} Order By A.ProductID Desc ";
            }
            // Page size and skip count are inserted as digits from int values, not bound as
            // parameters. Replace is case-sensitive, and the two placeholder names differ, so each
            // is replaced only where it appears.
            sSQL = sSQL.Replace("@PageSize", pageSize.ToString());
            sSQL = sSQL.Replace("@pageStart", pageStart.ToString());
            string strSQL = "";
            // Only the empty string skips the filter. A null Key still adds it, and
            // EscapeSql(null) then produces '%%' patterns that match every non-null value.
            if (Key != "")
            {
                strSQL += string.Format(@" And ((A.ProductName like '%{0}%') or (A.BarCode like '%{0}%') 
                or (A.CustomField1 like '%{0}%') or (A.CustomField2 like '%{0}%') or (A.CustomField3 like '%{0}%') 
                or (A.CustomField4 like '%{0}%') or (A.CustomField5 like '%{0}%') or (A.CustomField6 like '%{0}%')
                or (A.CustomField7 like '%{0}%') or (A.CustomField8 like '%{0}%') or (A.CustomField9 like '%{0}%')
                or (A.CustomField10 like '%{0}%') or (A.CustomField11 like '%{0}%') or (A.CustomField12 like '%{0}%')
                or (A.CustomField13 like '%{0}%') or (A.CustomField14 like '%{0}%') or (A.Remark like '%{0}%') 
                or (A.PY like '%{0}%')) ", EscapeSql(Key));
            }
            // The same filter fills both {0} slots, so the skipped rows and the returned rows come
            // from one filtered, ID-descending sequence. Without it in the subquery, pages would
            // skip IDs that the filter excludes.
            sSQL = string.Format(sSQL, strSQL);

            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING,
                                                                    CommandType.Text, sSQL, null);
            DataTable dt = ds.Tables[0];
            // The count reuses strSQL, so rowCount covers the filtered rows rather than the whole
            // table.
            sSQL = @"Select Count(*) As iCount from ProductInfo A Where 2>1  {0}";
            sSQL = string.Format(sSQL, strSQL);
            rowCount = 0;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sSQL, null))
            {
                while (dr.Read())
                {
                    FieldLoader loader = new FieldLoader(dr);
                    loader.LoadInt32("iCount", ref rowCount);
                }
            }
            return dt;
        }


        /// <summary>
        /// Returns one DataTable for printing the given products. It has one column per visible
        /// custom field, titled by its FieldCustomTitle, plus Quantity under a fixed title.
        /// ProductIDs is a comma-separated list such as 5,9.
        /// </summary>
        public static DataTable ProductInfoGetForPrint(string ProductIDs)
        {
            DataTable dtField = FieldCustoms.FieldCustomGetListForVisible();
            StringBuilder sbField = new StringBuilder();
            int j = 0;
            // Builds a select list like ,CustomField1 as T1,CustomField2 as T2 from the
            // visible-field table. Field names and titles are spliced in exactly as they are
            // stored.
            while (j < dtField.Rows.Count)
            {
                DataRow dr = dtField.Rows[j];
                string FieldName = dr["FieldName"].ToString();
                string FieldCustomTitle = dr["FieldCustomTitle"].ToString();
                sbField.AppendFormat(",{0} as {1}", FieldName, FieldCustomTitle);
                j++;
            }
            string strSQL = sbField.ToString();
            // Drops the leading comma left by the first AppendFormat.
            if (strSQL.StartsWith(","))
            {
                strSQL = strSQL.Substring(1);
            }
             
            // Each ID becomes its own Integer parameter. For 5,9 the In list reads
            // @ProductID0,@ProductID1 with values 5 and 9, and the parameters are created in the
            // same order they appear in that list.
            string[] IDs = ProductIDs.Split(',');
            OleDbParameter[] paras = new OleDbParameter[IDs.Length];
            for (int i = 0; i < IDs.Length; i++)
            {
                paras[i] = new OleDbParameter("@ProductID" + i, OleDbType.Integer);
                paras[i].Value = SafeConvert.ToInt32(IDs[i]);
                // The array slot is reused to hold the placeholder name, which string.Join then
                // puts into the In list.
                IDs[i] = paras[i].ParameterName;
            }
            strSQL = string.Format(@"select {0},Quantity as 数量 From ProductInfo Where ProductID in ({1}) ", strSQL, string.Join(",", IDs));
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, System.Data.CommandType.Text, strSQL, paras);
            ds.DataSetName = "商品";
            DataTable dt = ds.Tables[0];
            dt.TableName = "详情";
            return dt;
        }

        /// <summary>
        /// Returns stopped products (State 2, as set by ProductInfoStop) with unit, category and
        /// storage names joined in. The result can be narrowed to one category and a keyword.
        /// ROWNUMBER is computed in category-then-ID order, but no page range is applied, so every
        /// matching row is returned.
        /// </summary>
        public static DataTable ProductInfoGetStopList(int SortID, string Key)
        {
            string sSQL = "";
            string strSQL = "";
            #region SqlString
            sSQL = @"Select A.*,B.GoodsUnitName,C.GoodsUnitName GoodsUnitName2,
                                D.SortName SortName,E.StorageName,ROW_NUMBER() OVER(ORDER BY A.SortID,ProductID ) AS ROWNUMBER
                                FROM ProductInfo A 
                                Left Join INV_GoodsUnit B On (A.GoodsUnitID=B.GoodsUnitID)
                                Left Join INV_GoodsUnit C On (A.GoodsUnitID2=C.GoodsUnitID)
                                Left Join EquipCategory D on (A.SortID=D.SortID)
                                Left Join Inv_StorageInfo E on (A.StorageID=E.StorageID) Where A.State=2 {0}";
            #endregion
            // A SortID of 0 or below means all categories. The int is formatted straight into the
            // SQL.
            if (SortID > 0)
            {
                strSQL += string.Format(" And A.SortID = {0} ", SortID);
            }
            // As in the paged list, only the empty string skips the keyword filter. A null Key
            // adds a filter whose '%%' pattern matches every non-null value.
            if (Key != "")
            {
                strSQL += string.Format(" And ((A.ProductName like '%{0}%') or (A.ProductCode like '%{0}%') or (A.ProductSpec like '%{0}%') or (A.PY like '%{0}%')) ", EscapeSql(Key));
            }
            sSQL = string.Format(sSQL, strSQL);

            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING,
                                                                    CommandType.Text, sSQL, null);
            DataTable dt = ds.Tables[0];
            return dt;
        }




        /// <summary>
        /// Returns products that appear in at least one outbound list detail with a matching
        /// header, optionally filtered by keyword, ordered by category.
        /// </summary>
        public static DataTable ProductInfoGetListForSaled(string Key)
        {
            string sSQL = "";
            string strSQL = "";
            #region SqlString
            // The first join is wrapped in parentheses, so the two Left Joins chain as (A join B)
            // join D. The In subquery pairs each detail row with its header by OutboundListID.
            sSQL = @"Select A.ProductID,A.ProductName,A.ProductCode,A.ProductSpec,B.GoodsUnitName,D.SortName,A.PY  
                              FROM (ProductInfo A 
                                Left Join INV_GoodsUnit B On (A.GoodsUnitID=B.GoodsUnitID))
                                Left Join EquipCategory D on (A.SortID=D.SortID)   
                              Where A.ProductID in ( Select T2.ProductID From Inv_OutboundList T1,Inv_OutboundList_Detail T2 
                              Where T1.OutboundListID=T2.OutboundListID  ) {0} Order By A.SortID ";
            #endregion
            if (Key != "")
            {
                strSQL += string.Format(" And ((A.ProductName like '%{0}%') or (A.ProductCode like '%{0}%') or (A.ProductSpec like '%{0}%')  or (A.PY like '%{0}%') )  ", EscapeSql(Key));
            }
            sSQL = string.Format(sSQL, strSQL);

            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING,
                                                                    CommandType.Text, sSQL, null);
            DataTable dt = ds.Tables[0];
            return dt;
        }


        /// <summary>
        /// Pages in-use products by ascending ID with ROW_NUMBER, and sets rowCount to the number
        /// of State 1 rows.
        /// </summary>
        public static ProductInfoList ProductInfoGetList(out int rowCount, int pageNo, int pageSize)
        {
            string sSQL = "";
            // Page bounds work as follows: page 2 of size 10 selects ROWNUMBER 11 through 20, from
            // 10*(2-1)+1 to 10*2. Page 1 gives 1 through 10.
            sSQL = @"SELECT  T1.* From (Select *,ROW_NUMBER() OVER(ORDER BY ProductID  ) AS ROWNUMBER
				                FROM ProductInfo A Where State=1) T1 
                                WHERE T1.ROWNUMBER BETWEEN (@PAGE_SIZE * (@PAGE_NO -1) + 1 ) AND ( @PAGE_SIZE * @PAGE_NO )
	                            ORDER BY T1.ROWNUMBER ";

            ProductInfoList pil = new ProductInfoList();
            OleDbParameter[] parameters = new OleDbParameter[] { new OleDbParameter("@PAGE_SIZE", OleDbType.Integer),
                                                                   new OleDbParameter("@PAGE_NO", OleDbType.Integer)};

            parameters[0].Value = pageSize;
            parameters[1].Value = pageNo;

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, 
                                                                    CommandType.Text, sSQL, parameters))
            {
                while (dr.Read())
                {
                    pil.Add(new ProductInfoObject(dr));
                }
            }


            // The count uses the same State=1 filter as the page, so rowCount matches the set
            // being paged.
            sSQL = "Select Count(*) As iCount from ProductInfo Where State=1 ";

            rowCount = 0;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sSQL, null))
            {
                while (dr.Read())
                {
                    FieldLoader loader = new FieldLoader(dr);
                    loader.LoadInt32("iCount", ref rowCount);
                }
            }

            return pil;
        }


        /// <summary>
        /// Returns products with a positive trade or behalf price. IsNull treats a NULL price as 0,
        /// so a product whose two prices are both NULL is left out.
        /// </summary>
        public static ProductInfoList ProductInfoGetListForDealer()
        {
            string sSQL;
            #region SqlString
            sSQL = "Select * FROM ProductInfo Where (IsNull(TradePrice,0) > 0) or (IsNull(BehalfPrice,0) > 0 ) ";
            #endregion

            ProductInfoList pil = new ProductInfoList();
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sSQL, null))
            {
                while (dr.Read())
                {
                    pil.Add(new ProductInfoObject(dr));
                }
            }
            return pil;
        }

        #region 产品 单个字段更新

        /// <summary>
        /// Writes FieldValue as text into one column named by the caller. The name goes through
        /// QuoteSortField, so ProductName becomes [ProductName]. The value is always bound as
        /// VarChar, so the target column has to accept a text value. Returns the rows affected.
        /// </summary>
        public static int ProductInfoUpdateFieldValue(int ProductID, string FieldName, string FieldValue)
        {
            string sSQL;

            #region SqlString

            sSQL = "Update ProductInfo Set {0}=@FieldValue Where ProductID = @ProductID;";
            sSQL = string.Format(sSQL, QuoteSortField(FieldName));
            #endregion

            OleDbParameter[] parameters = new OleDbParameter[] {new OleDbParameter("@FieldValue", OleDbType.VarChar),
                                                                   new OleDbParameter("@ProductID", OleDbType.Integer)};
            parameters[0].Value = FieldValue;
            parameters[1].Value = ProductID;
            int rowAffected = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING,
                                                           CommandType.Text, sSQL, parameters);
            return rowAffected;

        }

        #endregion

        #region 产品 删除

        /// <summary>
        /// Removes the row outright and returns the rows affected. ProductInfoStop is the
        /// alternative that keeps the row with State 2.
        /// </summary>
        public static int ProductInfoDelete(int ProductID)
        {
            string sSQL;

            #region SqlString

            sSQL = "Delete From ProductInfo Where ProductID = @ProductID;";

            #endregion

            OleDbParameter[] parameters = new OleDbParameter[] {new OleDbParameter("@ProductID", OleDbType.Integer)};
            parameters[0].Value = ProductID;
            int rowAffected = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING,
                                                           CommandType.Text, sSQL, parameters);
            return rowAffected;
        }

        #endregion

        #region 产品 停用

        /// <summary>
        /// Marks a product as stopped with State 2. This drops it from the State=1 lists and makes
        /// it appear in ProductInfoGetStopList.
        /// </summary>
        public static int ProductInfoStop(int ProductID)
        {
            string sSQL;

            #region SqlString

            sSQL = "Update ProductInfo Set State = 2 Where ProductID = @ProductID;";

            #endregion

            OleDbParameter[] parameters = new OleDbParameter[] {new OleDbParameter("@ProductID", OleDbType.Integer)};
            parameters[0].Value = ProductID;
            int rowAffected = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING,
                                                           CommandType.Text, sSQL, parameters);
            return rowAffected;
        }

        #endregion

        #region 产品 恢复在用

        /// <summary>
        /// Sets State back to 1, which returns a stopped product to the in-use lists.
        /// </summary>
        public static int ProductInfoRestore(int ProductID)
        {
            string sSQL;

            #region SqlString

            sSQL = "Update ProductInfo Set State = 1 Where ProductID = @ProductID;";

            #endregion

            OleDbParameter[] parameters = new OleDbParameter[] {new OleDbParameter("@ProductID", OleDbType.Integer)};
            parameters[0].Value = ProductID;
            int rowAffected = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING,
                                                           CommandType.Text, sSQL, parameters);
            return rowAffected;
        }

        #endregion


        #region ProductInfoGetListBySortID
        /// <summary>
        /// Pages in-use, sellable products of one category, or of all categories when SortID is 0,
        /// in ascending ID order.
        /// </summary>
        public static ProductInfoList ProductInfoGetListBySortID(out int rowCount, int pageNo, int pageSize, int SortID)
        {
            string sSQL = "";
            // (SortID=@SortID or @SortID=0) makes 0 a wildcard: SortID 0 keeps every row, and
            // SortID 7 keeps only category 7.
            sSQL = @"SELECT  T1.* From (Select *,ROW_NUMBER() OVER(ORDER BY ProductID  ) AS ROWNUMBER
				                FROM ProductInfo A Where State=1 And CanSell=1 And (SortID=@SortID or @SortID=0) ) T1 
                                WHERE T1.ROWNUMBER BETWEEN (@PAGE_SIZE * (@PAGE_NO -1) + 1 ) AND ( @PAGE_SIZE * @PAGE_NO )
	                            ORDER BY T1.ROWNUMBER ";

            ProductInfoList pil = new ProductInfoList();
            OleDbParameter[] parameters = new OleDbParameter[] { new OleDbParameter("@SortID", OleDbType.Integer),
                                                                   new OleDbParameter("@PAGE_SIZE", OleDbType.Integer),
                                                                   new OleDbParameter("@PAGE_NO", OleDbType.Integer)};

            parameters[0].Value = SortID;
            parameters[1].Value = pageSize;
            parameters[2].Value = pageNo;

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING,
                                                                    CommandType.Text, sSQL, parameters))
            {
                while (dr.Read())
                {
                    pil.Add(new ProductInfoObject(dr));
                }
            }

            // The count repeats the category test with SortID formatted as a number, so rowCount
            // matches the paged set.
            sSQL = string.Format("Select Count(*) As iCount from ProductInfo Where State=1 And CanSell=1 And (SortID= {0} or {0}=0)", SortID);

            rowCount = 0;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sSQL, null))
            {
                while (dr.Read())
                {
                    FieldLoader loader = new FieldLoader(dr);
                    loader.LoadInt32("iCount", ref rowCount);
                }
            }

            return pil;
        }
        #endregion

        /// <summary>
        /// Pages in-use products of one sales category together with their store name and street,
        /// nearest first by dbo.GetDistance from the given coordinates. The Dis value is also
        /// returned as text in Distance.
        /// </summary>
        public static ProductInfoList ProductInfoGetListByCategoryID(out int rowCount, int pageNo, int pageSize, int CategoryID,
            decimal Latitude, decimal Longitude, int CityID, string Key)
        {
            string sSQL = "";
            // Rows are numbered by distance inside the derived table TT, so the page range picks
            // the nearest products first. The inner Where joins ProductInfo to Shop_Store on
            // StoreID, so products without a matching store are not in the page.
            sSQL = @"SELECT  T1.* From (Select TT.*,Cast(TT.Dis as NVarchar(30)) Distance,ROW_NUMBER() OVER(ORDER BY TT.Dis) AS ROWNUMBER 
                     From (Select A.*,B.StoreName,B.Street,dbo.GetDistance(B.PosX,B.PosY,@Longitude,@Latitude) Dis
                    FROM ProductInfo A,Shop_Store B Where A.StoreID=B.StoreID And A.SalesCategoryID=@CategoryID And A.State=1) TT ) T1 
                    WHERE T1.ROWNUMBER BETWEEN (@PAGE_SIZE * (@PAGE_NO -1) + 1 ) AND ( @PAGE_SIZE * @PAGE_NO )
                    ORDER BY T1.ROWNUMBER  ";

            ProductInfoList pil = new ProductInfoList();
            // Longitude is listed before Latitude to follow the order of the placeholders in the
            // GetDistance call.
            OleDbParameter[] parameters = new OleDbParameter[] { new OleDbParameter("@Longitude", OleDbType.Decimal),
                                                                   new OleDbParameter("@Latitude", OleDbType.Decimal),
                                                                   new OleDbParameter("@CategoryID", OleDbType.Integer),
                                                                   new OleDbParameter("@PAGE_SIZE", OleDbType.Integer),
                                                                   new OleDbParameter("@PAGE_NO", OleDbType.Integer)};

            parameters[0].Value = Longitude;
            parameters[1].Value = Latitude;
            parameters[2].Value = CategoryID;
            parameters[3].Value = pageSize;
            parameters[4].Value = pageNo;

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING,
                                                                    CommandType.Text, sSQL, parameters))
            {
                while (dr.Read())
                {
                    pil.Add(new ProductInfoObject(dr));
                }
            }

            // The count filters only on State and SalesCategoryID, with no store join.
            sSQL = string.Format("Select Count(*) As iCount from ProductInfo A Where A.State=1 And A.SalesCategoryID= {0} ", CategoryID);

            rowCount = 0;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sSQL, null))
            {
                while (dr.Read())
                {
                    FieldLoader loader = new FieldLoader(dr);
                    loader.LoadInt32("iCount", ref rowCount);
                }
            }

            return pil;
        }

        #region ProductInfoGetListByAddDate
        /// <summary>
        /// Pages in-use products in ascending ID order and sets rowCount to the State 1 total.
        /// </summary>
        public static ProductInfoList ProductInfoGetListByAddDate(out int rowCount, int pageNo, int pageSize, int SortID)
        {
            string sSQL = "";
            sSQL = @"SELECT  T1.* From (Select *,ROW_NUMBER() OVER(ORDER BY ProductID  ) AS ROWNUMBER
				                FROM ProductInfo A Where State=1  ) T1 
                                WHERE T1.ROWNUMBER BETWEEN (@PAGE_SIZE * (@PAGE_NO -1) + 1 ) AND ( @PAGE_SIZE * @PAGE_NO )
	                            ORDER BY T1.ROWNUMBER ";

            ProductInfoList pil = new ProductInfoList();
            OleDbParameter[] parameters = new OleDbParameter[] { new OleDbParameter("@PAGE_SIZE", OleDbType.Integer),
                                                                   new OleDbParameter("@PAGE_NO", OleDbType.Integer)};

            parameters[0].Value = pageSize;
            parameters[1].Value = pageNo;

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING,
                                                                    CommandType.Text, sSQL, parameters))
            {
                while (dr.Read())
                {
                    pil.Add(new ProductInfoObject(dr));
                }
            }

            sSQL = "Select Count(*) As iCount from ProductInfo Where State=1 ";

            rowCount = 0;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sSQL, null))
            {
                while (dr.Read())
                {
                    FieldLoader loader = new FieldLoader(dr);
                    loader.LoadInt32("iCount", ref rowCount);
                }
            }

            return pil;
        }
        #endregion

        #region ProductInfoGetListByAddDate
        /// <summary>
        /// Same as the overload above, but numbers rows by descending ProductID, so page 1 holds
        /// the highest IDs.
        /// </summary>
        public static ProductInfoList ProductInfoGetListByAddDate(out int rowCount, int pageNo, int pageSize)
        {
            string sSQL = "";
            sSQL = @"SELECT  T1.* From (Select *,ROW_NUMBER() OVER(ORDER BY ProductID Desc ) AS ROWNUMBER
				                FROM ProductInfo A Where State=1  ) T1 
                                WHERE T1.ROWNUMBER BETWEEN (@PAGE_SIZE * (@PAGE_NO -1) + 1 ) AND ( @PAGE_SIZE * @PAGE_NO )
	                             ";

            ProductInfoList pil = new ProductInfoList();
            OleDbParameter[] parameters = new OleDbParameter[] { new OleDbParameter("@PAGE_SIZE", OleDbType.Integer),
                                                                   new OleDbParameter("@PAGE_NO", OleDbType.Integer)};

            parameters[0].Value = pageSize;
            parameters[1].Value = pageNo;

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING,
                                                                    CommandType.Text, sSQL, parameters))
            {
                while (dr.Read())
                {
                    pil.Add(new ProductInfoObject(dr));
                }
            }

            sSQL = "Select Count(*) As iCount from ProductInfo Where State=1 ";

            rowCount = 0;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sSQL, null))
            {
                while (dr.Read())
                {
                    FieldLoader loader = new FieldLoader(dr);
                    loader.LoadInt32("iCount", ref rowCount);
                }
            }

            return pil;
        }
        #endregion

        #region ProductInfoGetListBySalesVolume
        /// <summary>
        /// Pages in-use, sellable products in ascending ID order and counts the same set into
        /// rowCount.
        /// </summary>
        public static ProductInfoList ProductInfoGetListBySalesVolume(out int rowCount, int pageNo, int pageSize)
        {
            string sSQL = "";
            sSQL = @"SELECT  T1.* From (Select *,ROW_NUMBER() OVER(ORDER BY ProductID  ) AS ROWNUMBER
				                FROM ProductInfo A Where State=1 And CanSell=1  ) T1 
                                WHERE T1.ROWNUMBER BETWEEN (@PAGE_SIZE * (@PAGE_NO -1) + 1 ) AND ( @PAGE_SIZE * @PAGE_NO )
	                             ";

            ProductInfoList pil = new ProductInfoList();
            OleDbParameter[] parameters = new OleDbParameter[] { new OleDbParameter("@PAGE_SIZE", OleDbType.Integer),
                                                                   new OleDbParameter("@PAGE_NO", OleDbType.Integer)};

            parameters[0].Value = pageSize;
            parameters[1].Value = pageNo;

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING,
                                                                    CommandType.Text, sSQL, parameters))
            {
                while (dr.Read())
                {
                    pil.Add(new ProductInfoObject(dr));
                }
            }

            sSQL = "Select Count(*) As iCount from ProductInfo Where State=1 And CanSell=1 ";

            rowCount = 0;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sSQL, null))
            {
                while (dr.Read())
                {
                    FieldLoader loader = new FieldLoader(dr);
                    loader.LoadInt32("iCount", ref rowCount);
                }
            }

            return pil;
        }
        #endregion

        /// <summary>
        /// Returns one page of in-use, sellable products whose ProductName contains Key, as a JSON
        /// string built by DBCommon.GetJson. The total match count goes to rowCount. The sort
        /// column and direction come from the caller.
        /// </summary>
        public static string ProductInfoGetListForJson(out int rowCount, int pageNo, int pageSize, string SortField, string SortDirect, string Key)
        {
            string Json = "";
            string sSQL = "";
            sSQL = @" SELECT * From (SELECT B.SortName,A.ProductName ,A.ProductSpec,A.Price,A.TradePrice,A.BehalfPrice,A.ProductSmallImg SmallImage,A.AddDate,A.ProductID,A.ProductSmallImg,A.ProductMiddleImg,A.ProductBigImg,A.ClickNum,A.OrderNum
                                ,A.SortID,A.ProductIntro,A.State,A.Remark,ROW_NUMBER() OVER(ORDER BY {0} {1} ) AS ROWNUMBER 
                                  FROM ProductInfo A Left Join EquipCategory B On (A.SortID=B.SortID) Where A.State=1 And A.CanSell=1 {2} ) T1 
                                WHERE T1.ROWNUMBER BETWEEN (@PAGE_SIZE * (@PAGE_NO -1) + 1 ) AND ( @PAGE_SIZE * @PAGE_NO )
	                            ORDER BY T1.ROWNUMBER ";

            // The keyword filter is always added. With Key empty or null the pattern is '%%',
            // which matches every non-null ProductName.
            string strFilter = string.Format(" And ProductName like '%{0}%' ", EscapeSql(Key));
            // Only the column name and direction are spliced into ROW_NUMBER's ORDER BY, after
            // bracket quoting and Asc/Desc normalising. For example, SortField A.Price with
            // SortDirect DESC gives ORDER BY [A].[Price] Desc.
            sSQL = string.Format(sSQL, QuoteSortField(SortField), NormalizeSortDirect(SortDirect), strFilter);
            OleDbParameter[] parameters = new OleDbParameter[] { new OleDbParameter("@PAGE_SIZE", OleDbType.Integer),
                                                                   new OleDbParameter("@PAGE_NO", OleDbType.Integer)};

            parameters[0].Value = pageSize;
            parameters[1].Value = pageNo;

            // The page is loaded into a DataSet, because the JSON builder takes a DataTable.
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING,
                                                                    CommandType.Text, sSQL, parameters);
           

            // The count repeats the page query's State, CanSell and ProductName filters, so
            // rowCount matches the rows being paged.
            sSQL = "Select Count(*) As iCount from ProductInfo Where State=1 And CanSell=1 And ProductName like '%{0}%' ";
            sSQL = string.Format(sSQL, EscapeSql(Key));

            rowCount = 0;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sSQL, null))
            {
                while (dr.Read())
                {
                    FieldLoader loader = new FieldLoader(dr);
                    loader.LoadInt32("iCount", ref rowCount);
                }
            }

            // The page count rounds up: 45 rows at 20 per page gives 44/20 = 2, plus 1 = 3. Zero
            // rows gives -1/20 = 0 in C# integer division, plus 1 = 1. pageSize must not be 0, or
            // this throws DivideByZeroException.
            int _pageCount = (rowCount - 1) / pageSize + 1;
            Json = DBCommon.GetJson(ds.Tables[0], "ProductID", pageNo, _pageCount, rowCount);
            return Json;
        }

        /// <summary>
        /// Uses the same paging, filter and count as ProductInfoGetListForJson with a shorter
        /// column list, serialised by DBCommon.GetJsonWithColumnName instead of GetJson.
        /// </summary>
        public static string ProductInfoGetListForJson2(out int rowCount, int pageNo, int pageSize, string SortField, string SortDirect, string Key)
        {
            string Json = "";
            string sSQL = "";
            sSQL = @" SELECT * From (SELECT B.SortName,A.ProductName ,A.ProductSpec,A.Price,A.ProductSmallImg SmallImage,
                                A.AddDate,A.ProductID,A.ProductSmallImg,A.ProductMiddleImg,A.ProductBigImg,A.Remark,ROW_NUMBER() OVER(ORDER BY {0} {1} ) AS ROWNUMBER 
                                  FROM ProductInfo A Left Join EquipCategory B On (A.SortID=B.SortID) Where A.State=1 And A.CanSell=1 {2} ) T1 
                                WHERE T1.ROWNUMBER BETWEEN (@PAGE_SIZE * (@PAGE_NO -1) + 1 ) AND ( @PAGE_SIZE * @PAGE_NO )
	                            ORDER BY T1.ROWNUMBER ";

            // Same keyword filter and sort handling as in ProductInfoGetListForJson.
            string strFilter = string.Format(" And ProductName like '%{0}%' ", EscapeSql(Key));
            sSQL = string.Format(sSQL, QuoteSortField(SortField), NormalizeSortDirect(SortDirect), strFilter);
            OleDbParameter[] parameters = new OleDbParameter[] { new OleDbParameter("@PAGE_SIZE", OleDbType.Integer),
                                                                   new OleDbParameter("@PAGE_NO", OleDbType.Integer)};

            parameters[0].Value = pageSize;
            parameters[1].Value = pageNo;

            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING,
                                                                    CommandType.Text, sSQL, parameters);


            sSQL = "Select Count(*) As iCount from ProductInfo Where State=1 And CanSell=1 And ProductName like '%{0}%' ";
            sSQL = string.Format(sSQL, EscapeSql(Key));

            rowCount = 0;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sSQL, null))
            {
                while (dr.Read())
                {
                    FieldLoader loader = new FieldLoader(dr);
                    loader.LoadInt32("iCount", ref rowCount);
                }
            }

            // Same round-up page count as above, so an empty result still reports one page.
            int _pageCount = (rowCount - 1) / pageSize + 1;
            Json = DBCommon.GetJsonWithColumnName(ds.Tables[0], "ProductID", pageNo, _pageCount, rowCount);
            return Json;
        }

        /// <summary>
        /// Pages in-use products of one store, or of every store when StoreID is 0, with
        /// sales-category and store names, and returns them as JSON. StrFilter is a SQL fragment
        /// appended as given to both the page query and the count query.
        /// </summary>
        public static string ProductInfoGetListForShop(out int rowCount, int pageNo, int pageSize, string SortField, string SortDirect,
            int StoreID, string StrFilter)
        {
            string Json = "";
            string sSQL = "";
            sSQL = @" SELECT * From (SELECT B.CategoryName,C.StoreName,A.ProductName ,A.ProductSpec,A.OriginalPrice,A.Price,A.ProductSmallImg SmallImage,
                                A.AddDate,A.ProductID,A.ProductSmallImg,A.ProductMiddleImg,A.ProductBigImg,A.Remark,ROW_NUMBER() OVER(ORDER BY {0} {1} ) AS ROWNUMBER 
                                  FROM ProductInfo A Left Join Shop_SalesCategory B On (A.SalesCategoryID=B.CategoryID)
                                       Left Join Shop_Store C On (A.StoreID=C.StoreID) Where A.State=1 And (A.StoreID=@StoreID or @StoreID=0) {2} ) T1 
                                WHERE T1.ROWNUMBER BETWEEN (@PAGE_SIZE * (@PAGE_NO -1) + 1 ) AND ( @PAGE_SIZE * @PAGE_NO )
	                            ORDER BY T1.ROWNUMBER ";

            // StrFilter is inserted verbatim, so it must be a complete condition that starts with
            // And, such as " And A.Price > 0". It may use only aliases A and B, because the count
            // query joins Shop_SalesCategory as B but not Shop_Store as C.
            string strFilter = StrFilter;
            // The filter lands in the inner query's Where, before ROW_NUMBER is applied, so the
            // page bounds count only filtered rows.
            sSQL = string.Format(sSQL, QuoteSortField(SortField), NormalizeSortDirect(SortDirect), strFilter);
            OleDbParameter[] parameters = new OleDbParameter[] { new OleDbParameter("@StoreID", OleDbType.Integer), 
                                                                   new OleDbParameter("@PAGE_SIZE", OleDbType.Integer),
                                                                   new OleDbParameter("@PAGE_NO", OleDbType.Integer)};
            parameters[0].Value = StoreID;
            parameters[1].Value = pageSize;
            parameters[2].Value = pageNo;

            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING,
                                                                    CommandType.Text, sSQL, parameters);


            // StoreID is formatted into the count as a number. The join to B is kept, so a filter
            // on category columns counts the same rows as the page.
            sSQL = "Select Count(*) As iCount from ProductInfo A Left Join Shop_SalesCategory B On (A.SalesCategoryID=B.CategoryID) Where A.State=1 And (A.StoreID={0} or {0}=0) {1} ";
            sSQL = string.Format(sSQL, StoreID, strFilter);

            rowCount = 0;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sSQL, null))
            {
                while (dr.Read())
                {
                    FieldLoader loader = new FieldLoader(dr);
                    loader.LoadInt32("iCount", ref rowCount);
                }
            }

            // A rowCount of 0 still yields a page count of 1, as in the other JSON methods.
            int _pageCount = (rowCount - 1) / pageSize + 1;
            Json = DBCommon.GetJsonWithColumnName(ds.Tables[0], "ProductID", pageNo, _pageCount, rowCount);
            return Json;
        }

    }
}
