/*
 * Reads and writes outbound slip headers in the Inv_OutboundList table through OleDbHelper. Two
 * lookups map a single row into an InvOutboundListObject, and a third returns the largest
 * OutboundListID. The insert path runs in a fixed order: it first makes sure the OutboundListSN2
 * column exists, then builds two slip numbers from the current maximums in the table, then inserts
 * the row. The first number is a daily "FH" code and the second is a yearly sequence. The update
 * rewrites the editable header fields of one slip, chosen by its ID.
 */
using System;
using System.Data.OleDb;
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
        /// 获取单据信息
        /// </summary>
        public static InvOutboundListObject InvOutboundListGetByID(int OutboundListID)
        {
            InvOutboundListObject objInfo = null;

            string strSql = "Select * From Inv_OutboundList Where OutboundListID=@OutboundListID ";
            // The OLE DB provider binds parameters by their position in the array, not by name, so
            // each array holds its parameters in the same order as their placeholders in the SQL.
            OleDbParameter[] sqlParams = new OleDbParameter[]{
				new OleDbParameter("@OutboundListID", OleDbType.Integer),
			};
            sqlParams[0].Value = OutboundListID;

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, strSql, sqlParams))
            {
                // Only the first row read is mapped. When no slip has this ID the method returns
                // null rather than an empty object.
                if (dr.Read())
                    objInfo = new InvOutboundListObject(dr);
            }
            return objInfo;
        }
        /// <summary>
        /// Works like the lookup by ID but matches on SaleOrderSN and adds DealerName through a
        /// left join, so a slip without a matching dealer is still returned. When several slips
        /// share the number, only the first row read is used.
        /// </summary>
        public static InvOutboundListObject InvOutboundListGetBySaleOrderSN(string SaleOrderSN)
        {
            InvOutboundListObject objInfo = null;

            string strSql = @"Select A.*,B.DealerName From Inv_OutboundList A
                                Left Join DealerInfo B On (A.DealerID=B.DealerID) Where A.SaleOrderSN=@SaleOrderSN ";
            OleDbParameter[] sqlParams = new OleDbParameter[]{
				new OleDbParameter("@SaleOrderSN", OleDbType.VarChar),
			};
            sqlParams[0].Value = SaleOrderSN;

            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, strSql, sqlParams))
            {
                if (dr.Read())
                    objInfo = new InvOutboundListObject(dr);
            }
            return objInfo;
        }
        /// <summary>
        /// 获取新单号
        /// </summary>
        public static string GetBillNo()
        {
            // Stays the empty string unless the reader supplies a maximum for today's prefix, and
            // that empty value selects the first-of-day branch below.
            string NewCode = "";
            //对外发货单号编码为：FH+年月日+3位顺序。
            string strTodyCode = "FH" + System.DateTime.Now.ToString("yyyyMMdd");
            // Max compares the codes as text. This gives the highest sequence because every
            // matching code has the same prefix and a fixed three-digit suffix.
            string strSqlCode = string.Format("Select Max(OutboundListSN) As SN From Inv_OutboundList Where OutboundListSN like '{0}%'"
                , strTodyCode);
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, strSqlCode, null))
            {
                while (dr.Read())
                {
                    FieldLoader fl = new FieldLoader(dr);
                    fl.LoadString("SN", ref NewCode);
                }
            }
            string maxNewCode = "0000";
            if (NewCode != "")
            {
                // Keeps only the digits after the "FH" plus eight-digit date prefix, so a stored
                // suffix "007" becomes "007".
                maxNewCode = NewCode.Substring(strTodyCode.Length);
            }
            // Worked example: a suffix of "007" gives 7 + 1 = 8, and the padded string is "00008".
            // With no slip yet today, "0000" gives 1 and "00001".
            maxNewCode = "0000" + (SafeConvert.ToInt32(maxNewCode) + 1).ToString();
            // Keeps the last three characters, so "00008" becomes "008" and "00001" becomes "001".
            maxNewCode = maxNewCode.Substring(maxNewCode.Length - 3);
            NewCode = strTodyCode + maxNewCode;
            return NewCode;
        }

        /// <summary>
        /// 获取新单号
        /// </summary>
        public static string GetBillNoByYear()
        {
            string NewCode = "";
            //编码规则年份+000001 自家库房成品的销售的单号采用年份+六位流水；
            string strTodyCode = System.DateTime.Now.ToString("yyyy");
            // Reads OutboundListSN2, so the column must already exist. InvOutboundListInsert calls
            // AddOutboundListSN2Field before it calls this method.
            string strSqlCode = string.Format("Select Max(OutboundListSN2) As SN From Inv_OutboundList Where OutboundListSN2 like '{0}%'"
                , strTodyCode);
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, strSqlCode, null))
            {
                while (dr.Read())
                {
                    FieldLoader fl = new FieldLoader(dr);
                    fl.LoadString("SN", ref NewCode);
                }
            }
            // The starting value used when no code for the current year exists yet.
            string maxNewCode = "0000000";
            if (NewCode != "")
            {
                // Drops the four-digit year, so a stored code ending in "000041" leaves "000041".
                maxNewCode = NewCode.Substring(strTodyCode.Length);
            }
            // Worked example: "000041" gives 41 + 1 = 42, padded to "000000042". With no code this
            // year, "0000000" gives 1, padded to "00000001".
            maxNewCode = "0000000" + (SafeConvert.ToInt32(maxNewCode) + 1).ToString();
            // Keeps six digits, giving "000042" or "000001", and the line after puts the year in
            // front of them.
            maxNewCode = maxNewCode.Substring(maxNewCode.Length - 6);
            NewCode = strTodyCode + maxNewCode;
            return NewCode;
        }


        /// <summary>
        /// 获取最新编号
        /// </summary>
        public static int GetNewID()
        {
            // Largest OutboundListID in the table; stays 0 if no row is read.
            int NewID = 0;
            string strSqlMax = "Select Max(OutboundListID) As ID From Inv_OutboundList ";
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, strSqlMax, null))
            {
                while (dr.Read())
                {
                    FieldLoader fl = new FieldLoader(dr);
                    fl.LoadInt32("ID", ref NewID);
                }
            }
            return NewID;
        }


        public static bool readerExists(OleDbDataReader dr, string columnName)
        {
            // Filters the reader's schema table, which holds one row per result column, down to
            // the rows whose ColumnName matches. The count below is greater than zero exactly when
            // the column is present.
            dr.GetSchemaTable().DefaultView.RowFilter = "ColumnName= '" + columnName + "'";
            return (dr.GetSchemaTable().DefaultView.Count > 0);
        }
        
        /// <summary>
        /// 添加OutboundListSN2字段
        /// </summary>
        public static void AddOutboundListSN2Field()
        {
            
            // The condition 1>2 is never true, so the query returns no data rows, only the table's
            // column schema for readerExists to inspect.
            string strSql = string.Format("Select * From Inv_OutboundList Where 1>2 ");
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, strSql, null))
            {
                //判断是否有OutboundListSN2列，如果没有新增加一列
                if (!readerExists(dr, "OutboundListSN2"))
                {
                    // The reader is closed before the ALTER TABLE is sent as a separate command.
                    dr.Close();
                    // Adds OutboundListSN2 as a Text(50) column. This branch runs only when the
                    // schema check did not find the column.
                    string alterSql = "alter table Inv_OutboundList Add OutboundListSN2 Text(50)";
                    OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, alterSql, null);
                }
            }
        }
                
        /// <summary>
        /// 增加销售单
        /// </summary>
        public static int InvOutboundListInsert(
            int MemberID,
            int OrgID,
            string OrgName,
            DateTime OutboundDate,
            string Consignee,
            string ConsigneePhone,
            string ConsigneeAddress,
            decimal Quantity,
            decimal Amount,
            string TrackingNumber,
            int ExpressCompanyID,
            string ExpressCompany,
            decimal RealFreight,
            string Manager,
            string MakeBillMan,
            int UserID,
            string UserName,
            int SaleSource,
            string OrderSN,
            string Remark)
        {
            // Must run before GetBillNoByYear and the INSERT below, because both use the
            // OutboundListSN2 column.
            AddOutboundListSN2Field();
            int NewID = 0;

            //对附单据编号编码为：FH+年月日+3位顺。
            string BillNo = GetBillNo();
            //自家库房成品的销售， 编码规则年份+六位流水；
            string BillNoByYear = GetBillNoByYear();
            // OutboundListSN gets the daily code and OutboundListSN2 gets the yearly code. Both
            // are generated here, not passed in by the caller.
            string strSql = @"INSERT INTO Inv_OutboundList(OutboundListSN,OutboundListSN2,MemberID,OrgID,OrgName,OutboundDate,
                                Consignee,ConsigneePhone,ConsigneeAddress,Quantity,Amount,TrackingNumber,ExpressCompanyID,ExpressCompany,
                                  RealFreight,Manager,MakeBillMan, UserID,UserName,SaleSource,OrderSN,Remark)
                              VALUES(@BillNo,@OutboundListSN2,@MemberID,@OrgID,@OrgName,@OutboundDate,
                                @Consignee,@ConsigneePhone,@ConsigneeAddress,@Quantity,@Amount,@TrackingNumber,@ExpressCompanyID,@ExpressCompany,
                                @RealFreight,@Manager,@MakeBillMan, @UserID,@UserName,@SaleSource,@OrderSN,@Remark);";

            // Each position must match the order of the placeholders in the VALUES list, because
            // OLE DB binds by position.
            OleDbParameter[] sqlParams = new OleDbParameter[]{
						new OleDbParameter("@BillNo", OleDbType.VarChar),
                        new OleDbParameter("@OutboundListSN2", OleDbType.VarChar),
						new OleDbParameter("@MemberID", OleDbType.Integer),
						new OleDbParameter("@OrgID", OleDbType.Integer),
						new OleDbParameter("@OrgName", OleDbType.VarChar),
						new OleDbParameter("@OutboundDate", OleDbType.Date),
						new OleDbParameter("@Consignee", OleDbType.VarChar),
						new OleDbParameter("@ConsigneePhone", OleDbType.VarChar),
						new OleDbParameter("@ConsigneeAddress", OleDbType.VarChar),
						new OleDbParameter("@Quantity", OleDbType.Decimal),
						new OleDbParameter("@Amount", OleDbType.Decimal),
						new OleDbParameter("@TrackingNumber", OleDbType.VarChar),
						new OleDbParameter("@ExpressCompanyID", OleDbType.Integer),
						new OleDbParameter("@ExpressCompany", OleDbType.VarChar),
						new OleDbParameter("@RealFreight", OleDbType.Decimal),
						new OleDbParameter("@Manager", OleDbType.VarChar),
						new OleDbParameter("@MakeBillMan", OleDbType.VarChar),
						new OleDbParameter("@UserID", OleDbType.Integer),
						new OleDbParameter("@UserName", OleDbType.VarChar),
						new OleDbParameter("@SaleSource", OleDbType.Integer),
						new OleDbParameter("@OrderSN", OleDbType.VarChar),
						new OleDbParameter("@Remark", OleDbType.VarChar)
			};
            // Each index fills the parameter at the same position in the array above. Moving a
            // line without moving its parameter writes values into the wrong columns.
            sqlParams[0].Value = BillNo;
            sqlParams[1].Value = BillNoByYear;
            sqlParams[2].Value = MemberID;
            sqlParams[3].Value = OrgID;
            sqlParams[4].Value = OrgName;
            sqlParams[5].Value = OutboundDate;
            sqlParams[6].Value = Consignee;
            sqlParams[7].Value = ConsigneePhone;
            sqlParams[8].Value = ConsigneeAddress;
            sqlParams[9].Value = Quantity;
            sqlParams[10].Value = Amount;
            sqlParams[11].Value = TrackingNumber;
            sqlParams[12].Value = ExpressCompanyID;
            sqlParams[13].Value = ExpressCompany;
            sqlParams[14].Value = RealFreight;
            sqlParams[15].Value = Manager;
            sqlParams[16].Value = MakeBillMan;
            sqlParams[17].Value = UserID;
            sqlParams[18].Value = UserName;
            sqlParams[19].Value = SaleSource;
            sqlParams[20].Value = OrderSN;
            sqlParams[21].Value = Remark;

            // The ID is read back on the connection that inserted the slip.
            NewID = OleDbHelper.ExecuteInsert(OleDbHelper.CONN_STRING, CommandType.Text, strSql, sqlParams);
            return NewID;
        }
        /// <summary>
        /// 更新销售单
        /// </summary>
        public static int InvOutboundListUpdate(
            int OutboundListID,
            int OrgID,
            string OrgName,
            DateTime OutboundDate,
            string Consignee,
            string ConsigneePhone,
            string ConsigneeAddress,
            decimal Quantity,
            decimal Amount,
            string TrackingNumber,
            int ExpressCompanyID,
            string ExpressCompany,
            decimal RealFreight,
            string Manager,
            string MakeBillMan,
            string OrderSN,
            string Remark)
        {
            // Only the fields named in the SET list change. The slip numbers, MemberID, UserID,
            // UserName and SaleSource keep their stored values.
            string strSql = @"Update Inv_OutboundList Set OrgID=@OrgID,OrgName=@OrgName,
                                OutboundDate=@OutboundDate,Consignee=@Consignee,ConsigneePhone=@ConsigneePhone,ConsigneeAddress=@ConsigneeAddress,
                                Quantity=@Quantity,Amount=@Amount,TrackingNumber=@TrackingNumber,ExpressCompanyID=@ExpressCompanyID,
                                ExpressCompany=@ExpressCompany,RealFreight=@RealFreight,
                                Manager=@Manager,MakeBillMan=@MakeBillMan,OrderSN=@OrderSN,Remark=@Remark Where OutboundListID= @OutboundListID";

            // @OutboundListID is last because its placeholder comes last, in the WHERE clause, and
            // OLE DB binds by position.
            OleDbParameter[] sqlParams = new OleDbParameter[]{
						new OleDbParameter("@OrgID", OleDbType.Integer),
						new OleDbParameter("@OrgName", OleDbType.VarChar),
						new OleDbParameter("@OutboundDate", OleDbType.Date),
						new OleDbParameter("@Consignee", OleDbType.VarChar),
						new OleDbParameter("@ConsigneePhone", OleDbType.VarChar),
						new OleDbParameter("@ConsigneeAddress", OleDbType.VarChar),
						new OleDbParameter("@Quantity", OleDbType.Decimal),
						new OleDbParameter("@Amount", OleDbType.Decimal),
						new OleDbParameter("@TrackingNumber", OleDbType.VarChar),
						new OleDbParameter("@ExpressCompanyID", OleDbType.Integer),
						new OleDbParameter("@ExpressCompany", OleDbType.VarChar),
						new OleDbParameter("@RealFreight", OleDbType.Decimal),
						new OleDbParameter("@Manager", OleDbType.VarChar),
						new OleDbParameter("@MakeBillMan", OleDbType.VarChar),
						new OleDbParameter("@OrderSN", OleDbType.VarChar),
						new OleDbParameter("@Remark", OleDbType.VarChar),
                        new OleDbParameter("@OutboundListID", OleDbType.Integer)
			};
            sqlParams[0].Value = OrgID;
            sqlParams[1].Value = OrgName;
            sqlParams[2].Value = OutboundDate;
            sqlParams[3].Value = Consignee;
            sqlParams[4].Value = ConsigneePhone;
            sqlParams[5].Value = ConsigneeAddress;
            sqlParams[6].Value = Quantity;
            sqlParams[7].Value = Amount;
            sqlParams[8].Value = TrackingNumber;
            sqlParams[9].Value = ExpressCompanyID;
            sqlParams[10].Value = ExpressCompany;
            sqlParams[11].Value = RealFreight;
            sqlParams[12].Value = Manager;
            sqlParams[13].Value = MakeBillMan;
            sqlParams[14].Value = OrderSN;
            sqlParams[15].Value = Remark;
            sqlParams[16].Value = OutboundListID;

            // Returns whatever OleDbHelper.ExecuteNonQuery reports for the update.
            return OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, strSql, sqlParams);
        }
    }
}
