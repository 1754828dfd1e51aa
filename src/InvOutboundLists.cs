/*
 * Holds the remaining data access for outbound slips: freight and image updates, a quantity check
 * against sales order lines, deletion, paged lists, an Excel export query, an express-bill sheet
 * and a set of sales statistics. Most queries are built by placing extra WHERE fragments into a
 * {0} or {1} slot of a SQL template. Free-text keys pass through EscapeSqlText, and numbers and
 * dates are written into the text as formatted values. Paged lists run a second COUNT query built
 * from the same filter fragment, so the count matches the page rows. Three wrappers call stored
 * procedures only when DataProvider does not already hold a value for that procedure name and ID.
 */
using System;
using System.Data.OleDb;
using System.Text;
using System.Data;
using IxsaZo.Portal.BizEntities;
using IxsaZo.Portal.Facilities;

/// <summary>
/// InvOutboundLists 的摘要说明
/// </summary>
namespace IxsaZo.Portal.DAC
{
    public partial class InvOutboundLists
    {
        /// <summary>
        /// Each name serves both as the stored procedure run through OleDbHelper and as the first
        /// part of the DataProvider key that caches its result.
        /// </summary>
        private const string SPNAME_SP_OutboundList_Revoke = "SP_OutboundList_Revoke";
        private const string SPNAME_SP_Outbound_Quantity_Verify = "SP_Outbound_Quantity_Verify";
        private const string SPNAME_SP_OutboundList_Sale_Generate = "SP_OutboundList_Sale_Generate";

        /// <summary>
        /// Doubles every single quote so a key can sit inside a quoted SQL literal. For example,
        /// O'Neil becomes O''Neil. A null input comes back as null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        //更新物流公司单号
        public static void InvOutboundListUpdateFreight(int OutboundListID, decimal RealFreight
            , string ExpressBillImage, string ExpressBillSmallImage, string ExpressBillBigImage)
        {
            // Replaces the freight and the three image paths of a single slip. The parameter array
            // below follows the order of the placeholders because OLE DB binds by position.
            string strSql = @"Update Inv_OutboundList Set RealFreight=@RealFreight,ExpressBillImage=@ExpressBillImage,
                   ExpressBillSmallImage=@ExpressBillSmallImage,ExpressBillBigImage=@ExpressBillBigImage Where OutboundListID=@OutboundListID;";
            OleDbParameter[] sqlParams = new OleDbParameter[]{
                new OleDbParameter("@RealFreight", OleDbType.Decimal),
                new OleDbParameter("@ExpressBillImage", OleDbType.VarChar),
                new OleDbParameter("@ExpressBillSmallImage", OleDbType.VarChar),
                new OleDbParameter("@ExpressBillBigImage", OleDbType.VarChar),
                new OleDbParameter("@OutboundListID", OleDbType.Integer),
			};
            sqlParams[0].Value = RealFreight;
            sqlParams[1].Value = ExpressBillImage;
            sqlParams[2].Value = ExpressBillSmallImage;
            sqlParams[3].Value = ExpressBillBigImage;
            sqlParams[4].Value = OutboundListID;
            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, strSql, sqlParams);
        }

        /// <summary>
		/// 验证出库数量、照片数量是否合法
		/// </summary>
		public static string InvOutboundListSOVerify(int OutboundListID)
        {
            string Result = "";
            // Returns only the detail lines whose quantity is larger than what the linked order
            // line still allows: its Quantity minus QuantityOfOut, with a null QuantityOfOut
            // treated as 0.
            string strSql = @"Select B.ProductName,A.Quantity,C.Quantity SoQuantity,IsNull(C.QuantityOfOut,0) QuantityOfOut
                                From Inv_OutboundList_Detail A,VendorInfo B ,tbOrderGoods C
                                Where A.VendorID=B.VendorID And A.SO_Line_ID=C.RecID
                                And A.Quantity>C.Quantity - IsNull(C.QuantityOfOut,0) And A.OutboundListID=@OutboundListID;";
            OleDbParameter[] sqlParams = new OleDbParameter[]{
				new OleDbParameter("@OutboundListID", OleDbType.Integer),
			};
            sqlParams[0].Value = OutboundListID;
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSql, sqlParams);
            DataTable table = ds.Tables[0];
            for (int i = 0; i < table.Rows.Count; i++)
            {
                string ProductName = table.Rows[i]["ProductName"].ToString();
                decimal Quantity = SafeConvert.ToDecimal(table.Rows[i]["Quantity"]);
                decimal SoQuantity = SafeConvert.ToDecimal(table.Rows[i]["SoQuantity"]);
                decimal QuantityOfOut = SafeConvert.ToDecimal(table.Rows[i]["QuantityOfOut"]);
                // Worked example: an order line of 10 with 7 already shipped allows 3. A slip line
                // of 5 therefore adds one message line showing 5 and 3, ending with a CRLF.
                Result += string.Format("商品：{0}的出库数量:{1}大于了销售订单的可出库数量：{2}，请调整！\r\n", ProductName, Quantity, SoQuantity-QuantityOfOut);
            }
            // An empty string means every line fits, so callers can treat a non-empty result as
            // failure and show it as it is.
            return Result;
        }

        /// <summary>
        /// 删除出库单
        /// </summary>
        public static void InvOutboundListDelete(int OutboundListID)
        {
            // Removes the detail rows first and then the header row, using the same single
            // parameter for both statements.
            string strSql = "Delete From Inv_OutboundList_Detail Where OutboundListID=@OutboundListID ";
            OleDbParameter[] sqlParams = new OleDbParameter[]{
                new OleDbParameter("@OutboundListID", OleDbType.Integer),
            };
            sqlParams[0].Value = OutboundListID;
            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, strSql, sqlParams);

            strSql = "Delete From Inv_OutboundList Where OutboundListID=@OutboundListID";
            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, strSql, sqlParams);
        }
        /// <summary>
        /// 获取出库单列表信息
        /// </summary>
        public static DataTable InvOutboundListGetList(out int rowCount, int pageNo
            , int pageSize, int MemberID, string Key)
        {

            // Worked example: page 3 with 20 rows per page gives pageStart 40. The query skips the
            // 40 newest IDs for this member and takes the next 20, ordered by ID descending.
            int pageStart = (pageNo - 1) * pageSize;
            string strSql = @"select top @PageSize A.*,B.UserName from Inv_OutboundList A Left Join UserInfo B on (A.UserID=B.UserID) 
                        where A.OutboundListID not in (select top @pageStart OutboundListID From Inv_OutboundList A
                        Where  A.MemberID=@MemberID {0} Order By OutboundListID Desc) And  A.MemberID=@MemberID {0} Order By OutboundListID Desc ";
            // On the first page nothing needs to be skipped, so the NOT IN subquery is dropped.
            if (pageStart == 0)
            {
                strSql = @"select top @PageSize A.*,B.UserName from Inv_OutboundList A Left Join UserInfo B on (A.UserID=B.UserID) 
                        where A.MemberID=@MemberID {0} Order By OutboundListID Desc ";
            }
            // These two placeholders are replaced as text, not bound, so @MemberID is the only
            // real parameter. The replace is case-sensitive, which keeps @PageSize and @pageStart
            // apart.
            strSql = strSql.Replace("@PageSize", pageSize.ToString());
            strSql = strSql.Replace("@pageStart", pageStart.ToString());
            string strOrder = "";
            // The key is searched with LIKE across the slip number, order number, consignee,
            // tracking number, address and remark.
            if (Key != "")
            {
                strOrder += string.Format(@" And ((A.OutboundListSN like '%{0}%') or (A.OrderSN like '%{0}%') 
                or (A.Consignee like '%{0}%')  or (A.TrackingNumber like '%{0}%') or (A.ConsigneeAddress like '%{0}%')  or (A.Remark like '%{0}%') )  ", EscapeSqlText(Key));
            }

            // The same filter fills both {0} slots, so the skip subquery and the outer query see
            // the same set of rows.
            strSql = string.Format(strSql, strOrder);

            VendorInfoList List = new VendorInfoList();
            OleDbParameter[] sqlParams = new OleDbParameter[]{			
				new OleDbParameter("@MemberID", OleDbType.Integer),
			};
            sqlParams[0].Value = MemberID;
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSql, sqlParams);

            DataTable table = ds.Tables[0];


            // Uses the same filter, with MemberID written into the text, so rowCount is the total
            // across all pages and not the size of this page.
            strSql = @"Select Count(*) As iCount from Inv_OutboundList A Left Join UserInfo B On (A.UserID=B.UserID)
                            Where A.MemberID={0} {1} ";
            strSql = string.Format(strSql, MemberID, strOrder);
            rowCount = 0;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, strSql, null))
            {
                while (dr.Read())
                {
                    FieldLoader fl = new FieldLoader(dr);
                    fl.LoadInt32("iCount", ref rowCount);
                }
            }
            return table;
        }

        /// <summary>
        /// 获取Excel导出数据
        /// </summary>
        public static DataTable InvOutboundListGetListForExport(string IDs)
        {

            string strSql = @"SELECT A.OutboundListID , A.OutboundListSN, 
                A.OrgName , A.OutboundDate, 
                A.Consignee, A.ConsigneePhone , A.ConsigneeAddress,A.Manager , 
                A.MakeBillMan, A.Remark, B.DetailID, B.Quantity , B.UnitPrice  , B.Amount , B.ProductName , 
                B.ProductCode ,B.ProductSpec,B.ProductModal , B.GoodsUnitName,B.BatchNo ,
                B.Manufacturer ,B.DocNumber ,B.ProduceDate ,B.PeriodOfValidity ,B.Remark 
                FROM  Inv_OutboundList A INNER JOIN
               Inv_OutboundList_Detail  B ON (A.OutboundListID = B.OutboundListID)  Where A.OutboundListID in ({0})";
            StringBuilder sbIDs = new StringBuilder();
            // Keeps only the entries that parse as integers. For example, "12, x,7" becomes
            // "12,7". A null IDs is treated as an empty string.
            foreach (string id in (IDs ?? "").Split(','))
            {
                int value;
                if (int.TryParse(id.Trim(), out value))
                {
                    if (sbIDs.Length > 0)
                        sbIDs.Append(",");
                    // The list is rebuilt from the parsed integers, so only digits and commas
                    // reach the IN clause.
                    sbIDs.Append(value);
                }
            }
            strSql = string.Format(strSql, sbIDs.ToString());

            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSql, null);

            DataTable dt = ds.Tables[0];

            return dt;
        }

        /// <summary>
        /// 撤消出库单
        /// </summary>
        public static void SP_OutboundList_Revoke(int outboundListID,out int result)
        {

            // The cache key is the procedure name plus the slip ID. When Get returns a value, the
            // procedure is not run and that value becomes the result.
            using (DataProvider dp = new DataProvider(SPNAME_SP_OutboundList_Revoke, outboundListID.ToString()))
            {
                object obj = dp.Get();
                if (obj == null)
                {
                    OleDbParameter[] sqlParams = new OleDbParameter[]{
				    new OleDbParameter("@OutboundListID", OleDbType.Integer), 
				    new OleDbParameter("@Result", OleDbType.Integer),
			    };

                    sqlParams[0].Value = outboundListID;
                    // @Result is an InputOutput parameter so its value can be read back after the
                    // call. Its input value is left unset.
                    sqlParams[1].Direction = ParameterDirection.InputOutput;

                    OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.StoredProcedure, SPNAME_SP_OutboundList_Revoke, sqlParams);

                    obj = sqlParams[1].Value;

                    // Stores the procedure's output, so later calls with the same ID read it from
                    // DataProvider.
                    dp.Insert(obj);
                }
                result = SafeConvert.ToInt32(obj);
            }
        }

        //按商品按日统计出库数据
        public static DataTable InvOutboundListGetStatByDay(string ConnString
            , int StatYear, int StatMonth, int VendorID)
        {
            

            string strOrder = "";
            // Groups by day within one month using Format: 'dd' gives the day and 'mm' the month
            // as two-digit text. The year and month parameters are therefore passed as strings.
            string strSql = @"Select A.StatDay,Sum(B.Quantity) As Quantity,Sum(B.Amount) As Amount
                                FROM (Select format(OutboundDate,'dd') as StatDay,OutboundListID,OutboundDate,Status 
                                  From Inv_OutboundList Where format(OutboundDate,'yyyy')=@StatYear And format(OutboundDate,'mm')=@StatMonth) A 
                                , Inv_OutboundList_Detail B Where (A.OutboundListID = B.OutboundListID) {0}
                                Group by A.StatDay
                                Order by A.StatDay ";

            if (VendorID > 0)
            {
                // VendorID is written into the text and limits the sums to one product. A value of
                // 0 or less leaves all products in.
                strOrder += string.Format(" And B.VendorID = {0} ", VendorID);
            }

            strSql = string.Format(strSql, strOrder);

            VendorInfoList List = new VendorInfoList();
            OleDbParameter[] sqlParams = new OleDbParameter[]{			
				new OleDbParameter("@StatYear", OleDbType.VarChar),
                new OleDbParameter("@StatMonth", OleDbType.VarChar),
			};
            sqlParams[0].Value = StatYear.ToString();
            // Pads the month to two digits to match Format's 'mm' output, so 3 is sent as "03".
            sqlParams[1].Value = StatMonth.ToString("00");
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSql, sqlParams);

            DataTable table = ds.Tables[0];

            return table;
        }

        //按销售明细统计分销出库数据
        public static DataTable InvOutboundListGetSaleDetail(out int rowCount, int pageNo
            , int pageSize, int OutboundTypeID, DateTime StartDate, DateTime EndDate, string Key)
        {

            

            string strOrder = "";
            // Numbers the rows with ROW_NUMBER, newest slip first, and keeps one page of them.
            // Page 2 with 20 rows per page keeps rows 21 to 40. There is one row per detail line
            // of slips with Status 9.
            string strSql = @"SELECT  T1.* From (Select A.*,B.UserName As UserName2,C.TransactionTypeName As OutboundTypeName,
                                D.Quantity DetailQuantity,D.Amount DetailAmount, D.Remark Remark2,E.ProductName,E.ProductCode,E.ProductSpec,F.DealerName,ROW_NUMBER() OVER(ORDER BY A.OutboundListID Desc) AS ROWNUMBER
                                FROM Inv_OutboundList A Left Join UserInfo B On (A.UserID=B.UserID)
                                Left Join Inv_TransactionType C ON(A.OutboundTypeID=C.TransactionTypeID)
                                Inner Join Inv_OutboundList_Detail D On (A.OutboundListID = D.OutboundListID) 
                                Inner Join VendorInfo E On (D.VendorID=E.VendorID)
                                Left Join DealerInfo F On (A.DealerID=F.DealerID) 
                                Where A.Status=9 {0}) T1 
                                WHERE T1.ROWNUMBER BETWEEN (@PAGE_SIZE * (@PAGE_NO -1) + 1 ) AND ( @PAGE_SIZE * @PAGE_NO )
	                            ORDER BY T1.ROWNUMBER ";

            string strKey = "A.";

            if (OutboundTypeID > 0)
            {
                // The outbound type is written as a quoted literal, and it is added only when
                // OutboundTypeID is greater than 0.
                strOrder += string.Format(" And {0}OutboundTypeID='{1}' ", strKey, OutboundTypeID);
            }

            if (StartDate != DateTime.MinValue)
            {
                // DateTime.MinValue means no lower bound. Otherwise the start day is compared from
                // its first moment, as yyyy-MM-dd.
                strOrder += string.Format(" And {0}OutboundDate>='{1}' ", strKey, StartDate.ToString("yyyy-MM-dd"));
            }
            if (EndDate != DateTime.MinValue)
            {
                // Adding 23:59:59 to the end day keeps slips from any time on that day in the
                // range.
                strOrder += string.Format(" And {0}OutboundDate<='{1} 23:59:59' ", strKey, EndDate.ToString("yyyy-MM-dd"));
            }

            if (Key != "")
            {
                strOrder += string.Format(@" And ((A.OutboundListSN like '%{0}%') or (A.SaleOrderSN like '%{0}%') or (A.Consignee like '%{0}%') 
                        or (A.TrackingNumber like '%{0}%') or (E.ProductName like '%{0}%') or (E.ProductCode like '%{0}%') or (E.ProductSpec like '%{0}%') )  ", EscapeSqlText(Key));
            }

            strSql = string.Format(strSql, strOrder);

            VendorInfoList List = new VendorInfoList();
            OleDbParameter[] sqlParams = new OleDbParameter[]{			
				new OleDbParameter("@PAGE_SIZE", OleDbType.Integer),
                new OleDbParameter("@PAGE_NO", OleDbType.Integer),
			};
            sqlParams[0].Value = pageSize;
            sqlParams[1].Value = pageNo;
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSql, sqlParams);

            DataTable table = ds.Tables[0];


            // Joins the same detail and product tables with the same filter, so rowCount counts
            // detail lines, just as the page query returns them.
            strSql = @"Select Count(*) As iCount FROM Inv_OutboundList A Left Join UserInfo B On (A.UserID=B.UserID)
                         Left Join Inv_TransactionType C ON(A.OutboundTypeID=C.TransactionTypeID)
                        Inner Join Inv_OutboundList_Detail D On (A.OutboundListID = D.OutboundListID) 
                        Inner Join VendorInfo E On (D.VendorID=E.VendorID)
                         Where A.Status=9 {0} ";
            strSql = string.Format(strSql, strOrder);
            rowCount = 0;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, strSql, null))
            {
                while (dr.Read())
                {
                    FieldLoader fl = new FieldLoader(dr);
                    // The count is read into rowCount and stays 0 when the reader returns no row.
                    fl.LoadInt32("iCount", ref rowCount);
                }
            }
            return table;
        }

        /// <summary>
        /// 销售预出验证
        /// </summary>
        public static void SP_Outbound_Quantity_Verify(int outboundListID, out int result,out string verifyMsg)
        {

            using (DataProvider dp = new DataProvider(SPNAME_SP_Outbound_Quantity_Verify, outboundListID.ToString()))
            {
                // The cached value must be an object array. Any other cached value gives null, and
                // the procedure then runs again.
                object[] obj = dp.Get() as object[];
                if (obj == null)
                {
                    OleDbParameter[] sqlParams = new OleDbParameter[]{
				    new OleDbParameter("@OutboundListID", OleDbType.Integer), 
				    new OleDbParameter("@Result", OleDbType.Integer),
                    new OleDbParameter("@VerifyMsg", OleDbType.VarChar,1000),
			    };

                    sqlParams[0].Value = outboundListID;
                    sqlParams[1].Direction = ParameterDirection.InputOutput;
                    // Both outputs are InputOutput so they can be read after the call. @VerifyMsg
                    // is sized at 1000 characters.
                    sqlParams[2].Direction = ParameterDirection.InputOutput;

                    OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.StoredProcedure, SPNAME_SP_Outbound_Quantity_Verify, sqlParams);

                    // Packs the result code and the message into one array so a single cache entry
                    // holds both outputs.
                    obj =new object[] {  sqlParams[1].Value,sqlParams[2].Value};

                    dp.Insert(obj);
                }
                // The first element becomes the result code and the second the message, in the
                // order they were packed above.
                result = SafeConvert.ToInt32(obj[0]);
                verifyMsg = SafeConvert.ToString(obj[1]);
            }
        }
        /// <summary>
        /// 获取快递单
        /// </summary>
        public static DataTable InvOutboundListGetExpressBillInfo(int OutboundListID)
        {


            // Builds one row per slip for an express bill. The recipient fields come from the slip
            // and the dealer name from a left join. The remaining three columns are fixed literal
            // values written into the SQL.
            string strSql = @"Select A.Consignee 收件人,A.ConsigneePhone 收件人电话,A.ConsigneeAddress 收件人地址 ,
                                    B.DealerName 经销商,'冲奶机无蓝牙' 托寄物,
                                    300 保价费,'无蓝牙' 备注
                                    from Inv_OutboundList A Left Join DealerInfo B on (A.DealerID=B.DealerID) 
                                    Where OutboundListID = @OutboundListID";

            OleDbParameter[] sqlParams = new OleDbParameter[] { new OleDbParameter("@OutboundListID", OleDbType.Integer) };
            sqlParams[0].Value = OutboundListID;

            VendorInfoList List = new VendorInfoList();
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSql, sqlParams);
            DataTable table = ds.Tables[0];
            // Adds a string column and fills it with a 1-based row number, so the first row gets
            // 1.
            DBCommon.AddColumn(table, "行号", typeof (string));

            for (int i = 0; i < table.Rows.Count; i++)
            {
                table.Rows[i]["行号"] = i+1;
            }
            return table;

        }
        //按销售订单统计分销出库数据
        public static DataTable InvOutboundListGetSaleCol(DateTime StartDate, DateTime EndDate, string Key)
        {
          

            string strOrder = "";
            // Sums quantity and amount per product across slips of any status. The date filter
            // goes into the inner grouped query ({0}) and the key filter into the outer product
            // join ({1}).
            string strSql = @"Select T2.ProductName,T2.ProductCode,T2.ProductSpec,T1.* From (Select B.VendorID,Sum(B.Quantity) As Quantity ,Sum(B.Amount) As Amount FROM Inv_OutboundList A
                    ,Inv_OutboundList_Detail B Where A.OutboundListID = B.OutboundListID  {0}
                    Group By B.VendorID) T1,VendorInfo T2 Where T1.VendorID = T2.VendorID  {1}";

            if (StartDate != DateTime.MinValue)
            {
                // Uses #...# date literals. As in the other reports, the end bound adds 23:59:59
                // to cover the whole day.
                strOrder += string.Format(" And A.OutboundDate>=#{0}# ", StartDate.ToString("yyyy-MM-dd"));
            }
            if (EndDate != DateTime.MinValue)
            {
                strOrder += string.Format(" And A.OutboundDate<=#{0} 23:59:59# ", EndDate.ToString("yyyy-MM-dd"));
            }

            string strOrder2 = "";
            if (Key != "")
            {
                // Matches the key against product name, code or spec. This filter is applied after
                // grouping, so it only selects which products are shown.
                strOrder2 += string.Format(@" And ((T2.ProductName like '%{0}%') or (T2.ProductCode like '%{0}%') or (T2.ProductSpec like '%{0}%') )  ", EscapeSqlText(Key));
            }

            strSql = string.Format(strSql, strOrder, strOrder2);

            VendorInfoList List = new VendorInfoList();
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSql, null);

            DataTable table = ds.Tables[0];
            return table;
        }


        //按经销商销售订单统计分销出库数据
        public static DataTable InvOutboundListGetUseCol(DateTime StartDate, DateTime EndDate, string Key)
        {
            

            string strOrder = "";
            // Like the per-product sum above, but only for slips with Status 9 and OutboundTypeID
            // 32. IsNull turns missing quantities and amounts into 0 before summing.
            string strSql = @"Select T2.ProductName,T2.ProductCode,T2.ProductSpec,T1.* From (Select B.VendorID,Sum(IsNull(B.Quantity,0)) Quantity ,Sum(IsNull(B.Amount,0)) Amount FROM Inv_OutboundList A
                    ,Inv_OutboundList_Detail B Where A.OutboundListID = B.OutboundListID And A.Status=9 And A.OutboundTypeID =32 {0}
                    Group By B.VendorID) T1,VendorInfo T2 Where T1.VendorID = T2.VendorID  {1}";

            if (StartDate != DateTime.MinValue)
            {
                strOrder += string.Format(" And A.OutboundDate>='{0}' ", StartDate.ToString("yyyy-MM-dd"));
            }
            if (EndDate != DateTime.MinValue)
            {
                strOrder += string.Format(" And A.OutboundDate<='{0} 23:59:59' ", EndDate.ToString("yyyy-MM-dd"));
            }

            string strOrder2 = "";
            if (Key != "")
            {
                strOrder2 += string.Format(@" And ((T2.ProductName like '%{0}%') or (T2.ProductCode like '%{0}%') or (T2.ProductSpec like '%{0}%') )  ", EscapeSqlText(Key));
            }

            strSql = string.Format(strSql, strOrder, strOrder2);

            VendorInfoList List = new VendorInfoList();
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSql, null);

            DataTable table = ds.Tables[0];
            return table;
        }


        //按日统计出库数据
        public static DataTable InvOutboundListGetStatByDay(int StatYear, int StatMonth, int VendorID)
        {
           

            string strOrder = "";
            // Sums Status 9 slips of OutboundTypeID 31 per day of the given month. The day is cast
            // to int so groups sort 1, 2 … 31 and not as text.
            string strSql = @"Select A.StatDay,Sum(B.Quantity) As Quantity,Sum(B.Amount) As Amount
                                FROM (Select Cast(DateName(day,OutboundDate) As int) As StatDay,OutboundListID,OutboundDate,Status,OutboundTypeID 
                                  From Inv_OutboundList Where DateName(year,OutboundDate)=@StatYear And DatePart(month,OutboundDate)=@StatMonth) A 
                                Inner Join Inv_OutboundList_Detail B On (A.OutboundListID = B.OutboundListID) 
                                Where A.Status=9 And A.OutboundTypeID =31 {0}
                                Group by A.StatDay
                                Order by A.StatDay ";

            if (VendorID > 0)
            {
                strOrder += string.Format(" And B.VendorID = {0} ", VendorID);
            }

            strSql = string.Format(strSql, strOrder);

            VendorInfoList List = new VendorInfoList();
            OleDbParameter[] sqlParams = new OleDbParameter[]{			
				new OleDbParameter("@StatYear", OleDbType.Integer),
                new OleDbParameter("@StatMonth", OleDbType.Integer),
			};
            sqlParams[0].Value = StatYear;
            sqlParams[1].Value = StatMonth;
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSql, sqlParams);

            DataTable table = ds.Tables[0];

            return table;
        }

        //按商品统计出库数据
        public static DataTable InvOutboundListGetStatByProduct(DateTime StartDate, DateTime EndDate)
        {
           

            string strOrder = "";
            // Returns at most the 10 products with the largest total quantity. Only detail lines
            // with a quantity above 0 count.
            string strSql = @"Select Top 10 T.*,T2.ProductName,T2.ProductCode from (Select B.VendorID ,Sum(B.Quantity) As Quantity,Sum(B.Amount) As Amount
                                from Inv_OutboundList A,Inv_OutboundList_Detail B ,VendorInfo C
                                Where A.OutboundListID = B.OutboundListID And B.VendorID=C.VendorID
                                And  B.Quantity>0 {0}
                                Group By B.VendorID ) T,VendorInfo T2 Where T.VendorID=T2.VendorID  Order by T.Quantity Desc ";

            if (StartDate != DateTime.MinValue)
            {
                strOrder += string.Format(" And A.OutboundDate>=#{0}# ", StartDate.ToString("yyyy-MM-dd"));
            }
            if (EndDate != DateTime.MinValue)
            {
                strOrder += string.Format(" And A.OutboundDate<=#{0} 23:59:59# ", EndDate.ToString("yyyy-MM-dd"));
            }

            strSql = string.Format(strSql, strOrder);

            VendorInfoList List = new VendorInfoList();
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSql, null);

            DataTable table = ds.Tables[0];
            return table;
        }

        //按价格统计出库数据
        public static DataTable InvOutboundListGetStatByPrice(DateTime StartDate, DateTime EndDate, string Key)
        {
          

            string strOrder = "";
            // Groups Status 9, type 31 lines with a positive quantity by unit price, with the
            // largest total quantity first. Key filters on product name before grouping.
            string strSql = @"Select T.* from (
                                Select B.UnitPrice,Sum(B.Quantity) As Quantity,Sum(B.Amount) As Amount
                                from Inv_OutboundList A,Inv_OutboundList_Detail B ,VendorInfo C
                                Where A.OutboundListID = B.OutboundListID And B.VendorID=C.VendorID
                                And A.Status=9 And A.OutboundTypeID =31 And B.Quantity>0 {0}
                                Group By B.UnitPrice ) T Order by T.Quantity Desc ";

            if (StartDate != DateTime.MinValue)
            {
                strOrder += string.Format(" And A.OutboundDate>='{0}' ", StartDate.ToString("yyyy-MM-dd"));
            }
            if (EndDate != DateTime.MinValue)
            {
                strOrder += string.Format(" And A.OutboundDate<='{0} 23:59:59' ", EndDate.ToString("yyyy-MM-dd"));
            }

            if (Key != "")
            {
                strOrder += string.Format(" And C.ProductName like '%{0}%'", EscapeSqlText(Key));
            }

            strSql = string.Format(strSql, strOrder);

            VendorInfoList List = new VendorInfoList();
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSql, null);

            DataTable table = ds.Tables[0];
            return table;
        }

        //按经销商统计出库数据
        public static DataTable InvOutboundListGetStatByDealer(DateTime StartDate, DateTime EndDate, int VendorID)
        {
            

            string strOrder = "";
            // Sums per dealer. Because DealerInfo is joined on DealerID, slips without a matching
            // dealer are left out. Max picks the dealer name, since the grouping is by ID alone.
            string strSql = @"Select T.* from (
                                Select A.DealerID ,Max(C.DealerName) DealerName,Sum(B.Quantity) As Quantity,Sum(B.Amount) As Amount
                                from Inv_OutboundList A,Inv_OutboundList_Detail B ,DealerInfo C
                                Where A.OutboundListID = B.OutboundListID And A.DealerID=C.DealerID
                                And A.Status=9 And A.OutboundTypeID =31 And B.Quantity>0 {0}
                                Group By A.DealerID ) T Order by T.Quantity Desc ";

            if (StartDate != DateTime.MinValue)
            {
                strOrder += string.Format(" And A.OutboundDate>='{0}' ", StartDate.ToString("yyyy-MM-dd"));
            }
            if (EndDate != DateTime.MinValue)
            {
                strOrder += string.Format(" And A.OutboundDate<='{0} 23:59:59' ", EndDate.ToString("yyyy-MM-dd"));
            }

            if (VendorID > 0)
            {
                strOrder += string.Format(" And B.VendorID = {0} ", VendorID);
            }

            strSql = string.Format(strSql, strOrder);

            VendorInfoList List = new VendorInfoList();
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSql, null);

            DataTable table = ds.Tables[0];
            return table;
        }

        //按月统计出库数据
        public static DataTable InvOutboundListGetStatByMonth(int StatYear, int VendorID)
        {
            

            string strOrder = "";
            // Sums Status 9, type 31 slips per month number of the given year. Only months that
            // have data return a row.
            string strSql = @"Select A.StatMonth,Sum(B.Quantity) As Quantity,Sum(B.Amount) As Amount
                    FROM (Select DatePart(month,OutboundDate) As StatMonth,OutboundListID,OutboundDate,Status,OutboundTypeID 
                    From Inv_OutboundList Where DateName(year,OutboundDate)=@StatYear ) A 
                    Inner Join Inv_OutboundList_Detail B On (A.OutboundListID = B.OutboundListID) 
                    Where A.Status=9 And A.OutboundTypeID =31 {0}
                    Group by A.StatMonth Order by A.StatMonth  ";

            if (VendorID > 0)
            {
                strOrder += string.Format(" And B.VendorID = {0} ", VendorID);
            }

            strSql = string.Format(strSql, strOrder);

            VendorInfoList List = new VendorInfoList();
            OleDbParameter[] sqlParams = new OleDbParameter[]{			
				new OleDbParameter("@StatYear", OleDbType.Integer),
			};
            sqlParams[0].Value = StatYear;
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSql, sqlParams);

            DataTable table = ds.Tables[0];

            return table;
        }

        /// <summary>
        /// Runs the sale-generation procedure for an order with the same caching pattern as the
        /// revoke wrapper, keyed by procedure name and order ID. The value stored under that key is
        /// returned without running the procedure again.
        /// </summary>
        public static void SP_OutboundList_Sale_Generate(int orderID, out int result)
        {

            using (DataProvider dp = new DataProvider(SPNAME_SP_OutboundList_Sale_Generate, orderID.ToString()))
            {
                object obj = dp.Get();
                if (obj == null)
                {
                    OleDbParameter[] sqlParams = new OleDbParameter[]{
				    new OleDbParameter("@OrderID", OleDbType.Integer), 
				    new OleDbParameter("@Result", OleDbType.Integer),
			    };

                    sqlParams[0].Value = orderID;
                    sqlParams[1].Direction = ParameterDirection.InputOutput;

                    OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.StoredProcedure, SPNAME_SP_OutboundList_Sale_Generate, sqlParams);

                    obj = sqlParams[1].Value;

                    dp.Insert(obj);
                }
                result = SafeConvert.ToInt32(obj);
            }
        }
    }
}
