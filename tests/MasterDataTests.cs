/*
 * Exercises the master-data layer: customers, vendors, departments, goods units, product and
 * equipment categories, equipment statuses, field captions and print templates. Tests create rows
 * through the DAC, then check lookup by ID and by name, and get-or-create lookups that return 0
 * for blank names. They also check initials derived from names, paging that reports the total
 * through an out parameter, and JSON output. The JSON is parsed with System.Text.Json and has
 * total, records and rows entries, each row with an id and cells. Row totals and fixed IDs assume
 * each test starts with empty tables.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Text.Json;
using IxsaZo.Portal.BizEntities;
using IxsaZo.Portal.Facilities;
using Xunit;

namespace IxsaZo.Portal.DAC.Tests
{
    public class MasterDataTests : DatabaseTest
    {
        /// <summary>
        /// Uses the name as both login and display name, with fixed password fields, and returns
        /// the ID from UserInfoInsert.
        /// </summary>
        private static int UserNamed(string name)
        {
            return UserInfos.UserInfoInsert(name, "p", "p2", name, 0, "");
        }

        /// <summary>
        /// The leading number groups customers: listing with 3 finds both customers, and listing
        /// with 4 finds none.
        /// </summary>
        [Fact]
        public void J02_Customers()
        {
            int userID = UserNamed("销售员甲");
            CustomerInfos.CustomerInfoInsert(3, "北京客户", "C01", "王五", "139", "010", "北京", "a@b.cn", "", "", "", "", "", "", 0, "BJKH", "");
            CustomerInfoObject bj = CustomerInfos.CustomerInfoGetByCustomerName("北京客户");
            Assert.Equal("C01", CustomerInfos.CustomerInfoGetByCustomerID(bj.CustomerID).CustomerCode);

            // CustomerInfoGetCustomerID is get-or-create by name. An existing name returns its ID
            // unchanged. A new name inserts a customer with contact, payment terms, currency and
            // tax rate, as the raw query below confirms.
            Assert.Equal(bj.CustomerID, CustomerInfos.CustomerInfoGetCustomerID(3, "北京客户", "", "", "", "", "", 0));
            int shID = CustomerInfos.CustomerInfoGetCustomerID(3, "上海电机", "李四", "138", "上海", "月结30天", "CNY", 0.13m);
            CustomerInfoObject sh = CustomerInfos.CustomerInfoGetByCustomerName("上海电机");
            Assert.Equal(sh.CustomerID, shID);
            DataRow terms = ExecuteQuery("Select TermOfReceive,Currency,TaxRate From CustomerInfo Where CustomerID=" + shID).Rows[0];
            Assert.Equal(new object[] { "月结30天", "CNY", 0.13m }, terms.ItemArray);
            // No PY was passed, so it is derived from the name's initials.
            Assert.Equal("SHDJ", sh.PY);
            Assert.Equal("李四", sh.ContactMan);
            Assert.Equal("138", sh.ContactPhone);

            // The update passes an explicit PY, which the keyword search below matches by prefix.
            CustomerInfos.CustomerInfoUpdate(sh.CustomerID, "上海电机厂", "C02", "李四", "138", "138", "上海", "", "", "", "", "", "SHDJC", "改");
            Assert.Equal("C02", CustomerInfos.CustomerInfoGetByCustomerID(sh.CustomerID).CustomerCode);

            DataTable mine = CustomerInfos.CustomerInfoGetList(3, 0, "SHDJ");
            Assert.Equal("上海电机厂", Assert.Single(mine.Rows.Cast<DataRow>())["CustomerName"]);
            Assert.Equal(2, CustomerInfos.CustomerInfoGetList(3, 0, "").Rows.Count);
            Assert.Empty(CustomerInfos.CustomerInfoGetList(4, 0, "").Rows);
            // The parameterless overload returns every customer regardless of the leading number.
            Assert.Equal(2, CustomerInfos.CustomerInfoGetList().Count);

            CustomerInfos.CustomerInfoDelete(bj.CustomerID);
            Assert.Null(CustomerInfos.CustomerInfoGetByCustomerID(bj.CustomerID));
            Assert.True(userID > 0);
        }

        /// <summary>
        /// UserID and VendorName are set by raw SQL after the insert; the list then joins in the
        /// user's display name.
        /// </summary>
        [Fact]
        public void CustomerListShowsTheUserName()
        {
            int userID = UserNamed("跟单员");
            CustomerInfos.CustomerInfoInsert(8, "带用户的客户", "", "", "", "", "", "", "", "", "", "", "", "", 0, "", "");
            int id = CustomerInfos.CustomerInfoGetByCustomerName("带用户的客户").CustomerID;
            ExecuteSql("Update CustomerInfo Set UserID=" + userID + ", VendorName='带用户的客户' Where CustomerID=" + id);
            DataRow row = Assert.Single(CustomerInfos.CustomerInfoGetList(8, 0, "").Rows.Cast<DataRow>());
            Assert.Equal("跟单员", row["UserName"]);

            int rowCount;
            // The JSON page filters by keyword and reports each row's key as a string id.
            string json = CustomerInfos.CustomerInfoGetListForJson(out rowCount, 1, 10, "CustomerID", "ASC", "带用户");
            Assert.Equal(1, rowCount);
            Assert.Equal(id.ToString(), JsonDocument.Parse(json).RootElement.GetProperty("rows")[0].GetProperty("id").GetString());
        }

        /// <summary>
        /// The name lookup creates the vendor and stores initials in Py. Renaming through
        /// VendorInfoEdit recomputes Py.
        /// </summary>
        [Fact]
        public void J03_Vendors()
        {
            int id = VendorInfos.VendorInfoGetVendorIDByVendorName("上海电机");
            VendorInfoObject vio = VendorInfos.VendorInfoGeByVendorID(id);
            Assert.Equal("SHDJ", vio.Py);
            Assert.Equal(id, VendorInfos.VendorInfoGetVendorIDByVendorName("上海电机"));

            vio.VendorName = "北京电机";
            vio.VendorCode = "V9";
            Assert.Equal(1, VendorInfos.VendorInfoEdit(vio));
            Assert.Equal("BJDJ", VendorInfos.VendorInfoGeByVendorID(id).Py);
            // The list keyword matches either Py or VendorCode.
            Assert.Single(VendorInfos.VenderInfoGetList("BJ").Rows);
            Assert.Single(VendorInfos.VenderInfoGetList("V9").Rows);

            VendorInfoObject added = new VendorInfoObject();
            // For a Latin name, Py is the name in upper case.
            added.VendorName = "Acme";
            int addedID = VendorInfos.VendorInfoAdd(added);
            Assert.Equal("ACME", VendorInfos.VendorInfoGeByVendorID(addedID).Py);
            // This VendorInfoAdd overload takes an open connection. After the commit, the vendor
            // is found through the ordinary lookup.
            using (OleDbConnection conn = new OleDbConnection(OleDbHelper.CONN_STRING))
            {
                conn.Open();
                OleDbTransaction tran = conn.BeginTransaction();
                VendorInfoObject inTran = new VendorInfoObject();
                inTran.VendorName = "事务厂";
                int inTranID = VendorInfos.VendorInfoAdd(conn, inTran);
                tran.Commit();
                Assert.Equal(inTranID, VendorInfos.VendorInfoGetVendorIDByVendorName("事务厂"));
                VendorInfos.VendorInfoDelete(inTranID);
            }

            // Import reads columns by name and ignores unknown ones. Rows whose name is whitespace
            // or DBNull are skipped, so only one row is added.
            DataTable import = new DataTable();
            import.Columns.Add("VendorName");
            import.Columns.Add("ContactMan");
            import.Columns.Add("Unknown");
            import.Rows.Add("天津机械", "赵六", "x");
            import.Rows.Add("  ", "无名", "y");
            import.Rows.Add(DBNull.Value, "空", "z");
            Assert.Equal(1, VendorInfos.VendorInfoImport(import));
            // GetNewID returns the most recent vendor ID, here the imported row.
            VendorInfoObject imported = VendorInfos.VendorInfoGeByVendorID(VendorInfos.GetNewID());
            Assert.Equal("天津机械", imported.VendorName);
            Assert.Equal("赵六", imported.ContactMan);
            Assert.Equal("TJJX", imported.Py);

            Assert.Equal(1, VendorInfos.VendorInfoDelete(addedID));
            Assert.Null(VendorInfos.VendorInfoGeByVendorID(addedID));
            // Two vendors remain: the renamed first one and the imported one.
            Assert.Equal(2, VendorInfos.VenderInfoGetList("").Rows.Count);
        }

        /// <summary>
        /// Blank or whitespace names return 0 without creating rows; non-blank names are created
        /// once and then reused.
        /// </summary>
        [Fact]
        public void GetOrCreateByName()
        {
            Assert.Equal(0, VendorInfos.VendorInfoGetVendorIDByVendorName("  "));
            Assert.Equal(0, SysDeptInfos.SysDeptInfoGetDeptIDByDeptName(""));
            Assert.Equal(0, EquipCategorys.EquipCategoryGeCategoryIDByCategoryName(" "));
            int before = SysDeptInfos.SysDeptInfoGetList().Rows.Count;

            // The first call creates the department and the second returns the same ID, so the
            // list grows by exactly one.
            int dept = SysDeptInfos.SysDeptInfoGetDeptIDByDeptName("质检部");
            Assert.Equal(dept, SysDeptInfos.SysDeptInfoGetDeptIDByDeptName("质检部"));
            Assert.Equal(before + 1, SysDeptInfos.SysDeptInfoGetList().Rows.Count);
            Assert.Equal("质检部", SysDeptInfos.SysDeptInfoGetByDeptID(dept).DeptName);

            int category = EquipCategorys.EquipCategoryGeCategoryIDByCategoryName("量具");
            Assert.Equal(category, EquipCategorys.EquipCategoryGeCategoryIDByCategoryName("量具"));
            // Categories created by name lookup get a fixed remark.
            Assert.Equal("导入分类", EquipCategorys.EquipCategoryGetByCategoryID(category).Remark);

            // Units behave the same: the repeated lookup returns the same ID and adds no row.
            int box = InvGoodsUnits.InvGoodsUnitGetByUnitIDByUnitName("箱");
            DataTable units = InvGoodsUnits.InvGoodsUnitGetList();
            Assert.Equal("箱", InvGoodsUnits.InvGoodsUnitGetByGoodsUnitID(box).GoodsUnitName);
            Assert.Equal(box, InvGoodsUnits.InvGoodsUnitGetByUnitIDByUnitName("箱"));
            Assert.Equal(units.Rows.Count, InvGoodsUnits.InvGoodsUnitGetList().Rows.Count);
        }

        /// <summary>
        /// Three units are added in order. Page 2 of size 2 starts at the third row of the full
        /// list, so both lists use the same order.
        /// </summary>
        [Fact]
        public void J04_GoodsUnits()
        {
            InvGoodsUnits.InvGoodsUnitInsert("个", "");
            int tai = InvGoodsUnits.InvGoodsUnitInsert("台", "机器");
            InvGoodsUnits.InvGoodsUnitInsert("套", "");
            DataTable all = InvGoodsUnits.InvGoodsUnitGetList();
            Assert.Equal("机器", InvGoodsUnits.InvGoodsUnitGetByGoodsUnitID(tai).Remark);

            InvGoodsUnits.InvGoodsUnitUpdate(tai, "台套", "改");
            Assert.Equal("台套", InvGoodsUnits.InvGoodsUnitGetByGoodsUnitID(tai).GoodsUnitName);

            int rowCount;
            InvGoodsUnitList page2 = InvGoodsUnits.InvGoodsUnitGetList(out rowCount, 2, 2);
            Assert.Equal(all.Rows.Count, rowCount);
            Assert.Equal(all.Rows[2]["GoodsUnitID"], page2[0].GoodsUnitID);

            // Sorted by name descending and filtered by keyword; cell 0 holds the renamed unit
            // name.
            string json = InvGoodsUnits.InvGoodsUnitGetListForJson(out rowCount, 1, 10, "GoodsUnitName", "DESC", "台");
            Assert.Equal(1, rowCount);
            JsonElement row = JsonDocument.Parse(json).RootElement.GetProperty("rows")[0];
            Assert.Equal(tai.ToString(), row.GetProperty("id").GetString());
            Assert.Equal("台套", row.GetProperty("cell")[0].GetString());

            InvGoodsUnits.InvGoodsUnitDelete(tai);
            Assert.Null(InvGoodsUnits.InvGoodsUnitGetByGoodsUnitID(tai));
        }

        /// <summary>
        /// GetDefaultSortID creates the root sort on first use and returns the same one afterwards;
        /// the list stays at one row.
        /// </summary>
        [Fact]
        public void J05_ProductSorts()
        {
            int root = ProductSorts.GetDefaultSortID();
            ProductSortObject created = Assert.Single(ProductSorts.ProductSortGetByParentID(0));
            Assert.Equal(created.SortID, root);
            Assert.Equal("默认分类", created.SortName);
            Assert.Equal("系统生成", created.Remark);
            root = ProductSorts.GetDefaultSortID();
            Assert.Equal(created.SortID, root);
            Assert.Single(ProductSorts.ProductSortGetList());

            // ProductSortGetForFinishedProduct returns the sorts whose parent is 7. One sort is
            // placed there now and a second one is moved there below.
            ProductSorts.ProductSortInsert(7, "成品甲", 1, 2, "");
            ProductSorts.ProductSortInsert(root, "原料", 2, 2, "");
            int finished = ProductSorts.ProductSortGeSortIDBySortName("成品甲");
            int material = ProductSorts.ProductSortGeSortIDBySortName("原料");
            Assert.Equal(0, ProductSorts.ProductSortGeSortIDBySortName("没有"));
            Assert.Equal("成品甲", Assert.Single(ProductSorts.ProductSortGetForFinishedProduct()).SortName);
            Assert.Equal(material, Assert.Single(ProductSorts.ProductSortGetByParentID(root)).SortID);
            Assert.Equal(2, ProductSorts.ProductSortGetListForClient(2).Rows.Count);

            ProductSorts.ProductSortUpdate(material, "原材料", "M1", "改");
            ProductSortObject renamed = ProductSorts.ProductSortGeBySortID(material);
            Assert.Equal("原材料", renamed.SortName);
            Assert.Equal("M1", renamed.SortCode);

            // ProductSortUpdateParentID returns the sort's own ID rather than a row count.
            Assert.Equal(material, ProductSorts.ProductSortUpdateParentID(material, 7));
            Assert.Equal(2, ProductSorts.ProductSortGetForFinishedProduct().Count);

            Assert.Equal(1, ProductSorts.ProductSortDelete(finished));
            Assert.Null(ProductSorts.ProductSortGeBySortID(finished));
            // The root and the moved sort remain after the delete.
            Assert.Equal(2, ProductSorts.ProductSortGetList().Count);
        }

        /// <summary>
        /// GetNewID returns the last inserted department, and a name lookup that finds nothing
        /// returns null.
        /// </summary>
        [Fact]
        public void J06_Departments()
        {
            int first = SysDeptInfos.SysDeptInfoInsert("办公室", "D01", 0, "");
            Assert.Equal(first, SysDeptInfos.GetNewID());
            int second = SysDeptInfos.SysDeptInfoInsert("生产部", "D02", first, "车间");
            int third = SysDeptInfos.SysDeptInfoInsert("生产二部", "D03", first, "");
            Assert.Equal(second, SysDeptInfos.SysDeptInfoGeByDeptName("生产部").DeptID);
            Assert.Null(SysDeptInfos.SysDeptInfoGeByDeptName("无此部门"));

            SysDeptInfos.SysDeptInfoUpdate(second, "生产一部", "D02", first, "改");
            Assert.Equal("生产一部", SysDeptInfos.SysDeptInfoGetByDeptID(second).DeptName);

            int total = SysDeptInfos.SysDeptInfoGetList().Rows.Count;
            int rowCount;
            // Page 2 of size 2 begins with the third department inserted.
            SysDeptInfoList page = SysDeptInfos.SysDeptInfoGetList(out rowCount, 2, 2);
            Assert.Equal(total, rowCount);
            Assert.Equal(third, page[0].DeptID);

            // The sort direction is lower case. DeptCode descending puts D03 ahead of D02, and
            // with one row per page total and records both equal 2.
            string json = SysDeptInfos.SysDeptInfoGetListForJson(out rowCount, 1, 1, "DeptCode", "desc", "生产");
            JsonElement root = JsonDocument.Parse(json).RootElement;
            Assert.Equal(2, rowCount);
            Assert.Equal(2, root.GetProperty("total").GetInt32());
            Assert.Equal(2, root.GetProperty("records").GetInt32());
            Assert.Equal(third.ToString(), root.GetProperty("rows")[0].GetProperty("id").GetString());

            SysDeptInfos.SysDeptInfoDelete(third);
            Assert.Null(SysDeptInfos.SysDeptInfoGetByDeptID(third));
        }

        /// <summary>
        /// FieldCustomInsert sets OrderNum to the new CustomID. The one-argument overload copies
        /// every FieldCustomDefault row into group 2 and returns the copied count.
        /// </summary>
        [Fact]
        public void J08_FieldCaptions()
        {
            int id = FieldCustoms.FieldCustomInsert(1, 99, "CustomField3", "自定义3", "颜色", "红,绿");
            FieldCustomObject fco = FieldCustoms.FieldCustomGeByCustomID(id);
            Assert.Equal("颜色", fco.FieldCustomTitle);
            Assert.Equal(id, fco.OrderNum);

            DataTable defaults = ExecuteQuery("Select * From FieldCustomDefault");
            Assert.Equal(defaults.Rows.Count, FieldCustoms.FieldCustomInsert(2));
            FieldCustomList all = FieldCustoms.FieldCustomGetList();
            Assert.Equal(defaults.Rows.Count + 1, all.Count);
            FieldCustomObject copied = all.Single(f => f.GroupID == 2 && f.FieldName == "ProductName");
            Assert.Equal("产品名称", copied.FieldCustomTitle);
            Assert.True(all.All(f => f.OrderNum == f.CustomID));

            // Update sets OrderNum to 0. The parameterless FieldCustomUpdateOrderNum restores
            // OrderNum to CustomID. The two-argument overload sets an explicit value, and -5 puts
            // the field first in both ordered lists.
            FieldCustoms.FieldCustomUpdate(id, 1, "色彩", "", 3, 0, "备注");
            Assert.Equal(0, FieldCustoms.FieldCustomGeByCustomID(id).OrderNum);
            Assert.Equal(1, FieldCustoms.FieldCustomUpdateOrderNum());
            Assert.Equal(id, FieldCustoms.FieldCustomGeByCustomID(id).OrderNum);
            FieldCustoms.FieldCustomUpdateOrderNum(id, -5);
            Assert.Equal(id, FieldCustoms.FieldCustomGetList()[0].CustomID);
            Assert.Equal(id, (int)FieldCustoms.FieldCustomGetListForClient().Rows[0]["CustomID"]);

            // The visible list holds the visible defaults plus the custom field.
            int visible = defaults.Rows.Cast<DataRow>().Count(r => (int)r["IsVisible"] == 1);
            Assert.Equal(visible + 1, FieldCustoms.FieldCustomGetListForVisible().Rows.Count);

            FieldCustoms.FieldCustomDelete(id);
            Assert.Null(FieldCustoms.FieldCustomGeByCustomID(id));
        }

        /// <summary>
        /// Templates are keyed by three numbers. An unnamed insert gets a fixed prefix followed by
        /// fourteen digits.
        /// </summary>
        [Fact]
        public void J09_PrintTemplates()
        {
            Assert.Equal(1, ReportLists.ReportListInsert(4, 1, 2, 9, "<a/>"));
            ReportLists.ReportListInsert(4, 1, 2, 9, "<b/>");
            ReportLists.ReportListInsert(4, 1, 3, 9, "<c/>");
            ReportListList all = ReportLists.ReportListGetList();
            Assert.Equal(3, all.Count);
            Assert.Matches("^未命名\\d{14}$", all[0].ReportName);

            // There is no default until one is set. ClearDefault resets every template with the
            // key and returns 2, the count for 4, 1, 2; then a different one is made default.
            Assert.Null(ReportLists.ReportListGetByDefault(4, 1, 2));
            ReportLists.ReportListSetDefault(all[0].ReportID);
            Assert.Equal(2, ReportLists.ReportListClearDefault(4, 1, 2));
            ReportLists.ReportListSetDefault(all[1].ReportID);
            Assert.Equal("<b/>", ReportLists.ReportListGetByDefault(4, 1, 2).ReportContent);

            Assert.Equal(1, ReportLists.ReportListUpdate(all[1].ReportID, "发货单", 12, "默认"));
            Assert.Equal(1, ReportLists.ReportListUpdateContent(all[1].ReportID, "<d/>"));
            ReportListObject updated = ReportLists.ReportListGetByReportID(all[1].ReportID);
            Assert.Equal("发货单", updated.ReportName);
            Assert.Equal(12, updated.PrintRowCount);
            Assert.Equal("<d/>", updated.ReportContent);

            // The keyed client list has two rows and omits ReportContent; without arguments it
            // returns all three.
            DataTable client = ReportLists.ReportListGetListForClient(4, 1, 2);
            Assert.Equal(2, client.Rows.Count);
            Assert.False(client.Columns.Contains("ReportContent"));
            Assert.Equal(3, ReportLists.ReportListGetListForClient().Rows.Count);

            int rowCount;
            // Page 2 of size 2 holds only the third template.
            ReportListList page = ReportLists.ReportListGetList(out rowCount, 2, 2);
            Assert.Equal(3, rowCount);
            Assert.Equal(all[2].ReportID, Assert.Single(page).ReportID);

            string json = ReportLists.ReportListGetListForJson(out rowCount, 1, 10, "ReportName", "ASC", "发货");
            JsonElement root = JsonDocument.Parse(json).RootElement;
            Assert.Equal(1, rowCount);
            Assert.Equal(1, root.GetProperty("records").GetInt32());
            Assert.Equal(all[1].ReportID.ToString(), root.GetProperty("rows")[0].GetProperty("id").GetString());
            // An empty keyword does not filter, so rowCount is 3.
            ReportLists.ReportListGetListForJson(out rowCount, 1, 10, "ReportID", "ASC", "");
            Assert.Equal(3, rowCount);

            Assert.Equal(1, ReportLists.ReportListDelete(all[0].ReportID));
            Assert.Null(ReportLists.ReportListGetByReportID(all[0].ReportID));
        }

        /// <summary>
        /// GetDefaultCategoryID creates the root category on first use and then reuses it.
        /// </summary>
        [Fact]
        public void J14_EquipmentCategories()
        {
            int root = EquipCategorys.GetDefaultCategoryID();
            Assert.Equal("默认分类", EquipCategorys.EquipCategoryGetByCategoryID(root).CategoryName);
            Assert.Equal(root, EquipCategorys.GetDefaultCategoryID());
            Assert.Single(EquipCategorys.EquipCategoryGetByParentID(0));

            int child = EquipCategorys.EquipCategoryInsert(root, "卡尺", 1, "");
            Assert.Equal(child, EquipCategorys.GetNewID());
            Assert.Equal(child, EquipCategorys.EquipCategoryGeCategoryIDByCategoryName("卡尺"));
            Assert.Equal(child, Assert.Single(EquipCategorys.EquipCategoryGetByParentID(root)).CategoryID);

            EquipCategorys.EquipCategoryUpdate(child, "游标卡尺", "K1", "改");
            EquipCategoryObject updated = EquipCategorys.EquipCategoryGetByCategoryID(child);
            Assert.Equal("游标卡尺", updated.CategoryName);
            Assert.Equal("K1", updated.CategoryCode);

            // Moving the child to the top level leaves two root categories, which every list below
            // reports.
            Assert.Equal(0, EquipCategorys.EquipCategoryUpdateParentID(child, 0));
            Assert.Equal(2, EquipCategorys.EquipCategoryGetByParentID(0).Count);
            Assert.Equal(2, EquipCategorys.EquipCategoryGet().Count);
            Assert.Equal(2, EquipCategorys.EquipCategoryGetList().Rows.Count);

            Assert.Equal(1, EquipCategorys.EquipCategoryDelete(child));
            Assert.Null(EquipCategorys.EquipCategoryGetByCategoryID(child));
        }

        /// <summary>
        /// Status 4 is a seeded status with the scrapped name, the same value scrap approval sets
        /// on equipment. Unknown or blank names return 0.
        /// </summary>
        [Fact]
        public void J15_EquipmentStatuses()
        {
            EquipStatusObject scrapped = EquipStatuss.EquipStatusGetByStatusID(4);
            Assert.Equal("报废", scrapped.StatusName);
            Assert.Equal(4, EquipStatuss.EquipStatusGetStatusIDByStatusName("报废"));
            Assert.Equal(0, EquipStatuss.EquipStatusGetStatusIDByStatusName("不存在"));
            Assert.Equal(0, EquipStatuss.EquipStatusGetStatusIDByStatusName(" "));
            int count = EquipStatuss.EquipStatusGet().Count;

            int id = EquipStatuss.EquipStatusInsert(0, "借出", 5, "");
            Assert.Equal(id, EquipStatuss.GetNewID());
            Assert.Equal(count + 1, EquipStatuss.EquipStatusGetList().Rows.Count);
            EquipStatuss.EquipStatusUpdate(id, "出借", "S5", "改");
            Assert.Equal(id, EquipStatuss.EquipStatusGetStatusIDByStatusName("出借"));
            // An equipment row using the new status shows its renamed name, so StatusName is
            // joined at read time.
            EquipInfoObject lent = new EquipInfoObject();
            lent.Status = id;
            EquipInfos.EquipInfoAdd(lent);
            Assert.Equal("出借", EquipInfos.EquipInfoGetByEquipID((int)ExecuteQuery("Select Max(EquipID) As ID From EquipInfo").Rows[0]["ID"]).StatusName);
            // UpdateParentID returns 1, and the status then reads back with parent 1.
            Assert.Equal(1, EquipStatuss.EquipStatusUpdateParentID(id, 1));
            Assert.Equal(1, EquipStatuss.EquipStatusGetByStatusID(id).ParentStatusID);

            Assert.Equal(1, EquipStatuss.EquipStatusDelete(id));
            Assert.Null(EquipStatuss.EquipStatusGetByStatusID(id));
        }
    }
}
