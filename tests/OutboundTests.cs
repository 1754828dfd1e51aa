/*
 * Exercises the outbound slip data access against the database: slip numbering, insert, update and
 * lookup, paging, export and delete; line items saved from a DataTable; the day, month, product,
 * price, dealer and sales statistics; and the SP_ methods that generate a slip from a sales order,
 * verify and post it, and revoke it. AddSlip goes through the insert method, but AddLine and Post
 * use raw SQL, so fixtures can reach states the public methods would not produce. Column keeps raw
 * cell values, so assertions on it also check column types. Numbers converts to decimal, so
 * amounts compare whatever their storage type. Several assertions expect numbering and identities
 * to start at 1, so each test relies on starting from empty tables.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using IxsaZo.Portal.BizEntities;
using IxsaZo.Portal.Facilities;
using Xunit;

namespace IxsaZo.Portal.DAC.Tests
{
    public class OutboundTests : DatabaseTest
    {
        /// <summary>
        /// Inserts a slip for the given member, with every other value fixed. The 18th argument, 0
        /// here, is stored as SaleSource: the test that passes 7 reads 7 back. The return value is
        /// the new OutboundListID, which GetByID, AddLine and Post take.
        /// </summary>
        private static int AddSlip(int memberID, DateTime date, string consignee)
        {
            return InvOutboundLists.InvOutboundListInsert(memberID, 3, "华东经销", date, consignee, "139", "上海", 0, 0,
                "SF1", 1, "顺丰", 12m, "经办", "制单", 1, "admin", 0, "SO-1", "");
        }

        /// <summary>
        /// Writes a detail row straight into the table with Amount precomputed as quantity times
        /// unit price, e.g. 3 × 10 = 30. InvariantCulture keeps the decimal point as '.' in the SQL
        /// literal whatever the thread culture, so 100.5 never becomes 100,5. GetNewID then reads
        /// back the detail ID just created.
        /// </summary>
        private static int AddLine(int slipID, int vendorID, decimal quantity, decimal unitPrice)
        {
            ExecuteSql(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "Insert Into Inv_OutboundList_Detail (OutboundListID,VendorID,ProductName,Quantity,UnitPrice,Amount) Values ({0},{1},'货{1}',{2},{3},{4})",
                slipID, vendorID, quantity, unitPrice, quantity * unitPrice));
            return InvOutboundListDetails.GetNewID();
        }

        /// <summary>
        /// Marks a slip as posted by setting Status 9, its type and its dealer in one raw update,
        /// without running the verification procedure. Several statistics count only slips in this
        /// state.
        /// </summary>
        private static void Post(int slipID, int typeID, int dealerID)
        {
            ExecuteSql(string.Format("Update Inv_OutboundList Set Status=9, OutboundTypeID={1}, DealerID={2} Where OutboundListID={0}", slipID, typeID, dealerID));
        }

        /// <summary>
        /// Returns one column's cell objects in row order without conversion, so an int 5 and a
        /// string "05" stay distinguishable.
        /// </summary>
        private static object[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column]).ToArray();
        }

        /// <summary>
        /// Convert.ToDecimal lets integer and decimal columns compare equally against decimal
        /// arrays. A DBNull cell would throw here.
        /// </summary>
        private static decimal[] Numbers(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r[column])).ToArray();
        }

        [Fact]
        public void J22_OutboundSlips()
        {
            // The user row lets the paged list join in UserName "admin" later.
            UserInfos.UserInfoInsert("admin", "", "", "admin", 0, "");
            // Expected numbers come from the current clock: "FH" plus yyyyMMdd plus a three-digit
            // counter, and yyyy plus a six-digit counter.
            string today = DateTime.Now.ToString("yyyyMMdd"), year = DateTime.Now.ToString("yyyy");
            // GetBillNo and GetBillNoByYear only preview the next number. Before any insert they
            // give 001 and 000001, and the insert that follows is still given those same values.
            Assert.Equal("FH" + today + "001", InvOutboundLists.GetBillNo());
            Assert.Equal(year + "000001", InvOutboundLists.GetBillNoByYear());
            int first = AddSlip(5, new DateTime(2024, 4, 1), "张三");
            InvOutboundListObject slip = InvOutboundLists.InvOutboundListGetByID(first);
            Assert.Equal("FH" + today + "001", slip.OutboundListSN);
            Assert.Equal(year + "000001", slip.OutboundListSN2);
            // With one slip stored, both counters advance by one, to 002 and 000002.
            Assert.Equal("FH" + today + "002", InvOutboundLists.GetBillNo());
            Assert.Equal(year + "000002", InvOutboundLists.GetBillNoByYear());
            int second = AddSlip(5, new DateTime(2024, 4, 2), "李四");
            AddSlip(6, new DateTime(2024, 4, 2), "王五");
            Assert.Equal(first + 1, second);
            int fromShop = InvOutboundLists.InvOutboundListInsert(9, 3, "华东经销", DateTime.Today, "赵六", "", "", 0, 0, "", 1, "", 0m, "", "", 1, "admin", 7, "", "");
            Assert.Equal(7, ExecuteQuery("Select SaleSource From Inv_OutboundList Where OutboundListID=" + fromShop).Rows[0][0]);

            // Update returns the affected row count, 1 here, and rewrites consignee, amount and
            // date among other fields.
            Assert.Equal(1, InvOutboundLists.InvOutboundListUpdate(first, 3, "华北经销", new DateTime(2024, 4, 3), "张三丰", "138", "北京", 2, 200.5m,
                "SF9", 1, "顺丰", 15m, "经办", "制单", "SO-2", "改"));
            slip = InvOutboundLists.InvOutboundListGetByID(first);
            Assert.Equal("张三丰", slip.Consignee);
            Assert.Equal(200.5m, slip.Amount);
            Assert.Equal(new DateTime(2024, 4, 3), slip.OutboundDate);
            // The freight update stores the real freight and three image paths; the small image is
            // the middle path argument.
            InvOutboundLists.InvOutboundListUpdateFreight(first, 18.5m, "a.jpg", "s.jpg", "b.jpg");
            slip = InvOutboundLists.InvOutboundListGetByID(first);
            Assert.Equal(18.5m, slip.RealFreight);
            Assert.Equal("s.jpg", slip.ExpressBillSmallImage);

            // Dealer row 4 gives the sale-order lookup and the express bill a dealer name to join
            // onto the second slip.
            ExecuteSql("Insert Into DealerInfo (DealerID,DealerName) Values (4,'苏州经销商')");
            ExecuteSql("Update Inv_OutboundList Set SaleOrderSN='88', DealerID=4 Where OutboundListID=" + second);
            Assert.Equal("苏州经销商", InvOutboundLists.InvOutboundListGetBySaleOrderSN("88").DealerName);
            // The express bill table uses localized column headers, and its row-number column
            // comes back as the string "1", not a number.
            DataTable bill = InvOutboundLists.InvOutboundListGetExpressBillInfo(second);
            Assert.Equal("李四", bill.Rows[0]["收件人"]);
            Assert.Equal("苏州经销商", bill.Rows[0]["经销商"]);
            Assert.Equal("1", bill.Rows[0]["行号"]);

            int rowCount;
            // The arguments are page 2, page size 1, member 5 and an empty filter. Member 5 owns
            // two slips, so rowCount is 2. Page 2 holds the first slip, so the list runs newest
            // first. The slip with SaleSource 7 belongs to member 9 and is not counted.
            DataTable page = InvOutboundLists.InvOutboundListGetList(out rowCount, 2, 1, 5, "");
            Assert.Equal(2, rowCount);
            Assert.Equal(new object[] { first }, Column(page, "OutboundListID"));
            Assert.Equal("admin", page.Rows[0]["UserName"]);
            // A filter matching the second slip's consignee narrows the count to 1.
            page = InvOutboundLists.InvOutboundListGetList(out rowCount, 1, 10, 5, "李四");
            Assert.Equal(new object[] { second }, Column(page, "OutboundListID"));
            Assert.Equal(1, rowCount);

            AddLine(first, 1, 2, 10m);
            AddLine(second, 1, 3, 10m);
            AddLine(second, 2, 1, 5m);
            // The ID list is split on commas, tolerating spaces and dropping the non-numeric "x".
            // The two slips therefore give their 2 + 1 = 3 lines, and a list of only "x" yields no
            // rows rather than an error.
            DataTable export = InvOutboundLists.InvOutboundListGetListForExport(second + ", " + first + ",x");
            Assert.Equal(3, export.Rows.Count);
            Assert.Empty(InvOutboundLists.InvOutboundListGetListForExport("x").Rows);

            // Deleting a slip also removes its detail rows but keeps the lines of other slips.
            InvOutboundLists.InvOutboundListDelete(second);
            Assert.Null(InvOutboundLists.InvOutboundListGetByID(second));
            Assert.Empty(InvOutboundListDetails.InvOutboundListDetailGetByOutboundListID(second).Rows);
            Assert.Single(InvOutboundListDetails.InvOutboundListDetailGetByOutboundListID(first).Rows);
        }

        [Fact]
        public void SlipInsertAddsTheYearNumberColumnWhenMissing()
        {
            // With the yearly number column dropped, the insert must recreate it before writing,
            // and the new slip still gets counter 000001.
            ExecuteSql("Alter Table Inv_OutboundList Drop Column OutboundListSN2");
            int id = AddSlip(1, DateTime.Today, "甲");
            Assert.Equal(DateTime.Now.ToString("yyyy") + "000001", InvOutboundLists.InvOutboundListGetByID(id).OutboundListSN2);
            // The next numbers follow the stored values plus one: a daily 041 gives 042, and a
            // yearly 000099 gives 000100, the carry kept at six digits.
            ExecuteSql("Update Inv_OutboundList Set OutboundListSN='FH" + DateTime.Now.ToString("yyyyMMdd") + "041', OutboundListSN2='" + DateTime.Now.ToString("yyyy") + "000099'");
            Assert.EndsWith("042", InvOutboundLists.GetBillNo());
            Assert.EndsWith("000100", InvOutboundLists.GetBillNoByYear());
        }

        [Fact]
        public void J23_OutboundLines()
        {
            CompanyInfoObject company = new CompanyInfoObject();
            company.CompanyName = "上海电机有限公司";
            CompanyInfos.CompanyInfoUpdate(company);
            int slipID = AddSlip(1, new DateTime(2024, 5, 6), "收货人");
            // The slip amount of 1234.5 also equals the line total, 1200 + 34.5.
            ExecuteSql("Update Inv_OutboundList Set Amount=1234.5 Where OutboundListID=" + slipID);

            // The table fetched for an empty slip supplies the schema. Rows with DetailID 0 are
            // new lines for DetailUpdate to insert. The second row leaves UnitPrice and
            // ProductCode unset.
            DataTable lines = InvOutboundListDetails.InvOutboundListDetailGetByOutboundListID(slipID);
            lines.Rows.Add(lines.NewRow());
            lines.Rows[0]["DetailID"] = 0;
            lines.Rows[0]["ProductName"] = "上海电机";
            lines.Rows[0]["ProductCode"] = "M1";
            lines.Rows[0]["Quantity"] = 3;
            lines.Rows[0]["UnitPrice"] = 400;
            lines.Rows[0]["Amount"] = 1200;
            DataRow second = lines.NewRow();
            lines.Rows.Add(second);
            second["DetailID"] = 0;
            second["ProductName"] = "水泵";
            second["Quantity"] = 1.5m;
            second["Amount"] = 34.5m;
            second["ProduceDate"] = new DateTime(2024, 1, 2);
            // Saving both new rows returns 0.
            Assert.Equal(0, InvOutboundListDetails.InvOutboundListDetailUpdate(slipID, 1, lines));

            lines = InvOutboundListDetails.InvOutboundListDetailGetByOutboundListID(slipID);
            Assert.Equal(new object[] { "上海电机", "水泵" }, Column(lines, "ProductName"));
            Assert.Equal(new decimal[] { 3m, 1.5m }, Numbers(lines, "Quantity"));
            // Each saved line is bound to a ProductInfo row found or created from its name and
            // code, so looking up the same name and code yields the same product ID.
            int motor = (int)lines.Rows[0]["ProductID"];
            using (OleDbConnection conn = new OleDbConnection(OleDbHelper.CONN_STRING))
            {
                Assert.Equal(motor, ProductInfos.ProductInfoGeByProducName(conn, "上海电机", "M1", "", "").ProductID);
            }
            Assert.Equal(new DateTime(2024, 1, 2), lines.Rows[1]["ProduceDate"]);

            // Editing an existing row updates it in place rather than adding a row, and the
            // changed name binds the line to a different product ID.
            lines.Rows[0]["Quantity"] = 4;
            lines.Rows[0]["ProductName"] = "上海电机Y2";
            InvOutboundListDetails.InvOutboundListDetailUpdate(slipID, 1, lines);
            lines = InvOutboundListDetails.InvOutboundListDetailGetByOutboundListID(slipID);
            Assert.Equal(2, lines.Rows.Count);
            Assert.Equal(4m, lines.Rows[0]["Quantity"]);
            Assert.NotEqual(motor, (int)lines.Rows[0]["ProductID"]);
            // UpdateProductID rebinds a single detail row, chosen by its DetailID.
            InvOutboundListDetails.InvOutboundListUpdateProductID((int)lines.Rows[0]["DetailID"], motor);
            Assert.Equal(motor, (int)InvOutboundListDetails.InvOutboundListDetailGetByOutboundListID(slipID).Rows[0]["ProductID"]);

            // The print table numbers its rows as the strings "1" and "2", writes the amount
            // 1234.5 out in words and carries the company name set above.
            DataTable print = InvOutboundListDetails.InvOutboundListDetailGetForPrint(slipID);
            Assert.Equal(new object[] { "1", "2" }, Column(print, "行号"));
            Assert.Equal("壹仟贰佰叁拾肆元伍角", print.Rows[1]["大写金额"]);
            Assert.Equal("上海电机有限公司", print.Rows[0]["公司名称"]);
            Assert.Equal("上海电机Y2", print.Rows[0]["商品名称"]);

            // The arguments are a text fragment, a product name and a date range. The fragment
            // matches the customer text given to AddSlip, and equal start and end dates cover that
            // whole day. A start date after the slip date gives nothing. DateTime.MinValue leaves
            // a bound open, so the product-name filter alone picks the single matching line.
            Assert.Equal(2, InvOutboundListDetails.InvOutboundListDetailGetForStatement("华东", "", new DateTime(2024, 5, 6), new DateTime(2024, 5, 6)).Rows.Count);
            Assert.Empty(InvOutboundListDetails.InvOutboundListDetailGetForStatement("", "", new DateTime(2024, 5, 7), DateTime.MinValue).Rows);
            Assert.Single(InvOutboundListDetails.InvOutboundListDetailGetForStatement("", "水泵", DateTime.MinValue, DateTime.MinValue).Rows);

            using (OleDbConnection conn = new OleDbConnection(OleDbHelper.CONN_STRING))
            {
                // The connection overloads insert a third line and then update it by detail ID.
                // GetNewID, called right after the insert, yields that ID. The update changes the
                // code to V2 among other fields.
                InvOutboundListDetails.InvOutboundListDetailInsert(conn, slipID, 0, 0, "阀门", "V1", "", "", 0, "个", "", 0, 2, 0, "", "", "B1", "",
                    5m, 10m, 0, 0, "", "", DateTime.MinValue, DateTime.MinValue, "");
                int valve = InvOutboundListDetails.GetNewID();
                InvOutboundListDetails.InvOutboundListDetailUpdate(conn, slipID, 0, 0, "阀门", "V2", "", "", 0, "个", "", 0, 3, 0, "", "", "B1", "",
                    5m, 15m, 0, 0, "", "", DateTime.MinValue, DateTime.MinValue, "改", valve);
            }
            int rowCount;
            // The last two arguments are page index and page size, and lines list in insertion
            // order. So page 2 of size 2 holds only the third line, page 2 of size 1 holds the
            // second, page 1 of size 2 holds two rows, and rowCount stays 3.
            DataTable statPage = InvOutboundListDetails.InvOutboundListDetailGetStatDetail("", "", DateTime.MinValue, DateTime.MinValue, out rowCount, 2, 2);
            Assert.Equal(3, rowCount);
            Assert.Equal(new object[] { "V2" }, Column(statPage, "ProductCode"));
            Assert.Equal(new object[] { "水泵" }, Column(InvOutboundListDetails.InvOutboundListDetailGetStatDetail("", "", DateTime.MinValue, DateTime.MinValue, out rowCount, 2, 1), "ProductName"));
            Assert.Equal(2, InvOutboundListDetails.InvOutboundListDetailGetStatDetail("", "", DateTime.MinValue, DateTime.MinValue, out rowCount, 1, 2).Rows.Count);

            object[] ids = Column(InvOutboundListDetails.InvOutboundListDetailGetByOutboundListID(slipID), "DetailID");
            // The multi-delete works within the given slip, skips the non-numeric entry and
            // returns the count removed, 2.
            Assert.Equal(2, InvOutboundListDetails.InvOutboundDetailDeleteMulti(slipID, ids[0] + ", " + ids[1] + ",x"));
            InvOutboundListDetails.InvOutboundListDetailDelete((int)ids[2]);
            Assert.Empty(InvOutboundListDetails.InvOutboundListDetailGetByOutboundListID(slipID).Rows);
        }

        [Fact]
        public void J24_OutboundStatistics()
        {
            // Vendors 1 and 2 map the lines to two products, with codes M1 and P1 for the code
            // filter later.
            ExecuteSql("Insert Into VendorInfo (VendorID,VendorName,ProductName,ProductCode) Values (1,'厂一','电机','M1')");
            ExecuteSql("Insert Into VendorInfo (VendorID,VendorName,ProductName,ProductCode) Values (2,'厂二','水泵','P1')");
            ExecuteSql("Insert Into DealerInfo (DealerID,DealerName) Values (7,'杭州经销商')");
            // The hours matter: the 16:00 and 23:00 slips must still fall inside end dates given
            // as plain days, and the month-4 slip falls outside month 3.
            int a = AddSlip(1, new DateTime(2024, 3, 5, 9, 0, 0), "甲");
            int b = AddSlip(1, new DateTime(2024, 3, 5, 16, 0, 0), "乙");
            int c = AddSlip(1, new DateTime(2024, 3, 31, 23, 0, 0), "丙");
            int d = AddSlip(1, new DateTime(2024, 4, 1, 8, 0, 0), "丁");
            // The unposted slip and the slip later posted with type 32 are controls: each
            // statistic below shows whether it counts them.
            int open = AddSlip(1, new DateTime(2024, 3, 5), "未过账");
            int use = AddSlip(1, new DateTime(2024, 3, 6), "领用");
            // Line amounts as quantity × price: a 2 × 100.5 = 201, b 1 × 100.5 + 4 × 20, c 1 × 20,
            // d 5 × 90 = 450, unposted 9 × 1, type-32 slip 3 × 20 = 60.
            AddLine(a, 1, 2, 100.5m);
            AddLine(b, 1, 1, 100.5m);
            AddLine(b, 2, 4, 20m);
            AddLine(c, 2, 1, 20m);
            AddLine(d, 1, 5, 90m);
            AddLine(open, 1, 9, 1m);
            AddLine(use, 2, 3, 20m);
            // All but the controls are posted as type 31. Slip c gets dealer 0, which has no
            // DealerInfo row.
            Post(a, 31, 7);
            Post(b, 31, 7);
            Post(c, 31, 0);
            Post(d, 31, 7);
            Post(use, 32, 7);

            // Only posted type-31 slips count. Day 5 sums 2 + 1 + 4 = 7 pieces and 201 + 100.5 +
            // 80 = 381.5; day 31 has 1 piece for 20. StatDay comes back numeric.
            DataTable byDay = InvOutboundLists.InvOutboundListGetStatByDay(2024, 3, 0);
            Assert.Equal(new object[] { 5, 31 }, Column(byDay, "StatDay"));
            Assert.Equal(new decimal[] { 7m, 1m }, Numbers(byDay, "Quantity"));
            Assert.Equal(new decimal[] { 381.5m, 20m }, Numbers(byDay, "Amount"));
            // A third argument of 1 narrows the result to one row, with quantity 3.
            Assert.Equal(new decimal[] { 3m }, Numbers(InvOutboundLists.InvOutboundListGetStatByDay(2024, 3, 1), "Quantity"));
            // The overload taking a connection string returns StatDay as two-digit text and counts
            // both controls: day 5 is 7 + 9 = 16, and day 6 holds the type-32 line of 3.
            DataTable jet = InvOutboundLists.InvOutboundListGetStatByDay(OleDbHelper.CONN_STRING, 2024, 3, 0);
            Assert.Equal(new object[] { "05", "06", "31" }, Column(jet, "StatDay"));
            Assert.Equal(new decimal[] { 16m, 3m, 1m }, Numbers(jet, "Quantity"));

            // Month 3 sums 381.5 + 20 = 401.5 and month 4 sums 450, with the controls excluded.
            DataTable byMonth = InvOutboundLists.InvOutboundListGetStatByMonth(2024, 0);
            Assert.Equal(new object[] { 3, 4 }, Column(byMonth, "StatMonth"));
            Assert.Equal(new decimal[] { 401.5m, 450m }, Numbers(byMonth, "Amount"));

            // Per-product totals count both controls: the vendor-1 product gets 2 + 1 + 9 = 12 and
            // the vendor-2 product 4 + 1 + 3 = 8. The month-4 slip is outside the range.
            DataTable top = InvOutboundLists.InvOutboundListGetStatByProduct(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));
            Assert.Equal(new object[] { "电机", "水泵" }, Column(top, "ProductName"));
            Assert.Equal(new decimal[] { 12m, 8m }, Numbers(top, "Quantity"));

            // Grouping is by unit price over posted type-31 lines: price 20 has 4 + 1 = 5 and
            // price 100.5 has 2 + 1 = 3. With open dates and a product name, the month-4 price of
            // 90 appears too.
            DataTable byPrice = InvOutboundLists.InvOutboundListGetStatByPrice(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), "");
            Assert.Equal(new decimal[] { 20m, 100.5m }, Numbers(byPrice, "UnitPrice"));
            Assert.Equal(new decimal[] { 5m, 3m }, Numbers(byPrice, "Quantity"));
            Assert.Equal(new decimal[] { 90m, 100.5m }, Numbers(InvOutboundLists.InvOutboundListGetStatByPrice(DateTime.MinValue, DateTime.MinValue, "电机"), "UnitPrice"));

            // Slip c has no dealer row and the type-32 slip is excluded, so dealer 7 gets 2 + 1 +
            // 4 + 5 = 12. With a third argument of 1 and open dates the total is 8, equal to
            // dealer 7's vendor-1 lines, 2 + 1 + 5.
            DataTable byDealer = InvOutboundLists.InvOutboundListGetStatByDealer(new DateTime(2024, 3, 1), new DateTime(2024, 4, 30), 0);
            Assert.Equal(new object[] { "杭州经销商" }, Column(byDealer, "DealerName"));
            Assert.Equal(new decimal[] { 12m }, Numbers(byDealer, "Quantity"));
            Assert.Equal(new decimal[] { 8m }, Numbers(InvOutboundLists.InvOutboundListGetStatByDealer(DateTime.MinValue, DateTime.MinValue, 1), "Quantity"));

            // Sales totals for day 5 include the unposted slip: vendor 1 gets 2 + 1 + 9 = 12 and
            // vendor 2 gets 4. The use collection matches product code P1 and only the type-32
            // slip, whose amount on day 6 is 3 × 20 = 60.
            DataTable sales = InvOutboundLists.InvOutboundListGetSaleCol(new DateTime(2024, 3, 5), new DateTime(2024, 3, 5), "");
            Assert.Equal(new object[] { "电机", "水泵" }, Column(sales, "ProductName"));
            Assert.Equal(new decimal[] { 12m, 4m }, Numbers(sales, "Quantity"));
            Assert.Equal(new object[] { "水泵" }, Column(InvOutboundLists.InvOutboundListGetUseCol(DateTime.MinValue, DateTime.MinValue, "P1"), "ProductName"));
            Assert.Equal(new decimal[] { 60m }, Numbers(InvOutboundLists.InvOutboundListGetUseCol(new DateTime(2024, 3, 6), new DateTime(2024, 3, 6), ""), "Amount"));

            int rowCount;
            // The arguments are page index, page size, type, date range and product name, and rows
            // are detail lines with the newest slip first. The four type-31 lines in month 3 order
            // as c, b, b, a, so page 1 of size 2 is c then b. Type 0 admits any type: the vendor-2
            // product matches lines of c, the type-32 slip and b, so page 2 of size 2 holds b.
            DataTable detail = InvOutboundLists.InvOutboundListGetSaleDetail(out rowCount, 1, 2, 31, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), "");
            Assert.Equal(4, rowCount);
            Assert.Equal(new object[] { c, b }, Column(detail, "OutboundListID"));
            detail = InvOutboundLists.InvOutboundListGetSaleDetail(out rowCount, 2, 2, 0, DateTime.MinValue, DateTime.MinValue, "水泵");
            Assert.Equal(3, rowCount);
            Assert.Equal(new object[] { b }, Column(detail, "OutboundListID"));
            Assert.Equal("杭州经销商", detail.Rows[0]["DealerName"]);
        }

        [Fact]
        public void J25_OutboundProcedures()
        {
            ExecuteSql("Insert Into VendorInfo (VendorID,VendorName,ProductName) Values (1,'厂一','电机')");
            ExecuteSql("Insert Into VendorInfo (VendorID,VendorName,ProductName) Values (2,'厂二','水泵')");
            // An existing slip with ID 2500 makes the generated slip's ID 2501, which here
            // coincides with the order number.
            ExecuteSql("Insert Into Inv_OutboundList (OutboundListID) Values (2500)");
            // Order 2501 has three lines. 10 ordered with 4 out leaves 6, 5 with 5 out leaves 0,
            // and 2 with QuantityOfOut unset leaves 2. Order 2502 is fully shipped.
            ExecuteSql("Insert Into tbOrderGoods (OrderID,VendorID,Quantity,UnitPrice,QuantityOfOut) Values (2501,1,10,12.5,4)");
            ExecuteSql("Insert Into tbOrderGoods (OrderID,VendorID,Quantity,UnitPrice,QuantityOfOut) Values (2501,2,5,3,5)");
            ExecuteSql("Insert Into tbOrderGoods (OrderID,VendorID,Quantity,UnitPrice) Values (2501,2,2,3)");
            ExecuteSql("Insert Into tbOrderGoods (OrderID,VendorID,Quantity,UnitPrice,QuantityOfOut) Values (2502,1,1,1,1)");

            int slipID;
            // Generation copies each line's remaining quantity and skips lines with nothing left.
            // That gives quantities 6 and 2, amounts 6 × 12.5 = 75 and 2 × 3 = 6, and SO_Line_ID
            // values 1 and 3. The slip starts at status 1 and type 31 with the next bill numbers.
            InvOutboundLists.SP_OutboundList_Sale_Generate(2501, out slipID);
            Assert.Equal(2501, slipID);
            InvOutboundListObject slip = InvOutboundLists.InvOutboundListGetBySaleOrderSN("2501");
            Assert.Equal(slipID, slip.OutboundListID);
            Assert.Equal(1, slip.Status);
            Assert.Equal(31, slip.OutboundTypeID);
            DataTable lines = InvOutboundListDetails.InvOutboundListDetailGetByOutboundListID(slipID);
            Assert.Equal(new decimal[] { 6m, 2m }, Numbers(lines, "Quantity"));
            Assert.Equal(new decimal[] { 75m, 6m }, Numbers(lines, "Amount"));
            Assert.Equal(new object[] { 1, 3 }, Column(lines, "SO_Line_ID"));
            Assert.Equal(new object[] { "电机", "水泵" }, Column(lines, "ProductName"));
            Assert.Equal("FH" + DateTime.Now.ToString("yyyyMMdd") + "001", slip.OutboundListSN);
            Assert.Equal(DateTime.Now.ToString("yyyy") + "000001", slip.OutboundListSN2);
            int none;
            // With nothing left to ship no slip is created, and the out ID is 0.
            InvOutboundLists.SP_OutboundList_Sale_Generate(2502, out none);
            Assert.Equal(0, none);
            Assert.Null(InvOutboundLists.InvOutboundListGetBySaleOrderSN("2502"));

            // Raising a line above the 6 still open makes the verify text name the product and
            // both quantities; each message ends in CRLF.
            ExecuteSql("Update Inv_OutboundList_Detail Set Quantity=7 Where SO_Line_ID=1");
            Assert.Equal("商品：电机的出库数量:7大于了销售订单的可出库数量：6，请调整！\r\n", InvOutboundLists.InvOutboundListSOVerify(slipID));
            int result;
            string message;
            // The verify procedure returns result 0 with the same text and leaves the slip at
            // status 1.
            InvOutboundLists.SP_Outbound_Quantity_Verify(slipID, out result, out message);
            Assert.Equal(0, result);
            Assert.Equal(InvOutboundLists.InvOutboundListSOVerify(slipID), message);
            Assert.Equal(1, InvOutboundLists.InvOutboundListGetByID(slipID).Status);

            int second;
            ExecuteSql("Update tbOrderGoods Set Quantity=20 Where RecID=1");
            InvOutboundLists.SP_Outbound_Quantity_Verify(slipID, out result, out message);
            Assert.Equal(0, result);
            ExecuteSql("Update tbOrderGoods Set OrderID=2503 Where OrderID=2501");
            string billNo = InvOutboundLists.GetBillNo(), billNoByYear = InvOutboundLists.GetBillNoByYear();
            InvOutboundLists.SP_OutboundList_Sale_Generate(2503, out second);
            Assert.Equal(2502, second);
            Assert.Equal(billNo, InvOutboundLists.InvOutboundListGetByID(second).OutboundListSN);
            Assert.Equal(billNoByYear, InvOutboundLists.InvOutboundListGetByID(second).OutboundListSN2);
            // A passing verify returns 1 with an empty message and posts the slip to status 9. It
            // also adds the slip quantities to QuantityOfOut: 4 + 16 = 20, 5 unchanged, 0 + 2 = 2.
            InvOutboundLists.SP_Outbound_Quantity_Verify(second, out result, out message);
            Assert.Equal(1, result);
            Assert.Equal("", message);
            Assert.Equal(9, InvOutboundLists.InvOutboundListGetByID(second).Status);
            Assert.Equal(new decimal[] { 20m, 5m, 2m }, Numbers(ExecuteQuery("Select QuantityOfOut From tbOrderGoods Where OrderID=2503 Order By RecID"), "QuantityOfOut"));

            // Revoking the unposted slip returns 0. Revoking the posted one returns 1, resets
            // status to 1 and subtracts the quantities again, so the formerly unset QuantityOfOut
            // now reads 0.
            InvOutboundLists.SP_OutboundList_Revoke(slipID, out result);
            Assert.Equal(0, result);
            InvOutboundLists.SP_OutboundList_Revoke(second, out result);
            Assert.Equal(1, result);
            Assert.Equal(1, InvOutboundLists.InvOutboundListGetByID(second).Status);
            Assert.Equal(new decimal[] { 4m, 5m, 0m }, Numbers(ExecuteQuery("Select QuantityOfOut From tbOrderGoods Where OrderID=2503 Order By RecID"), "QuantityOfOut"));

            // Post writes status 9 directly without touching QuantityOfOut. Revoking then still
            // reports 1, while the slip stays at status 9.
            Post(second, 31, 0);
            InvOutboundLists.SP_OutboundList_Revoke(second, out result);
            Assert.Equal(1, result);
            Assert.Equal(9, InvOutboundLists.InvOutboundListGetByID(second).Status);
        }
    }
}
