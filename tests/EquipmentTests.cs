/*
 * Exercises the equipment data layer against a database: registering equipment, attaching files
 * and images, and running transfer, repair and scrap documents through their status workflows.
 * Each test seeds rows through the DAC's own insert methods. Where a state cannot be reached that
 * way, it uses the inherited ExecuteSql and ExecuteQuery helpers instead, then reads the rows back
 * through the detail, list and paging methods. AddEquip and Column are shared by all tests.
 * Several assertions expect fixed identity values and row totals, so they assume each test starts
 * with empty equipment tables.
 */
using System;
using System.Data;
using System.Linq;
using IxsaZo.Portal.BizEntities;
using Xunit;

namespace IxsaZo.Portal.DAC.Tests
{
    public class EquipmentTests : DatabaseTest
    {
        /// <summary>
        /// Builds a record whose code is the name prefixed with "E-", with status 1 and a fixed
        /// price and purchase date. The ID is read back as Max(EquipID) rather than taken from
        /// EquipInfoAdd. It is correct only while identities grow and nothing else inserts between
        /// the two calls.
        /// </summary>
        private static int AddEquip(string name, int categoryID, int deptID, string user)
        {
            EquipInfoObject eio = new EquipInfoObject();
            eio.EquipName = name;
            eio.EquipCode = "E-" + name;
            eio.CategoryID = categoryID;
            eio.DeptID = deptID;
            eio.EquipUser = user;
            eio.Status = 1;
            eio.BuyPrice = 1234.56m;
            eio.BuyDate = new DateTime(2024, 3, 1);
            EquipInfos.EquipInfoAdd(eio);
            return (int)ExecuteQuery("Select Max(EquipID) As ID From EquipInfo").Rows[0]["ID"];
        }

        /// <summary>
        /// Converts each value of the named column with Convert.ToInt32, so any numeric column type
        /// works. The array keeps row order, so comparisons check both membership and sort order. A
        /// DBNull value makes the conversion throw.
        /// </summary>
        private static int[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[column])).ToArray();
        }

        /// <summary>
        /// Covers the register: name joins on read-back, the category, department and keyword
        /// filters, the print table, the department change and deletion.
        /// </summary>
        [Fact]
        public void J16_EquipmentRegister()
        {
            // This name lookup acts as get-or-create: the vendor does not exist yet, and the call
            // still returns a usable ID.
            int vendor = VendorInfos.VendorInfoGetVendorIDByVendorName("上海量仪");
            int dept = SysDeptInfos.SysDeptInfoInsert("计量室", "", 0, "");
            int category = EquipCategorys.EquipCategoryInsert(0, "量具", 1, "");
            int id = AddEquip("千分尺", category, dept, "张三");
            // Category 0 marks an item with no category. It is the only row that the -99 filter
            // below returns.
            int loose = AddEquip("游标卡尺", 0, dept, "李四");

            // The record is re-read before editing so that EquipInfoEdit writes back every stored
            // field, not only the two changed here. The edit returns the affected row count, 1.
            EquipInfoObject eio = EquipInfos.EquipInfoGetByEquipID(id);
            eio.VendorID = vendor;
            eio.Weight = 0.25m;
            Assert.Equal(1, EquipInfos.EquipInfoEdit(eio));
            // The second read checks that vendor, department, category and status names are joined
            // in. Both decimals must round-trip exactly. An unset UseDate must come back as
            // DateTime.MinValue, not null.
            eio = EquipInfos.EquipInfoGetByEquipID(id);
            Assert.Equal("上海量仪", eio.VendorName);
            Assert.Equal("计量室", eio.DeptName);
            Assert.Equal("量具", eio.CategoryName);
            Assert.Equal("在用", eio.StatusName);
            Assert.Equal(1234.56m, eio.BuyPrice);
            Assert.Equal(0.25m, eio.Weight);
            Assert.Equal(new DateTime(2024, 3, 1), eio.BuyDate);
            Assert.Equal(DateTime.MinValue, eio.UseDate);

            // Category filter as exercised: a positive ID matches that category, -99 matches only
            // uncategorized items, and 0 means no filter. Rows are ordered by ascending EquipID,
            // so id comes before loose.
            Assert.Equal(new[] { id }, Column(EquipInfos.EquipInfoGetList(category, ""), "EquipID"));
            Assert.Equal(new[] { loose }, Column(EquipInfos.EquipInfoGetList(-99, ""), "EquipID"));
            Assert.Equal(new[] { id, loose }, Column(EquipInfos.EquipInfoGetList(0, ""), "EquipID"));
            // The keyword narrows by name, and only the second item's name contains the fragment.
            Assert.Equal(new[] { loose }, Column(EquipInfos.EquipInfoGetList(0, "游标"), "EquipID"));
            Assert.Equal(new[] { id, loose }, Column(EquipInfos.EquipInfoGetListByDeptID(dept, ""), "EquipID"));

            // The IDs arrive as one comma-separated string that includes spaces and a non-numeric
            // token; both are tolerated. Rows come back in EquipID order, not in input order:
            // loose is listed first in the input but id is first in the output.
            DataTable print = EquipInfos.EquipInfoGetForPrint(loose + ", x," + id);
            // The print table has a fixed table name and these localized headers in exactly this
            // order.
            Assert.Equal("详情", print.TableName);
            Assert.Equal(new[] { "设备ID", "设备名称", "设备编码", "设备型号", "供应商", "使用部门", "购买日期", "使用人", "设备状态" },
                print.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray());
            Assert.Equal(new[] { id, loose }, Column(print, "设备ID"));
            // Row 0 is id, the only item that was given a vendor.
            Assert.Equal("上海量仪", print.Rows[0]["供应商"]);

            // Moving loose to a new department also replaces its user. The keyword "E-" then
            // matches through EquipCode, because AddEquip prefixes every code with it.
            int other = SysDeptInfos.SysDeptInfoInsert("车间", "", 0, "");
            Assert.Equal(1, EquipInfos.EquipInfoUpdateDept(loose, other, "王五"));
            Assert.Equal("王五", EquipInfos.EquipInfoGetByEquipID(loose).EquipUser);
            Assert.Equal(new[] { loose }, Column(EquipInfos.EquipInfoGetListByDeptID(other, "E-"), "EquipID"));

            // After a delete, the lookup returns null rather than throwing.
            Assert.Equal(1, EquipInfos.EquipInfoDelete(loose));
            Assert.Null(EquipInfos.EquipInfoGetByEquipID(loose));
        }

        /// <summary>
        /// Import turns vendor, department, category and status names into IDs, creating missing
        /// entries. It skips rows whose EquipName is blank after trimming and returns the number of
        /// rows added.
        /// </summary>
        [Fact]
        public void EquipmentImportTurnsNamesIntoIDs()
        {
            // The vendor exists before import, so the first row must reuse its ID instead of
            // adding a duplicate.
            int known = VendorInfos.VendorInfoGetVendorIDByVendorName("老供应商");
            DataTable table = new DataTable();
            // Every column is a string column, so price and date must be parsed from text by the
            // import.
            foreach (string column in new[] { "EquipName", "EquipCode", "VendorName", "DeptName", "CategoryName", "StatusName", "BuyPrice", "BuyDate" })
                table.Columns.Add(column);
            table.Rows.Add("压力表", "P1", "老供应商", "锅炉房", "仪表", "维修", "88.5", "2023-05-06");
            // Empty category, status, price and date text must leave those fields at 0 or default
            // rather than fail the row.
            table.Rows.Add("温度计", "T1", "新供应商", "锅炉房", "", "", "", "");
            // A whitespace-only name skips the row, so its vendor is never created; the vendor
            // total of 2 below depends on that.
            table.Rows.Add(" ", "X", "被跳过", "", "", "", "", "");
            Assert.Equal(2, EquipInfos.EquipInfoImport(table));

            DataTable all = EquipInfos.EquipInfoGetList(0, "");
            Assert.Equal(2, all.Rows.Count);
            EquipInfoObject first = EquipInfos.EquipInfoGetByEquipID((int)all.Rows[0]["EquipID"]);
            Assert.Equal(known, first.VendorID);
            Assert.Equal("锅炉房", first.DeptName);
            Assert.Equal("仪表", first.CategoryName);
            // The status name is resolved through the status table; the first row's name maps to
            // 3.
            Assert.Equal(3, first.Status);
            Assert.Equal(88.5m, first.BuyPrice);
            Assert.Equal(new DateTime(2023, 5, 6), first.BuyDate);
            EquipInfoObject second = EquipInfos.EquipInfoGetByEquipID((int)all.Rows[1]["EquipID"]);
            Assert.Equal("新供应商", second.VendorName);
            // Both rows name the same department, so the second reuses the ID created for the
            // first rather than adding another.
            Assert.Equal(first.DeptID, second.DeptID);
            Assert.Equal(0, second.CategoryID);
            Assert.Equal(0, second.Status);
            // A whitespace-only vendor name yields 0 and creates nothing.
            Assert.Equal(0, VendorInfos.VendorInfoGetVendorIDByVendorName(" "));
            Assert.Equal(2, VendorInfos.VenderInfoGetList("").Rows.Count);
        }

        /// <summary>
        /// Files and images each go through add, list, get, edit and delete, keyed by EquipID.
        /// </summary>
        [Fact]
        public void J17_EquipmentFilesAndImages()
        {
            // The user exists so that the file list can join in a UserName.
            int user = UserInfos.UserInfoInsert("li", "", "", "李工", 0, "");
            // Department and category are 0; attachments need neither.
            int equip = AddEquip("天平", 0, 0, "");
            EquipFileObject file = new EquipFileObject();
            file.EquipID = equip;
            file.FileTitle = "说明书";
            file.FileContent = "manual.pdf";
            file.UserID = user;
            // A time of day is set so the round trip proves AddDate keeps hours and minutes, not
            // only the date.
            file.AddDate = new DateTime(2024, 6, 1, 8, 30, 0);
            Assert.Equal(1, EquipFiles.EquipFileAdd(file));
            DataTable files = EquipFiles.EquipFileGetListByEquipID(equip);
            Assert.Equal("李工", files.Rows[0]["UserName"]);
            // EquipFileAdd's result is asserted as 1, an affected count, so the new FileID is
            // taken from the list.
            int fileID = (int)files.Rows[0]["FileID"];
            file = EquipFiles.EquipFileGetByFileID(fileID);
            Assert.Equal(new DateTime(2024, 6, 1, 8, 30, 0), file.AddDate);
            // Both fields are changed, but the expectations below show EquipFileEdit stores Remark
            // and leaves FileTitle as it was.
            file.Remark = "第二版";
            file.FileTitle = "不改";
            Assert.Equal(1, EquipFiles.EquipFileEdit(file));
            Assert.Equal("第二版", EquipFiles.EquipFileGetByFileID(fileID).Remark);
            Assert.Equal("说明书", EquipFiles.EquipFileGetByFileID(fileID).FileTitle);
            Assert.Equal(1, EquipFiles.EquipFileDelete(fileID));
            Assert.Null(EquipFiles.EquipFileGetByFileID(fileID));

            EquipImageObject image = new EquipImageObject();
            image.EquipID = equip;
            image.ImageTitle = "正面";
            image.Photo = "front.jpg";
            // Unlike file editing, image editing does store a new title.
            Assert.Equal(1, EquipImages.EquipImageAdd(image));
            int imageID = (int)EquipImages.EquipImageGetListByEquipID(equip).Rows[0]["ImageID"];
            image = EquipImages.EquipImageGetByImageID(imageID);
            image.ImageTitle = "侧面";
            image.Remark = "新图";
            Assert.Equal(1, EquipImages.EquipImageEdit(image));
            Assert.Equal("侧面", EquipImages.EquipImageGetByImageID(imageID).ImageTitle);
            // The neighbouring EquipID gets an empty table, so the list filters by exact ID.
            Assert.Empty(EquipImages.EquipImageGetListByEquipID(equip + 1).Rows);
            Assert.Equal(1, EquipImages.EquipImageDelete(imageID));
            Assert.Null(EquipImages.EquipImageGetByImageID(imageID));
        }

        /// <summary>
        /// Runs a transfer through draft (1), submitted (2), returned to draft (1) and approved
        /// (9). Approval writes each detail line's destination department and new user onto the
        /// equipment.
        /// </summary>
        [Fact]
        public void J18_EquipmentTransfers()
        {
            int from = SysDeptInfos.SysDeptInfoInsert("一车间", "", 0, "");
            int to = SysDeptInfos.SysDeptInfoInsert("二车间", "", 0, "");
            int drill = AddEquip("钻床", 0, from, "甲");
            int lathe = AddEquip("车床", 0, from, "乙");

            // The transfer starts with source and destination both set to the first department and
            // is edited afterwards. Approval must therefore use the edited destination.
            EquipMoveObject move = new EquipMoveObject();
            move.MoveTitle = "调拨";
            move.SourceDeptID = from;
            move.DestDeptID = from;
            move.MoveDate = new DateTime(2024, 7, 1);
            // EquipMoveAdd returns the new MoveID, and a new document starts at status 1.
            int moveID = EquipMoves.EquipMoveAdd(move);
            Assert.Equal(1, EquipMoves.EquipMoveGetByMoveID(moveID).Status);
            move = EquipMoves.EquipMoveGetByMoveID(moveID);
            move.DestDeptID = to;
            move.MoveTitle = "车床调拨";
            Assert.Equal(1, EquipMoves.EquipMoveEdit(move));

            // Detail lines are saved from a table. DetailID 0 adds a line, and an existing
            // DetailID updates that line.
            DataTable lines = new DataTable();
            lines.Columns.Add("DetailID");
            lines.Columns.Add("EquipID");
            lines.Columns.Add("NewEquipUser");
            lines.Columns.Add("Remark");
            lines.Rows.Add(0, drill, "丙", "");
            lines.Rows.Add(0, lathe, "丁", "");
            // The batch returns 1 even though it added two lines.
            Assert.Equal(1, EquipMoveDetails.EquipMoveDetailEdit(moveID, lines));
            EquipMoveDetailList details = EquipMoveDetails.EquipMoveDetailGetListByMoveID2(moveID);
            Assert.Equal(new[] { "钻床", "车床" }, details.Select(d => d.EquipName).ToArray());
            // The table now holds only the lathe line under its existing DetailID, so only that
            // line changes. The drill line stays, as the three-row count below shows.
            lines.Rows.Clear();
            lines.Rows.Add(details[1].DetailID, lathe, "戊", "改");
            EquipMoveDetails.EquipMoveDetailEdit(moveID, lines);
            Assert.Equal("戊", EquipMoveDetails.EquipMoveDetailGetByDetailID(details[1].DetailID).NewEquipUser);

            // A line added directly becomes the third row. It is edited and deleted again, so
            // approval sees only the two batch lines.
            EquipMoveDetailObject extra = new EquipMoveDetailObject();
            extra.MoveID = moveID;
            extra.EquipID = drill;
            Assert.Equal(1, EquipMoveDetails.EquipMoveDetailAdd(extra));
            DataTable listed = EquipMoveDetails.EquipMoveDetailGetListByMoveID(moveID);
            Assert.Equal(3, listed.Rows.Count);
            int extraID = (int)listed.Rows[2]["DetailID"];
            extra = EquipMoveDetails.EquipMoveDetailGetByDetailID(extraID);
            extra.Remark = "多余";
            Assert.Equal(1, EquipMoveDetails.EquipMoveDetailEdit(extra));
            Assert.Equal(1, EquipMoveDetails.EquipMoveDetailDelete(extraID));

            // Submit and Return only flip the status between 2 and 1. The lathe's transfer history
            // stays empty because nothing is approved yet.
            Assert.Equal(1, EquipMoves.EquipMoveSubmit(moveID));
            Assert.Equal(2, EquipMoves.EquipMoveGetByMoveID(moveID).Status);
            Assert.Equal(1, EquipMoves.EquipMoveReturn(moveID));
            Assert.Equal(1, EquipMoves.EquipMoveGetByMoveID(moveID).Status);
            Assert.Empty(EquipMoves.EquipMoveGetListByEquipID(lathe).Rows);

            EquipMoves.EquipMoveSubmit(moveID);
            // Exam sets status 9 and stores the opinion text. The lathe takes the edited
            // destination and its edited user; the drill keeps the user from its original line.
            Assert.Equal(1, EquipMoves.EquipMoveExam(moveID, 5, "同意"));
            EquipMoveObject approved = EquipMoves.EquipMoveGetByMoveID(moveID);
            Assert.Equal(9, approved.Status);
            Assert.Equal("同意", approved.ExamIdea);
            EquipInfoObject moved = EquipInfos.EquipInfoGetByEquipID(lathe);
            Assert.Equal(to, moved.DeptID);
            Assert.Equal("戊", moved.EquipUser);
            Assert.Equal("丙", EquipInfos.EquipInfoGetByEquipID(drill).EquipUser);

            // Status filter 9 plus a title keyword finds the one approved document with joined
            // department and status names. No document is left at status 2.
            DataRow row = EquipMoves.EquipMoveGetList(9, "车床").Rows.Cast<DataRow>().Single();
            Assert.Equal("一车间", row["SourceDeptName"]);
            Assert.Equal("二车间", row["DestDeptName"]);
            Assert.Equal("已审批", row["StatusName"]);
            Assert.Empty(EquipMoves.EquipMoveGetList(2, "").Rows);
            Assert.Single(EquipMoves.EquipMoveGetListByEquipID(lathe).Rows);
            // EquipMoveGetDetail treats 0 and empty arguments as no filter. Both lines match the
            // departments and the title keyword, while an EquipID alone returns just that item's
            // line.
            Assert.Equal(new[] { "钻床", "车床" }, EquipMoves.EquipMoveGetDetail(0, from, to, "调拨").Rows.Cast<DataRow>().Select(r => (string)r["EquipName"]).ToArray());
            Assert.Single(EquipMoves.EquipMoveGetDetail(lathe, 0, 0, "").Rows);
            // The edited move object is added again as a second document and approved. It gets the
            // higher ID, and the paged list puts the newest ID first: page 1 of size 1 is later,
            // page 2 is moveID.
            int later = EquipMoves.EquipMoveAdd(move);
            EquipMoves.EquipMoveSubmit(later);
            EquipMoves.EquipMoveExam(later, 5, "同意");
            int rowCount;
            Assert.Equal(later, EquipMoves.EquipMoveGetList(out rowCount, 1, 1, 0, 0, "").Rows[0]["MoveID"]);
            Assert.Equal(moveID, EquipMoves.EquipMoveGetList(out rowCount, 2, 1, 0, 0, "").Rows[0]["MoveID"]);
            // Filtering by equipment, destination and keyword leaves one row, and rowCount reports
            // the filtered total, 1.
            DataRow paged = EquipMoves.EquipMoveGetList(out rowCount, 1, 10, lathe, to, "车床").Rows.Cast<DataRow>().Single();
            Assert.Equal(moveID, paged["MoveID"]);
            Assert.Equal("二车间", paged["DestDeptName"]);
            Assert.Equal(1, rowCount);

            // Deleting the document removes its detail lines too.
            Assert.Equal(1, EquipMoves.EquipMoveDelete(moveID));
            Assert.Null(EquipMoves.EquipMoveGetByMoveID(moveID));
            Assert.Empty(EquipMoveDetails.EquipMoveDetailGetListByMoveID(moveID).Rows);
        }

        /// <summary>
        /// Repairs go from draft (1) to submitted (2) to processed (9). Only processed repairs
        /// appear in an item's history.
        /// </summary>
        [Fact]
        public void J19_Repairs()
        {
            int dept = SysDeptInfos.SysDeptInfoInsert("机修", "", 0, "");
            int equip = AddEquip("磨床", 0, dept, "");
            EquipRepairObject repair = new EquipRepairObject();
            repair.EquipID = equip;
            repair.DeptID = dept;
            repair.Status = 1;
            repair.EquipPart = "主轴";
            repair.Symptom = "异响";
            repair.RepairDate = new DateTime(2024, 8, 2);
            Assert.Equal(1, EquipRepairs.EquipRepairAdd(repair));
            // EquipRepairAdd returns a count, so the new RepairID comes from the status-1 list,
            // where it is the only row.
            int repairID = (int)EquipRepairs.EquipRepairGetList(1, "").Rows[0]["RepairID"];
            repair = EquipRepairs.EquipRepairGetByRepairID(repairID);
            Assert.Equal("磨床", repair.EquipName);
            Assert.Equal("未提交", repair.StatusName);
            repair.Repairman = "钳工";
            // Edit rewrites the whole record, which was re-read above, and returns 1.
            Assert.Equal(1, EquipRepairs.EquipRepairEdit(repair));

            Assert.Equal(1, EquipRepairs.EquipRepairSubmit(repairID));
            Assert.Equal(2, EquipRepairs.EquipRepairGetByRepairID(repairID).Status);
            // A submitted repair is not yet in the per-equipment history.
            Assert.Empty(EquipRepairs.EquipRepairGetListByEquipID(equip).Rows);
            // One call records cause, treatment, result and handler fields and moves the status to
            // 9.
            Assert.Equal(1, EquipRepairs.EquipRepairProcess(repairID, "轴承磨损", "更换", "修复", "无", "王师傅", "已修"));
            repair = EquipRepairs.EquipRepairGetByRepairID(repairID);
            Assert.Equal(9, repair.Status);
            Assert.Equal("轴承磨损", repair.CauseOfFailure);
            Assert.Equal("王师傅", repair.ProcessingMan);
            Assert.Single(EquipRepairs.EquipRepairGetListByEquipID(equip).Rows);
            // The keyword matches the joined equipment name.
            Assert.Single(EquipRepairs.EquipRepairGetList(9, "磨").Rows);

            int rowCount;
            // In the paged list the keyword also matches the recorded cause of failure. Equipment
            // and department filters narrow the result to the single row.
            DataTable page = EquipRepairs.EquipRepairGetList(out rowCount, 1, 10, equip, dept, "轴承");
            Assert.Equal(1, rowCount);
            Assert.Equal("磨床", page.Rows[0]["EquipName"]);

            Assert.Equal(1, EquipRepairs.EquipRepairDelete(repairID));
            Assert.Null(EquipRepairs.EquipRepairGetByRepairID(repairID));
        }

        /// <summary>
        /// Scrapping follows the submit, return and exam cycle. Approval also sets the equipment's
        /// own status to 4, whose joined name is the scrapped status.
        /// </summary>
        [Fact]
        public void J20_Scrapping()
        {
            int equip = AddEquip("烘箱", 0, 0, "");
            EquipScrapObject scrap = new EquipScrapObject();
            scrap.EquipID = equip;
            scrap.Status = 1;
            scrap.ScrapTitle = "烘箱报废";
            Assert.Equal(1, EquipScraps.EquipScrapAdd(scrap));
            int scrapID = (int)EquipScraps.EquipScrapGetList(0, "烘箱").Rows[0]["ScrapID"];
            scrap = EquipScraps.EquipScrapGetByScrapID(scrapID);
            scrap.ScrapTitle = "烘箱申请报废";
            Assert.Equal(1, EquipScraps.EquipScrapEdit(scrap));
            Assert.Equal("烘箱申请报废", EquipScraps.EquipScrapGetByScrapID(scrapID).ScrapTitle);

            Assert.Equal(1, EquipScraps.EquipScrapSubmit(scrapID));
            Assert.Equal(2, EquipScraps.EquipScrapGetByScrapID(scrapID).Status);
            // Return takes an extra argument (3 here) but leaves the equipment status at 1.
            Assert.Equal(1, EquipScraps.EquipScrapReturn(scrapID, 3));
            Assert.Equal(1, EquipScraps.EquipScrapGetByScrapID(scrapID).Status);
            Assert.Equal(1, EquipInfos.EquipInfoGetByEquipID(equip).Status);

            EquipScraps.EquipScrapSubmit(scrapID);
            // Exam moves the document to 9 and the equipment to status 4.
            Assert.Equal(1, EquipScraps.EquipScrapExam(scrapID, 3));
            Assert.Equal(9, EquipScraps.EquipScrapGetByScrapID(scrapID).Status);
            Assert.Equal(4, EquipInfos.EquipInfoGetByEquipID(equip).Status);
            Assert.Equal("报废", EquipInfos.EquipInfoGetByEquipID(equip).StatusName);
            Assert.Single(EquipScraps.EquipScrapGetListByEquipID(equip).Rows);
            Assert.Single(EquipScraps.EquipScrapGetList(9, "").Rows);

            // Result fields can still be recorded after approval.
            Assert.Equal(1, EquipScraps.EquipScrapProcess(scrapID, "老化", "拆除", "报废", "", "赵", "完"));
            Assert.Equal("老化", EquipScraps.EquipScrapGetByScrapID(scrapID).CauseOfFailure);
            int rowCount;
            // Only the equipment filter is set; department 0 and an empty keyword do not filter.
            Assert.Single(EquipScraps.EquipScrapGetList(out rowCount, 1, 5, equip, 0, "").Rows);
            Assert.Equal(1, rowCount);

            Assert.Equal(1, EquipScraps.EquipScrapDelete(scrapID));
            Assert.Null(EquipScraps.EquipScrapGetByScrapID(scrapID));
        }

        /// <summary>
        /// Seeds five items, each with one repair, one scrap and one transfer, through raw SQL. It
        /// then checks totals, newest-first paging, keyword filtering and short last pages.
        /// </summary>
        [Fact]
        public void ApprovedListsPageWithAndWithoutKey()
        {
            int dept = SysDeptInfos.SysDeptInfoInsert("质检", "", 0, "");
            for (int i = 1; i <= 5; i++)
            {
                int equip = AddEquip("设备" + i, 0, dept, "");
                // Repair 3 stays at status 1, so only four repairs are approved. Even items get
                // one symptom and odd items the other, which gives two keyword matches.
                ExecuteSql(string.Format(
                    "Insert Into EquipRepair (EquipID,DeptID,Status,Symptom) Values ({0},{1},{2},'{3}')", equip, dept, i == 3 ? 1 : 9, i % 2 == 0 ? "漏油" : "异响"));
                ExecuteSql(string.Format(
                    "Insert Into EquipScrap (EquipID,DeptID,Status,Remark) Values ({0},{1},9,'{2}')", equip, dept, i % 2 == 0 ? "漏油" : "异响"));
                // Each transfer starts in dept, and its title alternates by parity the same way.
                ExecuteSql(string.Format(
                    "Insert Into EquipMove (SourceDeptID,DestDeptID,Status,MoveTitle) Values ({0},0,9,'{1}')", dept, i % 2 == 0 ? "返修" : "调拨"));
            }
            int rowCount;
            // Approved repairs are equipment 1, 2, 4 and 5; page 1 holds the two highest IDs.
            DataTable page1 = EquipRepairs.EquipRepairGetList(out rowCount, 1, 2, 0, 0, "");
            Assert.Equal(4, rowCount);
            DataTable page2 = EquipRepairs.EquipRepairGetList(out rowCount, 2, 2, 0, 0, "");
            Assert.Equal(new[] { "设备4", "设备5" }, page1.Rows.Cast<DataRow>().Select(r => (string)r["EquipName"]).ToArray());
            Assert.Equal(new[] { "设备1", "设备2" }, page2.Rows.Cast<DataRow>().Select(r => (string)r["EquipName"]).ToArray());

            // The keyword matches items 2 and 4, so rowCount is 2. With one row per page, page 1
            // holds 4 and page 2 holds 2.
            DataTable keyed = EquipRepairs.EquipRepairGetList(out rowCount, 1, 1, 0, dept, "漏油");
            Assert.Equal(2, rowCount);
            Assert.Equal("设备4", keyed.Rows.Cast<DataRow>().Single()["EquipName"]);
            keyed = EquipRepairs.EquipRepairGetList(out rowCount, 2, 1, 0, dept, "漏油");
            Assert.Equal("设备2", keyed.Rows.Cast<DataRow>().Single()["EquipName"]);
            // Page 2 of size 3 over four rows holds just the oldest row, item 1.
            DataTable last = EquipRepairs.EquipRepairGetList(out rowCount, 2, 3, 0, 0, "");
            Assert.Equal("设备1", last.Rows.Cast<DataRow>().Single()["EquipName"]);

            // All five scraps are approved, so rowCount is 5. Page 3 of size 2 holds only ScrapID
            // 1.
            Assert.Equal(2, EquipScraps.EquipScrapGetList(out rowCount, 2, 2, 0, 0, "").Rows.Count);
            Assert.Equal(5, rowCount);
            Assert.Single(EquipScraps.EquipScrapGetList(out rowCount, 2, 1, 0, dept, "漏油").Rows);
            Assert.Equal(2, rowCount);
            Assert.Equal(new[] { 1 }, Column(EquipScraps.EquipScrapGetList(out rowCount, 3, 2, 0, 0, ""), "ScrapID"));
            // Transfers page the same way: five approved rows, two keyword matches, and ID 1 alone
            // on page 3.
            Assert.Equal(2, EquipMoves.EquipMoveGetList(out rowCount, 2, 2, 0, 0, "").Rows.Count);
            Assert.Equal(5, rowCount);
            Assert.Single(EquipMoves.EquipMoveGetList(out rowCount, 2, 1, 0, dept, "返修").Rows);
            Assert.Equal(2, rowCount);
            Assert.Equal(new[] { 1 }, Column(EquipMoves.EquipMoveGetList(out rowCount, 3, 2, 0, 0, ""), "MoveID"));

            // Reports of one piece of equipment page by their own IDs, newest first.
            int first = (int)ExecuteQuery("Select Min(EquipID) From EquipInfo").Rows[0][0];
            for (int i = 0; i < 2; i++)
            {
                // These rows follow the five seeded ones, so they get IDs 6 and 7.
                ExecuteSql(string.Format("Insert Into EquipRepair (EquipID,DeptID,Status) Values ({0},{1},9)", first, dept));
                ExecuteSql(string.Format("Insert Into EquipScrap (EquipID,DeptID,Status) Values ({0},{1},9)", first, dept));
            }
            // With one row per page, pages 1 to 3 give 7, 6 and 1.
            Assert.Equal(new[] { 7, 6, 1 }, Enumerable.Range(1, 3).Select(p => Column(EquipRepairs.EquipRepairGetList(out rowCount, p, 1, first, 0, ""), "RepairID").Single()).ToArray());
            Assert.Equal(new[] { 7, 6, 1 }, Enumerable.Range(1, 3).Select(p => Column(EquipScraps.EquipScrapGetList(out rowCount, p, 1, first, 0, ""), "ScrapID").Single()).ToArray());
        }
    }
}
