/*
 * Reads and writes outbound-list detail rows in the Inv_OutboundList_Detail table through
 * OleDbHelper, using Access-style SQL such as #date# literals and TOP. The readers build SQL text,
 * run it, and return the first DataTable of the result, and the report queries share one way of
 * building their filter text from the same four inputs. The print query also adds computed
 * columns, including the amount written out in Chinese capital numerals by NumGetStr. The batch
 * save walks a caller's DataTable and either updates or inserts each row on one shared connection.
 * After each row it looks the product up again by its text fields and rewrites ProductID when they
 * differ.
 */
using System;
using System.Data;
using System.Data.OleDb;
using IxsaZo.Portal.Facilities;
using IxsaZo.Portal.BizEntities;

namespace IxsaZo.Portal.DAC
{
    /// <summary>
    /// Has only static members, so callers use it without creating an instance.
    /// </summary>
    public class InvOutboundListDetails
    {
        public InvOutboundListDetails()
        {
        }

        //根据出库单OutboundListID获取出库单的明细
        public static DataTable InvOutboundListDetailGetByOutboundListID(int OutboundListID)
        {
            // The left join to ProductInfo only adds GoodsUnitName2. A detail row whose ProductID
            // has no matching product is still returned, with a null in that column. Rows come
            // back in DetailID order, which is the order they were inserted, since DetailID is the
            // identity value read back after each insert.
            string sql = string.Format("Select A.*,D.GoodsUnitName2 as GoodsUnitName2 " +
                                        "from Inv_OutboundList_Detail A  " +
                                        "Left Join ProductInfo D ON (A.ProductID = D.ProductID)  " +
                                        "Where A.OutboundListID={0} Order By A.DetailID ", OutboundListID);
            // Only the first table of the returned DataSet is used, because the SQL is a single
            // SELECT.
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, sql);
            DataTable dt = ds.Tables[0];
            return dt;
        }

        //转义SQL字符串中的单引号
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays inside a quoted SQL literal: A'B
            // becomes A''B. A null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        //获取销售统计查询
        public static DataTable InvOutboundListDetailGetForStatement(string OrgName, string ProductName, DateTime StartDate, DateTime EndDate)
        {
            // The filter "2>1" is always true. It lets every optional condition below start with "
            // And" without checking whether it is the first one. The {0} slot receives the joined
            // conditions.
            string sql = "Select A.*,B.OrgName,B.OrgName,B.OutboundDate,B.OutboundListSN,B.OutboundListSN2  " +
                                        "from Inv_OutboundList_Detail A  " +
                                        "Left Join Inv_OutboundList B ON (A.OutboundListID = B.OutboundListID)  " +
                                        "Where 2>1 {0} ";
            // Collects the optional conditions, and stays empty when no filter applies, which
            // leaves the query unfiltered.
            string whereStr1 = "";

            // Only the empty string turns the filter off. A null OrgName still adds the condition,
            // and string.Format writes the null as nothing, so it becomes like '%%'.
            if (OrgName != "")
            {
                whereStr1 += string.Format(" And (B.OrgName like '%{0}%') ",  EscapeSql(OrgName));
            }
            if (ProductName != "")
            {
                // One search text is matched against four product columns at once, and a row
                // passes if any of them contains it.
                whereStr1 += string.Format(" And ((A.ProductName like '%{0}%') or (A.ProductCode like '%{0}%') or " +
                    "(A.ProductSpec like '%{0}%') or (A.ProductModal like '%{0}%')) ", EscapeSql(ProductName));
            }
            // DateTime.MinValue means the caller did not set a start date. Only the date part is
            // written, so any time of day on StartDate is dropped and the range begins at
            // midnight.
            if (StartDate != DateTime.MinValue)
            {
                whereStr1 += string.Format(" And B.OutboundDate >= #" + StartDate.ToString("yyyy-MM-dd") + "# ");
            }
            if (EndDate != DateTime.MinValue)
            {
                // The end bound is set to 23:59:59 of EndDate, so records at any time on the last
                // day are included, not only those at midnight.
                whereStr1 += string.Format(" And B.OutboundDate <= #" + EndDate.ToString("yyyy-MM-dd") + " 23:59:59# ");
            }
            // Places the collected conditions into the single {0} slot of the base query.
            sql = string.Format(sql, whereStr1);
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, sql);
            DataTable dt = ds.Tables[0];
            return dt;
        }
        
        //获取销售统计明细报表
        public static DataTable InvOutboundListDetailGetStatDetail(string OrgName, string ProductName, DateTime StartDate, DateTime EndDate, out int rowCount, int pageNo, int pageSize)
        {
           
            // Number of rows to skip. For example, pageNo 3 with pageSize 20 gives 40, so the
            // query skips the first 40 matching DetailIDs and returns the next 20. pageNo is
            // 1-based.
            int pageStart = (pageNo - 1) * pageSize;
            
            //采用not In分页
            string sql = "Select top @PageSize A.*,B.OrgName,B.OrgName,B.OutboundDate,B.OutboundListSN,B.OutboundListSN2  " +
                                "from Inv_OutboundList_Detail A  Left Join Inv_OutboundList B ON (A.OutboundListID = B.OutboundListID)  " +
                                "Where A.DetailID not in (select top @pageStart DetailID From Inv_OutboundList_Detail A  " +
                                "Left Join Inv_OutboundList B ON (A.OutboundListID = B.OutboundListID)  " +
                                " Where  2>1 {0} Order By DetailID )  {0} Order By A.DetailID ";

            // The first page needs nothing skipped, so it uses a plain TOP query without the NOT
            // IN subquery.
            if (pageStart == 0)
            {
                sql = "Select top @PageSize A.*,B.OrgName,B.OrgName,B.OutboundDate,B.OutboundListSN,B.OutboundListSN2  " +
                                "from Inv_OutboundList_Detail A  Left Join Inv_OutboundList B ON (A.OutboundListID = B.OutboundListID)  " +
                                "Where 2>1 {0} Order By A.DetailID  ";
            }

            // The size and offset are pasted in as text, because TOP does not take a parameter
            // here. Replace is case-sensitive, so "@PageSize" and "@pageStart" cannot match each
            // other.
            sql = sql.Replace("@PageSize", pageSize.ToString());
            sql = sql.Replace("@pageStart", pageStart.ToString());
            // The same conditions are built again as in InvOutboundListDetailGetForStatement, so
            // this page and that report filter rows the same way.
            string whereStr1 = "";
            
            if (OrgName != "")
            {
                // Same OrgName rule as in the statement query: only "" turns it off.
                whereStr1 += string.Format(" And (B.OrgName like '%{0}%') ", EscapeSql(OrgName));
            }
            if (ProductName != "")
            {
                // Same four-column product search as in the statement query.
                whereStr1 += string.Format(" And ((A.ProductName like '%{0}%') or (A.ProductCode like '%{0}%') or " +
                    "(A.ProductSpec like '%{0}%') or (A.ProductModal like '%{0}%')) ", EscapeSql(ProductName));
            }
            if (StartDate != DateTime.MinValue)
            {
                // A MinValue date leaves that end of the date range open.
                whereStr1 += string.Format(" And B.OutboundDate >= #" + StartDate.ToString("yyyy-MM-dd") + "# ");
            }
            if (EndDate != DateTime.MinValue)
            {
                // Includes the whole EndDate day up to 23:59:59.
                whereStr1 += string.Format(" And B.OutboundDate <= #" + EndDate.ToString("yyyy-MM-dd") + " 23:59:59# ");
            }
            // In the paged query {0} appears twice. Both the skip subquery and the outer query get
            // the same filter, so the skipped rows and the returned rows come from the same
            // filtered set in the same DetailID order.
            sql = string.Format(sql, whereStr1);

            // Fetches the page before counting, so the out parameter is set only after the page
            // query has run.
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, sql);
            DataTable dt = ds.Tables[0];

            //总行数
            sql = "Select Count(*) As iCount From Inv_OutboundList_Detail A  " +
                        "Left Join Inv_OutboundList B ON (A.OutboundListID = B.OutboundListID)  " +
                        "Where  2>1  {0} ";
            // The count uses the same conditions as the page, so rowCount is the total number of
            // filtered rows across all pages, not the size of this page.
            sql = string.Format(sql, whereStr1);
            // rowCount must be assigned before any read, because it is an out parameter. It keeps
            // 0 unless the reader gives a row that LoadInt32 reads from.
            rowCount = 0;

            // A COUNT(*) returns one row, so the loop body runs once.
            using (IDataReader reader = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql))
            {
                while (reader.Read())
                {
                    FieldLoader loader = new FieldLoader(reader);
                    loader.LoadInt32("iCount", ref rowCount);
                }
            }
            return dt;
        }

        //将数值转换成大写
        public static string NumGetStr(double Num)
        {
            // Indexed by the digit value, so pstrDigit[3] is 叁.
            string[] pstrDigit = new string[] {  
            "零", "壹", "贰", "叁", "肆", "伍", "陆", "柒", "捌", "玖","拾" };  
            
            // Indexed by the place counted from the right: 0 is 元, 4 is 万, 8 is 亿. For a digit at
            // index j of an n-digit integer part, the place is n - j - 1.
            string[] pstrUnit = new string[]  
            {"元","拾","佰","仟","万","拾","佰","仟","亿","拾","佰","仟","万" };

            // pstrDecimal[j] labels the j-th digit after the point. The rounding to two places
            // keeps j at 0 or 1.
            string[] pstrDecimal = new string[]  
            {"角","分"};     //0.0 0.00两种格式  

            // Zero returns just 零, with no 元 or 整.
            if (Num == 0)  
                 return pstrDigit[0];        //0  

            bool hasFraction =false ;
            string strResult = "";
            string strMoney,strMoney2 = "";
            // Math.Round(double, int) rounds to two places with the default midpoint rule before
            // the number is turned to text. The text form decides the integer and fraction parts.
            string _strNum = Math.Round(Num, 2).ToString();
            strMoney = _strNum;
            // The split at "." follows the current culture's number format. A fraction is rounded
            // to two places first (2.999 gives 叁元整), and each fraction digit is written with 角
            // or 分, zeros included: 12.05 gives 壹拾贰元零角伍分, with no 整.
            if (_strNum.Contains("."))
            {
                strMoney = _strNum.Substring(0, _strNum.IndexOf("."));
                strMoney2 = _strNum.Substring(_strNum.IndexOf(".") + 1, _strNum.Length - _strNum.IndexOf(".") - 1);
                hasFraction = true;
            }

            bool zeroWritten = false;
            // Walks the integer part from the left, one character at a time. Each character must
            // be a decimal digit for int.Parse.
            for (int j = 0; j < strMoney.Length; j++)
            {
                // num is the value of the digit at position j.
                int num = int.Parse(strMoney.Substring(j, 1));

                if (0 != num)
                {
                    // A nonzero digit writes the digit and then its place unit: in 305 the 3 sits
                    // at place 2 and gives 叁佰. Clearing zeroWritten lets a later zero run write
                    // its own 零.
                    strResult += pstrDigit[num] + pstrUnit[strMoney.Length - j - 1];
                    zeroWritten = false;
                }
                else
                {
                    if (0 == num)
                    {
                        // A run of zeros writes only one 零, since zeroWritten marks that it is
                        // already written, and a zero in the ones place writes none. Example: 1005
                        // gives 壹仟零伍元整.
                        if (!zeroWritten && strMoney.Length != j + 1)
                        {
                            // A zero at places 4 to 6 writes 万 before the 零, so the 万 unit still
                            // appears when the digit at place 4 is zero. For 100000 the steps are
                            // 壹拾, then 万零, then 元 for the last zero, which gives 壹拾万零元 before the
                            // cleanup below.
                            if (strMoney.Length - j - 1 >= 4 && strMoney.Length - j - 1 <= 6)
                                strResult += pstrUnit[4] + "零";
                            else
                            {
                                // Zeros at place 8 or higher write 亿 before 零 in the same way. A
                                // zero exactly at place 7 writes only 零.
                                if (strMoney.Length - j - 1 > 7)
                                    strResult += pstrUnit[8] + "零";
                                else
                                    strResult += "零";
                            }

                            // Marks the run, so the next zeros in it add nothing.
                            zeroWritten = true;
                        }

                        // A zero in the ones place still closes the integer part with 元, the unit
                        // at index 0.
                        if (strMoney.Length == j + 1)
                            strResult += pstrUnit[strMoney.Length - j - 1];
                    }
                }
            }

            // After the loop a number ending in a run of zeros, like 100 or 1100, reads 壹佰零元,
            // because the zero run wrote 零 and the last zero wrote 元. That 零 is dropped, giving
            // 壹佰元整 and 壹仟壹佰元整. Two-digit numbers such as 10 never get the 零 and read 壹拾元.
            if (strResult.EndsWith("零元"))        //对10这样的数之处理  
                strResult = strResult.Remove(strResult.Length - 2, 1);

            // Whole numbers end in 整, and numbers with a fraction end in their 角 or 分 digits.
            if (!hasFraction)
                return strResult + "整";

            // Writes each fraction digit with its unit, in order: for 12.5 the fraction is "5",
            // which gives 伍角.
            for (int j = 0; j < strMoney2.Length; j++)
            {
                int num1 = int.Parse(strMoney2.Substring(j, 1));

                strResult +=pstrDigit[num1] + pstrDecimal[j]; 
            }

            return strResult;
        }

        //获取出库单打印数据
        public static DataTable InvOutboundListDetailGetForPrint(int OutboundListID)
        {
            // Returns one row per detail line. Each row repeats the header fields of the list,
            // aliased to Chinese column names for the print template. The inner join returns no
            // rows for a list with no details, and the left join to CustomerInfo leaves 客户编码 null
            // when OrgID has no customer. A.Remark is selected twice, and the 大写金额 copy is
            // overwritten below.
            string sql = string.Format("SELECT A.OutboundListID , A.OutboundListSN as 发货单编号, A.OutboundListSN2 as 发货单编号_按年,"+
                "A.OrgName as 客户名称,C.CustomerCode as 客户编码, A.OutboundDate as 发货日期, A.Amount as 金额合计,A.Remark as 大写金额,"+
                "A.Consignee as 收件人, A.ConsigneePhone as 收件人电话, A.ConsigneeAddress as 收件人地址,A.ExpressCompany as 快递公司,A.Manager as 经办人, " +
                "A.MakeBillMan as 制单人, A.Remark as 备注, B.DetailID as 明细ID, B.Quantity as 数量, B.Quantity2 as 辅助数量, B.UnitPrice  as 单价, B.Amount as 金额, B.ProductName as 商品名称, " +
                "B.ProductCode as 商品编码,B.ProductSpec as 商品规格,B.ProductModal as 商品型号, B.GoodsUnitName as 商品单位, B.GoodsUnitName2 as 辅助单位,B.BatchNo as 批次," +
                "B.Manufacturer as 生产厂家,B.DocNumber as 文号,B.ProduceDate as 生产日期,B.PeriodOfValidity as 有效期止,B.Remark as 行备注" +
                " FROM  ((Inv_OutboundList A " +
                "INNER JOIN Inv_OutboundList_Detail  B ON (A.OutboundListID = B.OutboundListID) ) " +
                "LEFT JOIN CustomerInfo  C ON (A.OrgID = C.CustomerID) )  Where A.OutboundListID={0} Order By B.DetailID ", OutboundListID);
             
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, sql);
            DataTable dt = ds.Tables[0];
            // Adds a row-number column. It holds strings and is filled from 1, in DetailID order.
            DBCommon.AddColumn(dt, "行号", typeof(string));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dt.Rows[i]["行号"] = i + 1;
                // 大写金额 is built from the list total 金额合计, not from the line amount, so every row
                // of one list gets the same text.
                double decAmount =SafeConvert.ToDouble( dt.Rows[i]["金额合计"]);
                dt.Rows[i]["大写金额"] = NumGetStr(decAmount);
            }

            // The helper runs after the row loop.
            DBCommon.AddCompanyNameColumn(dt);
            return dt;
        }
        
        //修改出库单的明细
        public static int InvOutboundListDetailUpdate(int StorageListID, int MemberID, DataTable dt)
        {
            int iResult = 0;
            // One connection serves the update or insert, the identity read and the product lookup
            // for every row. The identity read must follow its insert on this same connection to
            // get that insert's value.
            using (OleDbConnection conn = new OleDbConnection(OleDbHelper.CONN_STRING))
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow row = dt.Rows[i];
                    // A DetailID of 0, or any value that is not positive after conversion, marks a
                    // row that is not yet stored.
                    int iDetailID = SafeConvert.ToInt32(row["DetailID"]);
                    int iOnhandDetailID = SafeConvert.ToInt32(row["OnhandDetailID"]);
                    int iProductID = SafeConvert.ToInt32(row["ProductID"]);
                    string sProductName = row["ProductName"].ToString();
                    string sProductCode = row["ProductCode"].ToString();
                    string sProductSpec = row["ProductSpec"].ToString();
                    string sProductModal = row["ProductModal"].ToString();
                    string sGoodsUnitName = row["GoodsUnitName"].ToString();
                    string sGoodsUnitName2 = row["GoodsUnitName2"].ToString();
                    decimal pUnitPrice = SafeConvert.ToDecimal(row["UnitPrice"]);
                    int iStorageID = SafeConvert.ToInt32(row["StorageID"]);
                    decimal pQuantity = SafeConvert.ToDecimal(row["Quantity"]);
                    decimal pAmount = SafeConvert.ToDecimal(row["Amount"]);
                    decimal pQuantity2 = SafeConvert.ToDecimal(row["Quantity2"]);
                    string sGoodsSection = SafeConvert.ToString(row["GoodsSection"]);
                    string sGoodsSectionGUID = SafeConvert.ToString(row["GoodsSectionGUID"]);
                    string sBatchNo = SafeConvert.ToString(row["BatchNo"]);
                    string sPNs = SafeConvert.ToString(row["PNs"]);

                    int iSO_Header_ID = SafeConvert.ToInt32(row["SO_Header_ID"]);
                    int iSO_Line_ID = SafeConvert.ToInt32(row["SO_Line_ID"]);

                    string sManufacturer = SafeConvert.ToString(row["Manufacturer"]);
                    string sDocNumber = SafeConvert.ToString(row["DocNumber"]);
                    DateTime pProduceDate = SafeConvert.ToDateTime(row["ProduceDate"]);
                    DateTime pPeriodOfValidity = SafeConvert.ToDateTime(row["PeriodOfValidity"]);
                    string sRemark = row["Remark"].ToString();
                    // ProductID  ProductName ProductCode ProductSpec ProductModal
                    if (iDetailID > 0)
                    {
                        // An existing line is overwritten in full, keyed by iDetailID.
                        // StorageListID becomes the line's OutboundListID, and GoodsUnitID is
                        // always written as 0.
                        InvOutboundListDetailUpdate(conn, StorageListID,
                        iOnhandDetailID, iProductID, sProductName, sProductCode, sProductSpec, sProductModal, 0, sGoodsUnitName, sGoodsUnitName2, iStorageID, pQuantity, pQuantity2, sGoodsSection, sGoodsSectionGUID, sBatchNo, sPNs,
                        pUnitPrice, pAmount, iSO_Header_ID, iSO_Line_ID, sManufacturer, sDocNumber, pProduceDate, pPeriodOfValidity, sRemark, iDetailID);
                    }
                    else
                    {
                        // A new line is attached to StorageListID and written with GoodsUnitID 0.
                        // Its database ID is not known until it is read back.
                        InvOutboundListDetailInsert(conn, StorageListID,
                        iOnhandDetailID, iProductID, sProductName, sProductCode, sProductSpec, sProductModal, 0, sGoodsUnitName, sGoodsUnitName2, iStorageID, pQuantity, pQuantity2, sGoodsSection, sGoodsSectionGUID, sBatchNo, sPNs,
                        pUnitPrice, pAmount, iSO_Header_ID, iSO_Line_ID, sManufacturer, sDocNumber, pProduceDate, pPeriodOfValidity, sRemark);

                        // The new line's ID, read on the connection that inserted it.
                        iDetailID = OleDbHelper.GetIdentity(conn);
                    }

                    //修改商品信息

                    ProductInfoObject pProduct = ProductInfos.ProductInfoGeByProducName(conn, sProductName, sProductCode, sProductSpec, sProductModal);

                    // The product is found again by name, code, spec and model. If the row's
                    // ProductID differs, the stored line is switched to that product's ID, which
                    // is why iDetailID must hold the new ID for inserted rows.
                    if (iProductID != pProduct.ProductID)
                    {
                        // This update opens its own connection from CONN_STRING and does not use
                        // conn.
                        InvOutboundListUpdateProductID(iDetailID, pProduct.ProductID);
                    }
                }
            }
            // Returns iResult, which starts at 0 and is not changed in this method.
            return iResult;
        }

        //获取最大的ID
        public static int GetNewID()
        {
            int iResult = 0;
            // MAX gives the highest stored DetailID. iResult starts at 0 and changes only through
            // LoadInt32.
            string sql = "Select Max(DetailID) As ID From Inv_OutboundList_Detail ";

            using (IDataReader reader = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql))
            {
                while (reader.Read())
                {
                    FieldLoader loader = new FieldLoader(reader);
                    loader.LoadInt32("ID", ref iResult);
                }
            }
            return iResult;
        }

        //添加出库单明细
        public static void InvOutboundListDetailInsert(OleDbConnection conn, int OutboundListID, int OnhandDetailID, int ProductID, string ProductName, string ProductCode, string ProductSpec,
            string ProductModal, int GoodsUnitID, string GoodsUnitName, string GoodsUnitName2,
            int StorageID, decimal Quantity, decimal Quantity2, string GoodsSection, string GoodsSectionGUID, string BatchNo,
            string PNs, decimal UnitPrice, decimal Amount,
            int SO_Header_ID, int SO_Line_ID,
            string Manufacturer, string DocNumber, DateTime ProduceDate, DateTime PeriodOfValidity,
            string Remark)
        {
            // Parameters are bound by their position in the array, not by name, so the order of
            // the @ names in this SQL must match the order of parms. Adding a column means adding
            // it at the same place in both.
            string sql = "Insert Into Inv_OutboundList_Detail (OutboundListID,ProductID,ProductName,ProductCode,ProductSpec,ProductModal,GoodsUnitID, GoodsUnitName, GoodsUnitName2,StorageID,Quantity,\r\n" +
                            "Quantity2,BatchNo,PNs,UnitPrice,Amount,Remark,\r\n" +
                            "Manufacturer,DocNumber,ProduceDate,PeriodOfValidity) Values (@OutboundListID,@ProductID,@ProductName,@ProductCode,@ProductSpec,@ProductModal,@GoodsUnitID, \r\n" +
                            "@GoodsUnitName, @GoodsUnitName2,@StorageID,@Quantity,@Quantity2,@BatchNo,@PNs,\r\n " +
                            "@UnitPrice,@Amount,@Remark,@Manufacturer,@DocNumber,@ProduceDate,@PeriodOfValidity)";

            // The order of this array follows the placeholders in the INSERT text exactly, and
            // each index is set below.
            OleDbParameter[] parms = new OleDbParameter[]{  new OleDbParameter("@OutboundListID", OleDbType.Integer),
                                                           new OleDbParameter("@ProductID", OleDbType.Integer),
                                                           new OleDbParameter("@ProductName", OleDbType.VarChar),
                                                           new OleDbParameter("@ProductCode", OleDbType.VarChar),
                                                           new OleDbParameter("@ProductSpec", OleDbType.VarChar),
                                                           new OleDbParameter("@ProductModal", OleDbType.VarChar),
                                                           new OleDbParameter("@GoodsUnitID", OleDbType.Integer),
                                                           new OleDbParameter("@GoodsUnitName", OleDbType.VarChar),
                                                           new OleDbParameter("@GoodsUnitName2", OleDbType.VarChar),
                                                           new OleDbParameter("@StorageID", OleDbType.Integer),
                                                           new OleDbParameter("@Quantity", OleDbType.Decimal),
                                                           new OleDbParameter("@Quantity2", OleDbType.Decimal),
                                                           new OleDbParameter("@BatchNo", OleDbType.VarChar),
                                                           new OleDbParameter("@PNs", OleDbType.VarChar),
                                                           new OleDbParameter("@UnitPrice", OleDbType.Decimal),
                                                           new OleDbParameter("@Amount", OleDbType.Decimal),
                                                           new OleDbParameter("@Remark", OleDbType.VarChar),
                                                           new OleDbParameter("@Manufacturer", OleDbType.VarChar),
                                                           new OleDbParameter("@DocNumber", OleDbType.VarChar),
                                                           new OleDbParameter("@ProduceDate", OleDbType.DBDate),
                                                           new OleDbParameter("@PeriodOfValidity", OleDbType.DBDate)
                                                         };

            parms[0].Value = OutboundListID;
            parms[1].Value = ProductID;
            parms[2].Value = ProductName;
            parms[3].Value = ProductCode;
            parms[4].Value = ProductSpec;
            parms[5].Value = ProductModal;
            parms[6].Value = GoodsUnitID;
            parms[7].Value = GoodsUnitName;
            parms[8].Value = GoodsUnitName2;
            parms[9].Value = StorageID;
            parms[10].Value = Quantity;
            parms[11].Value = Quantity2;
            parms[12].Value = BatchNo;
            parms[13].Value = PNs;
            parms[14].Value =UnitPrice;
            parms[15].Value =Amount;
            parms[16].Value = Remark;
            parms[17].Value = Manufacturer;
            parms[18].Value = DocNumber;
            // DateTime.MinValue marks "no date" and is stored as NULL rather than as that date.
            // The same rule applies to PeriodOfValidity.
            if (ProduceDate == DateTime.MinValue)
            {
                parms[19].Value = System.DBNull.Value;
            }
            else
            {
                parms[19].Value = ProduceDate;
            }
            if (PeriodOfValidity == DateTime.MinValue)
            {
                parms[20].Value = System.DBNull.Value;
            }
            else
            {
                parms[20].Value = PeriodOfValidity;
            }  
            // Runs on the caller's connection, so the caller can read the new identity from that
            // connection afterwards.
            OleDbHelper.ExecuteNonQueryWithConn(conn, CommandType.Text, sql, parms);
        }

        //修改出库单明细
        public static void InvOutboundListDetailUpdate(OleDbConnection conn, int OutboundListID, int OnhandDetailID, int ProductID, string ProductName, string ProductCode, string ProductSpec,
            string ProductModal, int GoodsUnitID, string GoodsUnitName, string GoodsUnitName2,
            int StorageID, decimal Quantity, decimal Quantity2, string GoodsSection, string GoodsSectionGUID, string BatchNo,
            string PNs, decimal UnitPrice,decimal Amount,
            int SO_Header_ID, int SO_Line_ID,
            string Manufacturer,string DocNumber, DateTime ProduceDate,DateTime PeriodOfValidity,
             string Remark, int DetailID)
        {
            // The SET list puts UnitPrice and Amount before BatchNo and PNs, and Remark comes just
            // before DetailID. parms follows this order, and any change to one must be made in the
            // other too.
            string sql = "Update Inv_OutboundList_Detail Set OutboundListID=@OutboundListID,ProductID=@ProductID,ProductName=@ProductName,ProductCode=@ProductCode,\r\n" +
                            "ProductSpec=@ProductSpec,ProductModal=@ProductModal,GoodsUnitID=@GoodsUnitID, GoodsUnitName=@GoodsUnitName,\r\n" +
                            "GoodsUnitName2=@GoodsUnitName2,StorageID=@StorageID,Quantity=@Quantity,Quantity2=@Quantity2,\r\n" +
                            "UnitPrice=@UnitPrice,Amount=@Amount,BatchNo=@BatchNo,PNs=@PNs,\r\n" +
                            "Manufacturer=@Manufacturer, DocNumber=@DocNumber,ProduceDate=@ProduceDate,PeriodOfValidity=@PeriodOfValidity,Remark=@Remark Where DetailID= @DetailID";

            // Ordered exactly as the placeholders in the UPDATE, with DetailID last because the
            // WHERE clause comes after the SET list.
            OleDbParameter[] parms = new OleDbParameter[]{  new OleDbParameter("@OutboundListID", OleDbType.Integer),
                                                           new OleDbParameter("@ProductID", OleDbType.Integer),
                                                           new OleDbParameter("@ProductName", OleDbType.VarChar),
                                                           new OleDbParameter("@ProductCode", OleDbType.VarChar),
                                                           new OleDbParameter("@ProductSpec", OleDbType.VarChar),
                                                           new OleDbParameter("@ProductModal", OleDbType.VarChar),
                                                           new OleDbParameter("@GoodsUnitID", OleDbType.Integer),
                                                           new OleDbParameter("@GoodsUnitName", OleDbType.VarChar),
                                                           new OleDbParameter("@GoodsUnitName2", OleDbType.VarChar),
                                                           new OleDbParameter("@StorageID", OleDbType.Integer),
                                                           new OleDbParameter("@Quantity", OleDbType.Decimal),
                                                           new OleDbParameter("@Quantity2", OleDbType.Decimal),
                                                           new OleDbParameter("@UnitPrice", OleDbType.Decimal),
                                                           new OleDbParameter("@Amount", OleDbType.Decimal),
                                                           new OleDbParameter("@BatchNo", OleDbType.VarChar),
                                                           new OleDbParameter("@PNs", OleDbType.VarChar),
                                                           new OleDbParameter("@Manufacturer", OleDbType.VarChar),
                                                           new OleDbParameter("@DocNumber", OleDbType.VarChar),
                                                           new OleDbParameter("@ProduceDate", OleDbType.Date),
                                                           new OleDbParameter("@PeriodOfValidity", OleDbType.Date),
                                                           new OleDbParameter("@Remark", OleDbType.VarChar),
                                                           new OleDbParameter("@DetailID", OleDbType.Integer)
                                                         };

            parms[0].Value = OutboundListID;
            parms[1].Value = ProductID;
            parms[2].Value = ProductName;
            parms[3].Value = ProductCode;
            parms[4].Value = ProductSpec;
            parms[5].Value = ProductModal;
            parms[6].Value = GoodsUnitID;
            parms[7].Value = GoodsUnitName;
            parms[8].Value = GoodsUnitName2;
            parms[9].Value = StorageID;
            parms[10].Value = Quantity;
            parms[11].Value = Quantity2;
            parms[12].Value = UnitPrice;
            parms[13].Value = Amount;
            parms[14].Value = BatchNo;
            parms[15].Value = PNs;
            parms[16].Value = Manufacturer;
            parms[17].Value = DocNumber;
            // Same rule as the insert: MinValue dates are written as NULL, which clears any stored
            // date.
            if (ProduceDate == DateTime.MinValue)
            {
                parms[18].Value = System.DBNull.Value;
            }
            else
            {
                parms[18].Value = ProduceDate;
            }
            if (PeriodOfValidity == DateTime.MinValue)
            {
                parms[19].Value = System.DBNull.Value;
            }
            else
            {
                parms[19].Value = PeriodOfValidity;
            }  
            // Remark and DetailID take the last two positions, matching their places at the end of
            // the SQL.
            parms[20].Value = Remark;
            parms[21].Value = DetailID;
            // Runs on the caller's connection, the same one used for inserts in the batch save.
            OleDbHelper.ExecuteNonQueryWithConn(conn, CommandType.Text, sql, parms);
        }

        //修改出库单明细的商品ID
        public static void InvOutboundListUpdateProductID(int DetailID, int ProductID)
        {
            // Changes only ProductID, and leaves the copied product text fields on the line as
            // they are.
            string sql = "Update Inv_OutboundList_Detail Set ProductID =@ProductID Where DetailID=@DetailID";

            OleDbParameter[] parms = new OleDbParameter[]{  
                                                           new OleDbParameter("@ProductID", OleDbType.Integer),
                                                           new OleDbParameter("@DetailID", OleDbType.Integer)
                                                         };

            parms[0].Value = ProductID;
            parms[1].Value = DetailID;

            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, parms);
        }

        //批量删除出库单的明细
        public static int InvOutboundDetailDeleteMulti(int OutboundListID, string IDs)
        {
            int iResult = 0;
            // The {0} slot takes the filtered ID list. OutboundListID stays a parameter, so only
            // lines of that list are deleted even if an ID belongs to another list.
            string sql = "Delete From Inv_OutboundList_Detail Where OutboundListID=@OutboundListID And DetailID in ({0}) ";
            string safeIDs = "";
            // Splits the comma-separated IDs, trims each part and keeps only the parts that parse
            // as integers: "3, x,7" becomes "3,7". A null IDs is treated as empty.
            foreach (string part in (IDs ?? "").Split(','))
            {
                int id;
                if (int.TryParse(part.Trim(), out id))
                    safeIDs += (safeIDs == "" ? "" : ",") + id;
            }
            // Only the parsed integers reach the IN list, and they are rebuilt from the int
            // values.
            sql = string.Format(sql, safeIDs);
            OleDbParameter[] parms = new OleDbParameter[]{  
                                                           new OleDbParameter("@OutboundListID", OleDbType.Integer)
                                                         };
            parms[0].Value = OutboundListID;
            // Returns what OleDbHelper.ExecuteNonQuery returns for the delete.
            iResult = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, parms);
            return iResult;
        }


        //删除出库单的明细
        public static void InvOutboundListDetailDelete(int DetailID)
        {
            // Deletes by DetailID alone, with no check of which list the line belongs to.
            string sql = "Delete From Inv_OutboundList_Detail Where DetailID=@DetailID";

            OleDbParameter[] parms = new OleDbParameter[]{  
                                                           new OleDbParameter("@DetailID", OleDbType.Integer)
                                                         };

            parms[0].Value = DetailID;

            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, parms);
        }


    }
}
