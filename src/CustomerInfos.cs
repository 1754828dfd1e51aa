/*
 * Reads and writes rows of the CustomerInfo table through OleDbHelper. Each method builds one
 * parameterized SQL statement and runs it on OleDbHelper.CONN_STRING. Single-row lookups return a
 * CustomerInfoObject or null, and the list methods return a DataTable or a CustomerInfoList. The
 * paged JSON method runs a ROW_NUMBER page query and a matching count query, then hands both
 * results to DBCommon.GetJson. CustomerInfoGetCustomerID chains the name lookup to
 * CustomerInfoInsert, so a caller gets either an existing or a newly created CustomerID. No state
 * is kept between calls.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using IxsaZo.Portal.BizEntities;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.DAC
{
    public class CustomerInfos
    {
        /// <summary>
        /// 取得客户信息
        /// </summary>
        public static CustomerInfoObject CustomerInfoGetByCustomerID(int CustomerID)
        {
            // Stays null when no row matches, so callers must check for null before using the
            // result.
            CustomerInfoObject result = null;

            string strSql = @"Select * From CustomerInfo Where CustomerID=@CustomerID ";
            OleDbParameter[] parameters ={
					new OleDbParameter("@CustomerID",OleDbType.Integer)
				};
            parameters[0].Value = CustomerID;

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, strSql, parameters))
            {
                // Only the first row the reader returns is turned into an object; any further rows
                // are ignored.
                if (dr.Read())
                    result = new CustomerInfoObject(dr);
            }
            return result;
        }

        /// <summary>
        /// 查询CustomerName的用户
        /// </summary>
        public static CustomerInfoObject CustomerInfoGetByCustomerName(string CustomerName)
        {
            // Returns null when no row has exactly this name.
            CustomerInfoObject result = null;

            string strSql = @"Select * From CustomerInfo Where CustomerName=@CustomerName ";
            OleDbParameter[] parameters ={
					new OleDbParameter("@CustomerName",OleDbType.VarChar)
				};
            parameters[0].Value = CustomerName;

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, strSql, parameters))
            {
                // If several customers share the name, only the first row is used, and the query
                // has no ORDER BY to fix which one that is.
                if (dr.Read())
                    result = new CustomerInfoObject(dr);
            }
            return result;
        }

        /// <summary>
        /// 获取CustomerID
        /// </summary>
        public static int CustomerInfoGetCustomerID(int MemberID, string CustomerName, string Consignee, string MobilePhone, string Address, string TermOfReceive, string Currency, decimal TaxRate)
        {
            int result = 0;
            string PY = "";

            // An existing customer is matched by exact name only; when a match is found, none of
            // the other arguments is compared or written back.
            CustomerInfoObject ci = CustomerInfoGetByCustomerName(CustomerName);
            if (ci != null)
            {
                result = ci.CustomerID;
            }
            else
            {
                 // PY holds what Pinyin.GetInitials produces from the name under the GB2312
                 // encoding; it is stored so the keyword search in CustomerInfoGetList can match
                 // on it.
                 PY = Pinyin.GetInitials(CustomerName, System.Text.Encoding.GetEncoding("GB2312"));
                // Consignee is stored as ContactMan, and MobilePhone fills both MobilePhone and
                // ContactPhone. Code, email, QQ, bank, account number, short name and remark are
                // stored as empty strings.
                result = CustomerInfoInsert(MemberID, CustomerName, "", Consignee, MobilePhone, MobilePhone, Address, "", "", "", "", 
                    "", TermOfReceive, Currency,TaxRate,PY,"");
            }

            return result;
        }

        /// <summary>
        /// 新增客户信息
        /// </summary>
        public static int CustomerInfoInsert(int MemberID, string CustomerName, string CustomerCode, string ContactMan, string MobilePhone,
            string ContactPhone, string Address, string Email,string QQ, string AccountBank,string AccountNo,
            string CustomerShortName, string TermOfReceive, string Currency, decimal TaxRate, string PY,string Remark)
        {
            int result = 0;

            string strSql = @"INSERT INTO CustomerInfo(CustomerName,CustomerCode,ContactMan,MobilePhone,ContactPhone,Address,Email,
                                QQ,AccountBank,AccountNo,CustomerShortName,TermOfReceive,Currency,TaxRate,PY,MemberID,Remark)
                              VALUES(@CustomerName,@CustomerCode,@ContactMan,@MobilePhone,@ContactPhone,@Address,@Email,
                                @QQ,@AccountBank,@AccountNo,@CustomerShortName,@TermOfReceive,@Currency,@TaxRate,@PY,@MemberID,@Remark)";
            // OLE DB binds by position, so this array must follow the placeholder order in VALUES,
            // where MemberID comes after PY and not first as in the argument list.
            OleDbParameter[] parameters ={
					new OleDbParameter("@CustomerName",OleDbType.VarChar),
                    new OleDbParameter("@CustomerCode",OleDbType.VarChar),
                    new OleDbParameter("@ContactMan",OleDbType.VarChar),
                    new OleDbParameter("@MobilePhone",OleDbType.VarChar),
					new OleDbParameter("@ContactPhone",OleDbType.VarChar),
                    new OleDbParameter("@Address",OleDbType.VarChar),
                    new OleDbParameter("@Email",OleDbType.VarChar),
					new OleDbParameter("@QQ",OleDbType.VarChar),
                    new OleDbParameter("@AccountBank",OleDbType.VarChar),
                    new OleDbParameter("@AccountNo",OleDbType.VarChar),
                    new OleDbParameter("@CustomerShortName",OleDbType.VarChar),
                    new OleDbParameter("@TermOfReceive",OleDbType.VarChar),
                    new OleDbParameter("@Currency",OleDbType.VarChar),
                    new OleDbParameter("@TaxRate",OleDbType.Decimal),
                    new OleDbParameter("@PY",OleDbType.VarChar),
                    new OleDbParameter("@MemberID",OleDbType.Integer),
                    new OleDbParameter("@Remark",OleDbType.VarChar)
				};

            parameters[0].Value = CustomerName;
            parameters[1].Value = CustomerCode;
            parameters[2].Value = ContactMan;
            parameters[3].Value = MobilePhone;
            parameters[4].Value = ContactPhone;
            parameters[5].Value = Address;
            parameters[6].Value = Email;
            parameters[7].Value = QQ;
            parameters[8].Value = AccountBank;
            parameters[9].Value = AccountNo;
            parameters[10].Value = CustomerShortName;
            parameters[11].Value = TermOfReceive;
            parameters[12].Value = Currency;
            parameters[13].Value = TaxRate;
            parameters[14].Value = PY;
            parameters[15].Value = MemberID;
            parameters[16].Value = Remark;

            // The new CustomerID, read on the connection that inserted the row.
            result = OleDbHelper.ExecuteInsert(OleDbHelper.CONN_STRING, CommandType.Text, strSql, parameters);

            return result;
        }

        /// <summary>
        /// 更新客户信息
        /// </summary>
        public static void CustomerInfoUpdate(int CustomerID, string CustomerName, string CustomerCode, string ContactMan, string MobilePhone,
            string ContactPhone, string Address, string Email, string QQ, string AccountBank, string AccountNo,
            string CustomerShortName,string PY, string Remark)
        {
            // Only the listed columns change; TermOfReceive, Currency, TaxRate and MemberID keep
            // their stored values. The method returns nothing, so an unknown CustomerID updates no
            // row and the caller is not told.
            string strSql = @"Update CustomerInfo Set CustomerName=@CustomerName,CustomerCode=@CustomerCode,ContactMan=@ContactMan,
                MobilePhone=@MobilePhone,ContactPhone=@ContactPhone,Address=@Address,Email=@Email,QQ=@QQ,
                AccountBank=@AccountBank,AccountNo=@AccountNo,CustomerShortName=@CustomerShortName,PY=@PY,Remark=@Remark Where CustomerID= @CustomerID";

            // @CustomerID sits last because its placeholder comes after the whole SET list in the
            // statement.
            OleDbParameter[] parameters ={
					new OleDbParameter("@CustomerName",OleDbType.VarChar),
                    new OleDbParameter("@CustomerCode",OleDbType.VarChar),
                    new OleDbParameter("@ContactMan",OleDbType.VarChar),
                    new OleDbParameter("@MobilePhone",OleDbType.VarChar),
					new OleDbParameter("@ContactPhone",OleDbType.VarChar),
                    new OleDbParameter("@Address",OleDbType.VarChar),
                    new OleDbParameter("@Email",OleDbType.VarChar),
					new OleDbParameter("@QQ",OleDbType.VarChar),
                    new OleDbParameter("@AccountBank",OleDbType.VarChar),
                    new OleDbParameter("@AccountNo",OleDbType.VarChar),
                    new OleDbParameter("@CustomerShortName",OleDbType.VarChar),
                    new OleDbParameter("@PY",OleDbType.VarChar),
                    new OleDbParameter("@Remark",OleDbType.VarChar),
					new OleDbParameter("@CustomerID",OleDbType.Integer)
				};
            parameters[0].Value = CustomerName;
            parameters[1].Value = CustomerCode;
            parameters[2].Value = ContactMan;
            parameters[3].Value = MobilePhone;
            parameters[4].Value = ContactPhone;
            parameters[5].Value = Address;
            parameters[6].Value = Email;
            parameters[7].Value = QQ;
            parameters[8].Value = AccountBank;
            parameters[9].Value = AccountNo;
            parameters[10].Value = CustomerShortName;
            parameters[11].Value = PY;
            parameters[12].Value = Remark;
            parameters[13].Value = CustomerID;
           
            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, strSql, parameters);
        }

        /// <summary>
        /// 查询客户列表
        /// </summary>
        public static DataTable CustomerInfoGetList(int MemberID, int CustomerType, string Key)
        {
            // {0} takes the optional filters built below. The left join keeps customers with no
            // matching UserInfo row, and for those UserName comes back null.
            string strSql = @"Select A.*,B.UserName 
                                FROM CustomerInfo A Left Join UserInfo B On (A.UserID=B.UserID) Where A.MemberID=@MemberID {0} ";
            string strWhere = "";
            if (CustomerType > 0)
            {
                // CustomerType is an int, so it is written straight into the SQL text; zero or a
                // negative value drops the type filter.
                strWhere += string.Format(" And CustomerType = {0} ", CustomerType);
            }

            // Only the empty string skips the search; a null Key passes this test, and the pattern
            // then becomes "%%".
            if (Key != "")
            {
                // The one key is matched as a substring against seven columns, PY among them, so a
                // customer is listed when any of them contains it.
                strWhere += @" And ((A.CustomerName like @Key)  or (A.ContactMan like @Key)  or (A.CustomerCode like @Key) 
                or (A.MobilePhone like @Key) or (A.ContactPhone like @Key) or (A.Address like @Key) or (A.PY like @Key)) ";
            }
            strSql = string.Format(strSql, strWhere);
            OleDbParameter[] parameters ={
					new OleDbParameter("@MemberID",OleDbType.Integer),
					new OleDbParameter("@Key",OleDbType.VarChar)
				};
            parameters[0].Value = MemberID;
            // The wrapping % signs make a contains search, so Key "abc" becomes "%abc%".
            parameters[1].Value = "%" + Key + "%";
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSql, parameters);
            DataTable dt = ds.Tables[0];

            return dt;
        }

        /// <summary>
        /// 查询客户列表
        /// </summary>
        public static CustomerInfoList CustomerInfoGetList()
        {
            // Returns every customer across all MemberIDs, with no filter or ordering; an empty
            // table gives an empty list, not null.
            CustomerInfoList result = new CustomerInfoList();

            string strSql = @"Select * FROM CustomerInfo ";

            using (IDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, strSql, null))
            {
                while (dr.Read())
                {
                    result.Add(new CustomerInfoObject(dr));
                }
            }

            return result;
        }

        /// <summary>
        /// 删除客户
        /// </summary>
        public static void CustomerInfoDelete(int CustomerID)
        {
            string strSql = @"Delete From CustomerInfo Where CustomerID=@CustomerID";
            OleDbParameter[] parameters ={
					new OleDbParameter("@CustomerID",OleDbType.Integer)
				};

            parameters[0].Value = CustomerID;
            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, strSql, parameters);
        }

        /// <summary>
        /// 取得json结果集
        /// </summary>
        public static string CustomerInfoGetListForJson(out int rowCount, int pageNo, int pageSize, string SortField, string SortDirect, string Key)
        {
            string result = "";

            // {0} and {1} take the sort column and direction, which cannot be bound as parameters,
            // and {2} takes the name filter. "2>1" is always true, so {2} can begin with And. The
            // outer WHERE keeps one page: pageNo 3 with pageSize 20 keeps row numbers 41 to 60.
            string strSql = @" SELECT * From (SELECT VendorName,VendorCode,ContactMan,ContactTitle,MobilePhone,ContactPhone,Address,
                                Email,FaxNum,CustomerID,ROW_NUMBER() OVER(ORDER BY {0} {1} ) AS ROWNUMBER 
                                FROM CustomerInfo Where 2>1 {2} ) T1 
                                WHERE T1.ROWNUMBER BETWEEN (@PAGE_SIZE * (@PAGE_NO -1) + 1 ) AND ( @PAGE_SIZE * @PAGE_NO )
	                            ORDER BY T1.ROWNUMBER ";

            string strWhere = " And VendorName like @Key ";

            // The sort column is spliced into the SQL, so it must be a plain identifier; a value
            // such as "Name desc", null or empty falls back to CustomerID.
            if (string.IsNullOrEmpty(SortField) || !Regex.IsMatch(SortField, @"^[A-Za-z_][A-Za-z0-9_]*$"))
                SortField = "CustomerID";
            // Only DESC, in any letter case, is kept as given; null or any other text becomes ASC.
            if (!string.Equals(SortDirect, "DESC", StringComparison.OrdinalIgnoreCase))
                SortDirect = "ASC";

            strSql = string.Format(strSql, SortField, SortDirect, strWhere);
            // Positional binding: the order in which the placeholders first appear.
            OleDbParameter[] parameters ={
					new OleDbParameter("@Key",OleDbType.VarChar),
					new OleDbParameter("@PAGE_SIZE",OleDbType.Integer),
					new OleDbParameter("@PAGE_NO",OleDbType.Integer)
				};
            parameters[0].Value = "%" + Key + "%";
            parameters[1].Value = pageSize;
            parameters[2].Value = pageNo;

            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, strSql, parameters);

            //取总记录数
            strSql = @"Select Count(*) As iCount from CustomerInfo Where VendorName like @Key ";
            OleDbParameter[] countParameters ={
					new OleDbParameter("@Key",OleDbType.VarChar)
				};
            countParameters[0].Value = "%" + Key + "%";
            // rowCount is set before the reader opens, so the out parameter has a value even when
            // the count query returns no row.
            rowCount = 0;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, strSql, countParameters))
            {
                while (dr.Read())
                {
                    FieldLoader field = new FieldLoader(dr);
                    // Copies the iCount column of the single count row into rowCount.
                    field.LoadInt32("iCount", ref rowCount);
                }
            }

            //计算总页数
            int iPages = (rowCount + pageSize - 1) / pageSize;

            // iPages rounds up, so 45 rows at 20 per page give 3 and 40 rows give 2. A pageSize
            // of zero throws DivideByZeroException at that division, after both queries have
            // already run.
            result = DBCommon.GetJson(ds.Tables[0], "CustomerID", pageNo, iPages, rowCount);

            return result;
        }
    }
}
