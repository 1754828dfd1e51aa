/*
 * Exercises the product data access against the database: adding products and finding them by
 * barcode, prefix, ID or name; single-field updates; the list and paging variants; stopping and
 * restoring; the print table; the JSON list outputs; restoring a dropped Quantity column; and
 * distance-ordered category lists. AddProduct fills name, barcode, state and pinyin initials, then
 * reads the new ID with GetNewID. The IDs overloads reduce a typed list or a DataTable to product
 * IDs so order can be asserted. Several expectations assume identities start at 1.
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
    public class ProductTests : DatabaseTest
    {
        /// <summary>
        /// Py is derived from the name with Pinyin.GetInitials under the GB2312 encoding.
        /// </summary>
        private static int AddProduct(string name, string barCode, int state)
        {
            ProductInfoObject pio = new ProductInfoObject();
            pio.ProductName = name;
            pio.BarCode = barCode;
            pio.State = state;
            pio.Py = Pinyin.GetInitials(name, System.Text.Encoding.GetEncoding("GB2312"));
            ProductInfos.ProductInfoAdd(pio);
            return ProductInfos.GetNewID();
        }

        private static int[] IDs(ProductInfoList list)
        {
            return list.Select(p => p.ProductID).ToArray();
        }

        /// <summary>
        /// Convert.ToInt32 accepts whatever numeric type the provider returns for ProductID.
        /// </summary>
        private static int[] IDs(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["ProductID"])).ToArray();
        }

        [Fact]
        public void J21_Products()
        {
            ProductInfoObject pio = new ProductInfoObject();
            pio.ProductName = "上海电机";
            pio.BarCode = "6901001";
            pio.CustomField1 = "蓝色";
            pio.Py = "SHDJ";
            pio.State = 1;
            pio.Quantity = 5;
            pio.Date1 = new DateTime(2024, 2, 3);
            // Add returns the affected row count.
            Assert.Equal(1, ProductInfos.ProductInfoAdd(pio));
            int motor = ProductInfos.GetNewID();
            int pump = AddProduct("水泵", "6901002", 1);
            int old = AddProduct("旧型号", "7796901", 1);

            ProductInfoObject byCode = ProductInfos.ProductInfoGeByBarCode("6901001");
            Assert.Equal(motor, byCode.ProductID);
            Assert.Equal("SHDJ", byCode.Py);
            Assert.Equal(new DateTime(2024, 2, 3), byCode.Date1);
            // A date never set is stored as DBNull and read back as DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, byCode.Date2);
            Assert.Equal(DBNull.Value, ExecuteQuery("Select Date2 From ProductInfo Where ProductID=" + motor).Rows[0][0]);
            // The barcode holding 6901 only in the middle does not qualify. Of the two true prefix
            // matches, the later-added one is returned.
            Assert.Equal(pump, ProductInfos.ProductInfoGeByPrefix("6901").ProductID);

            byCode.Remark = "主推";
            // The full update also writes the last custom field.
            byCode.CustomField30 = "末字段";
            Assert.Equal(1, ProductInfos.ProductInfoUpdate(byCode));
            Assert.Equal("末字段", ProductInfos.ProductInfoGeByBarCode("6901001").CustomField30);
            ProductSorts.ProductSortInsert(0, "电机", 1, 0, "");
            int sort = ProductSorts.ProductSortGeSortIDBySortName("电机");
            // After the category update with this sort ID, the product's SortID equals sort.
            ExecuteSql("Insert Into EquipCategory (CategoryName,SortID,SortName) Values ('电机'," + sort + ",'电机')");
            Assert.Equal(1, ProductInfos.ProductInfoUpdate(motor, "上海电机Y2", "Y2-90", 880.5m, 800m, 0m, "三相", "改", 3));
            Assert.Equal(1, ProductInfos.ProductInfoUpdatePY(motor, "SHDJY2"));
            Assert.Equal(1, ProductInfos.ProductInfoUpdateBarCode(motor, "6909999"));
            Assert.Equal(1, ProductInfos.ProductInfoUpdateEquipCategory(motor, sort));
            Assert.Equal(1, ProductInfos.ProductInfoUpdateCanSell(motor, 1));
            Assert.Equal(1, ProductInfos.ProductInfoUpdateImg(motor, "a.jpg", "s.jpg", "m.jpg", "b.jpg"));
            Assert.Equal(1, ProductInfos.ProductInfoUpdateFieldValue(motor, "ProductCode", "M-01"));
            ProductInfoObject motorNow = ProductInfos.ProductInfoGeByBarCode("6909999");
            Assert.Equal("上海电机Y2", motorNow.ProductName);
            Assert.Equal(880.5m, motorNow.Price);
            Assert.Equal("SHDJY2", motorNow.Py);
            Assert.Equal(sort, motorNow.SortID);
            Assert.Equal("s.jpg", motorNow.ProductSmallImg);
            Assert.Equal("M-01", motorNow.ProductCode);

            Assert.Equal(new[] { pump, old, motor }, IDs(ProductInfos.ProductInfoGetList()));
            // Only the product flagged CanSell appears in the can-sell and dealer lists.
            Assert.Equal(new[] { motor }, IDs(ProductInfos.ProductInfoGetListForCanSell()));
            Assert.Equal(new[] { motor }, IDs(ProductInfos.ProductInfoGetListForDealer()));
            int rowCount;
            Assert.Equal(new[] { motor }, IDs(ProductInfos.ProductInfoGetListBySortID(out rowCount, 1, 10, sort)));
            // A sort ID of 0 returns the same single product, with rowCount 1.
            Assert.Equal(new[] { motor }, IDs(ProductInfos.ProductInfoGetListBySortID(out rowCount, 1, 10, 0)));
            Assert.Equal(1, rowCount);
            // Add-date paging runs newest first: the three products order as old, pump, motor, so
            // page 2 of size 1 is the pump. The overload without the last argument agrees.
            Assert.Equal(new[] { pump }, IDs(ProductInfos.ProductInfoGetListByAddDate(out rowCount, 2, 1, 0)));
            Assert.Equal(new[] { pump }, IDs(ProductInfos.ProductInfoGetListByAddDate(out rowCount, 2, 1)));
            Assert.Equal(3, rowCount);
            Assert.Equal(new[] { motor }, IDs(ProductInfos.ProductInfoGetListBySalesVolume(out rowCount, 1, 5)));
            Assert.Equal(new[] { pump }, IDs(ProductInfos.ProductInfoGetList(out rowCount, 2, 1)));

            // A stopped product is found in the stop list by its initials, drops out of GetList (3
            // becomes 2), and is absent from the stop list of a sort it lacks. Restoring empties
            // the stop list.
            Assert.Equal(1, ProductInfos.ProductInfoStop(old));
            Assert.Equal(new[] { old }, IDs(ProductInfos.ProductInfoGetStopList(0, "JXH")));
            Assert.Empty(ProductInfos.ProductInfoGetStopList(sort, "").Rows);
            Assert.Equal(2, ProductInfos.ProductInfoGetList().Count);
            Assert.Equal(1, ProductInfos.ProductInfoRestore(old));
            Assert.Empty(ProductInfos.ProductInfoGetStopList(0, "").Rows);

            // One detail row pointing at the pump is enough for it to count as sold. A name filter
            // it does not match empties the result.
            ExecuteSql("Insert Into Inv_OutboundList (OutboundListID) Values (1)");
            ExecuteSql("Insert Into Inv_OutboundList_Detail (OutboundListID,ProductID) Values (1," + pump + ")");
            Assert.Equal(new[] { pump }, IDs(ProductInfos.ProductInfoGetListForSaled("")));
            Assert.Empty(ProductInfos.ProductInfoGetListForSaled("电机").Rows);

            // The search text matches barcode fragments: 69010 fits only the pump, since the
            // motor's barcode is now 6909999.
            DataTable page = ProductInfos.ProductInfoGetList(out rowCount, 1, 10, "69010");
            Assert.Equal(new[] { pump }, IDs(page));
            Assert.Equal(1, rowCount);

            // After FieldCustomInsert(1), the print table has a fixed name and these seven
            // columns. Rows follow the ID list, so row 0 is the motor, with its Quantity of 5.
            FieldCustoms.FieldCustomInsert(1);
            DataTable print = ProductInfos.ProductInfoGetForPrint(motor + "," + pump);
            Assert.Equal("详情", print.TableName);
            Assert.Equal(new[] { "产品名称", "产品编码", "规格", "型号", "条码", "备注", "数量" }, print.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray());
            Assert.Equal(5m, print.Rows[0]["数量"]);

            // The JSON outputs take page, size, sort column, direction and a filter, and their
            // rows carry the product ID as a string. The second variant joins the sort table, so
            // its sort column needs the A. alias, and its rows include SortName.
            string json = ProductInfos.ProductInfoGetListForJson(out rowCount, 1, 10, "ProductID", "asc", "电机");
            Assert.Equal(motor.ToString(), JsonDocument.Parse(json).RootElement.GetProperty("rows")[0].GetProperty("id").GetString());
            json = ProductInfos.ProductInfoGetListForJson2(out rowCount, 1, 10, "A.ProductID", "desc", "");
            Assert.Equal("电机", JsonDocument.Parse(json).RootElement.GetProperty("rows")[0].GetProperty("SortName").GetString());
            ExecuteSql("Insert Into Shop_Store (StoreID,StoreName) Values (4,'旗舰店')");
            ExecuteSql("Update ProductInfo Set StoreID=4 Where ProductID=" + pump);
            // The shop variant filters by store ID 4 and joins the store name.
            json = ProductInfos.ProductInfoGetListForShop(out rowCount, 1, 10, "ProductID", "asc", 4, "");
            JsonElement shop = JsonDocument.Parse(json).RootElement.GetProperty("rows")[0];
            Assert.Equal("旗舰店", shop.GetProperty("StoreName").GetString());
            Assert.Equal(1, rowCount);

            // Delete returns 1, and the barcode lookup then returns null.
            Assert.Equal(1, ProductInfos.ProductInfoDelete(old));
            Assert.Null(ProductInfos.ProductInfoGeByBarCode("7796901"));

            Assert.Equal("6901002", ProductInfos.ProductInfoGeByProductID(pump).BarCode);
        }

        [Fact]
        public void ProductFoundByNameOrCreatedOnce()
        {
            using (OleDbConnection conn = new OleDbConnection(OleDbHelper.CONN_STRING))
            {
                // No product matches yet, so the lookup inserts one, with Py computed from the
                // name, and returns it under the new ID.
                ProductInfoObject made = ProductInfos.ProductInfoGeByProducName(conn, "上海电机", "M1", "3kW", "Y2");
                Assert.Equal(ProductInfos.GetNewID(conn), made.ProductID);
                Assert.Equal("SHDJ", made.Py);
                // The same name, code, spec and model find the stored row. A different spec
                // creates a second product, hence two products and a last ID of 2.
                ProductInfoObject again = ProductInfos.ProductInfoGeByProducName(conn, "上海电机", "M1", "3kW", "Y2");
                Assert.Equal(made.ProductID, again.ProductID);
                Assert.Equal("Y2", again.ProductModal);
                Assert.NotEqual(made.ProductID, ProductInfos.ProductInfoGeByProducName(conn, "上海电机", "M1", "4kW", "Y2").ProductID);
            }
            Assert.Equal(2, ProductInfos.GetNewID());
            Assert.Equal(2, ProductInfos.ProductInfoGetList().Count);
        }

        [Fact]
        public void QuantityColumnAddedOnlyWhenMissing()
        {
            // AddQuantityField is idempotent: with the column present it changes nothing and does
            // not fail, and after a drop it adds the column back.
            ProductInfos.AddQuantityField();
            ExecuteSql("Alter Table ProductInfo Drop Column Quantity");
            Assert.False(ExecuteQuery("Select * From ProductInfo").Columns.Contains("Quantity"));
            ProductInfos.AddQuantityField();
            Assert.True(ExecuteQuery("Select * From ProductInfo").Columns.Contains("Quantity"));
            ProductInfos.AddQuantityField();
        }

        [Fact]
        public void ProductPagesHoldTheRowsAfterThePreviousPage()
        {
            // Paging runs newest first. Of five matching products, page 1 of size 2 is the fifth
            // and fourth, and page 3 holds only the first. The sixth product misses the filter,
            // and an empty filter returns all six.
            int[] ids = Enumerable.Range(1, 5).Select(i => AddProduct("型号" + i, "B" + i, 1)).ToArray();
            AddProduct("其他", "C9", 1);
            int rowCount;
            Assert.Equal(new[] { ids[4], ids[3] }, IDs(ProductInfos.ProductInfoGetList(out rowCount, 1, 2, "型号")));
            Assert.Equal(5, rowCount);
            Assert.Equal(new[] { ids[2], ids[1] }, IDs(ProductInfos.ProductInfoGetList(out rowCount, 2, 2, "型号")));
            Assert.Equal(new[] { ids[0] }, IDs(ProductInfos.ProductInfoGetList(out rowCount, 3, 2, "型号")));
            Assert.Equal(6, IDs(ProductInfos.ProductInfoGetList(out rowCount, 1, 10, "")).Length);

            // The second JSON list counts only CanSell products, so it stays empty until all are
            // flagged. Then page 2 of size 4, in ascending ID order, holds the fifth and sixth.
            // total is the page count, ceil(6 / 4) = 2, and records is the row count, 6.
            string json = ProductInfos.ProductInfoGetListForJson2(out rowCount, 2, 4, "ProductID", "asc", "");
            Assert.Equal(0, rowCount);
            ExecuteSql("Update ProductInfo Set CanSell=1");
            json = ProductInfos.ProductInfoGetListForJson2(out rowCount, 2, 4, "ProductID", "asc", "");
            JsonElement root = JsonDocument.Parse(json).RootElement;
            Assert.Equal(6, rowCount);
            Assert.Equal(2, root.GetProperty("total").GetInt32());
            Assert.Equal(6, root.GetProperty("records").GetInt32());
            Assert.Equal(new[] { ids[4].ToString(), "6" }, root.GetProperty("rows").EnumerateArray().Select(r => r.GetProperty("ProductID").GetString()).ToArray());
        }

        [Fact]
        public void NearerStoreComesFirst()
        {
            // PosX holds longitude and PosY latitude. The query passes latitude 31.2304, then
            // longitude 121.4737, close to store 2.
            ExecuteSql("Insert Into Shop_Store (StoreID,StoreName,PosX,PosY) Values (1,'远店',116.40,39.90)");
            ExecuteSql("Insert Into Shop_Store (StoreID,StoreName,PosX,PosY) Values (2,'近店',121.47,31.23)");
            int far = AddProduct("远处的货", "F1", 1);
            int near = AddProduct("近处的货", "N1", 1);
            ExecuteSql("Update ProductInfo Set SalesCategoryID=8, StoreID=1 Where ProductID=" + far);
            ExecuteSql("Update ProductInfo Set SalesCategoryID=8, StoreID=2 Where ProductID=" + near);
            int rowCount;
            // The arguments are page, size, category 8, the caller's position, 0 and an empty
            // filter. Rows come nearest first, with Distance as text.
            ProductInfoList list = ProductInfos.ProductInfoGetListByCategoryID(out rowCount, 1, 10, 8, 31.2304m, 121.4737m, 0, "");
            Assert.Equal(new[] { near, far }, IDs(list));
            Assert.Equal(2, rowCount);
            // The ranges fit kilometres: under 1 for the nearby store, and between 1000 and 1100
            // for the other, about the great-circle distance between the two positions.
            Assert.InRange(double.Parse(list[0].Distance, System.Globalization.CultureInfo.InvariantCulture), 0, 1);
            Assert.InRange(double.Parse(list[1].Distance, System.Globalization.CultureInfo.InvariantCulture), 1000, 1100);
            // Page 2 of size 1 keeps the distance order and returns the far product.
            Assert.Equal(new[] { far }, IDs(ProductInfos.ProductInfoGetListByCategoryID(out rowCount, 2, 1, 8, 31.2304m, 121.4737m, 0, "")));
        }
    }
}
