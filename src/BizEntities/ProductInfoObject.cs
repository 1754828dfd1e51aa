/*
 * Holds one product record as mutable fields behind get/set properties. These cover identity and
 * catalogue data, two unit slots, seven separate prices, stock limits, thirty free-text custom
 * fields and two spare dates. They also cover display and sales values, image references,
 * counters, a few names beside their ids, and a distance string. The parameterless constructor
 * leaves every field at its default for filling through setters. The IDataRecord constructor hands
 * each backing field by ref to a FieldLoader keyed by column name. No property checks, converts or
 * derives another, so related values agree only when callers set them together.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One ProductInfo row; each property carries the column of the same name.
    /// </summary>
    public class ProductInfoObject
    {
        /// <summary>
        /// MemberID is a plain int beside ProductID; nothing here ties a product to a member beyond
        /// storing the number.
        /// </summary>
        private int _ProductID = 0;
        private int _MemberID = 0;
        /// <summary>
        /// SortID and SortName are stored separately. Setting SortID leaves SortName as it was, so
        /// a caller that changes the sort must also set the name if it is shown.
        /// </summary>
        private int _SortID = 0;
        private string _ProductName = "";
        private string _ProductCode = "";
        private string _ProductSpec = "";
        private string _ProductModal = "";
        /// <summary>
        /// Py is kept as given and loaded from a column of the same name. Nothing in this class
        /// computes it from ProductName.
        /// </summary>
        private string _Py = "";
        private string _BarCode = "";
        /// <summary>
        /// There are two unit slots: GoodsUnitID with GoodsUnitName, and GoodsUnitID2 with
        /// GoodsUnitName2. Each id and name load from separate columns. This class holds no ratio
        /// between the two units and does no conversion of a quantity from one to the other.
        /// </summary>
        private int _GoodsUnitID = 0;
        private int _GoodsUnitID2 = 0;
        private string _GoodsUnitName = "";
        private string _GoodsUnitName2 = "";
        /// <summary>
        /// All seven prices are decimal and independent, and none is computed from another. For
        /// example, with SalePrice 9.90 and OriginalPrice 12.00, the 2.10 difference has to be
        /// worked out by the caller. Decimal keeps such figures exact in base 10.
        /// </summary>
        private decimal _StockPrice = 0;
        private decimal _UnitPrice = 0;
        private decimal _SalePrice = 0;
        private decimal _Price = 0;
        private decimal _TradePrice = 0;
        private decimal _BehalfPrice = 0;
        private decimal _OriginalPrice = 0;
        private string _Manufacturer = "";
        private string _ProducingArea = "";
        private string _Brand = "";
        /// <summary>
        /// MinInventory and MaxInventory are decimal, so fractional stock limits can be held.
        /// Nothing here checks that the minimum stays below the maximum or compares either with
        /// Quantity.
        /// </summary>
        private decimal _MinInventory = 0;
        private decimal _MaxInventory = 0;
        /// <summary>
        /// StorageID here and StoreID further down are separate fields loaded from separate
        /// columns; neither stands in for the other.
        /// </summary>
        private int _StorageID = 0;
        /// <summary>
        /// The thirty custom fields are plain strings numbered 1 to 30, with no collection behind
        /// them. Adding a thirty-first needs a new field, a new property and a new LoadString call.
        /// Reading them by index means naming each property.
        /// </summary>
        private string _CustomField1 = "";
        private string _CustomField2 = "";
        private string _CustomField3 = "";
        private string _CustomField4 = "";
        private string _CustomField5 = "";
        private string _CustomField6 = "";
        private string _CustomField7 = "";
        private string _CustomField8 = "";
        private string _CustomField9 = "";
        private string _CustomField10 = "";
        private string _CustomField11 = "";
        private string _CustomField12 = "";
        private string _CustomField13 = "";
        private string _CustomField14 = "";
        private string _CustomField15 = "";
        private string _CustomField16 = "";
        private string _CustomField17 = "";
        private string _CustomField18 = "";
        private string _CustomField19 = "";
        private string _CustomField20 = "";
        private string _CustomField21 = "";
        private string _CustomField22 = "";
        private string _CustomField23 = "";
        private string _CustomField24 = "";
        private string _CustomField25 = "";
        private string _CustomField26 = "";
        private string _CustomField27 = "";
        private string _CustomField28 = "";
        private string _CustomField29 = "";
        private string _CustomField30 = "";
        /// <summary>
        /// Date1 and Date2 start at DateTime.MinValue like every date here, since DateTime cannot
        /// be null. After loading, DateTime.MinValue can mean either that nothing assigned the
        /// field or that the stored value is that minimum.
        /// </summary>
        private DateTime _Date1 = DateTime.MinValue;
        private DateTime _Date2 = DateTime.MinValue;
        /// <summary>
        /// ColorID is an int id only; no colour value is resolved here.
        /// </summary>
        private int _ColorID = 0;
        private DateTime _AddDate = DateTime.MinValue;
        /// <summary>
        /// State and CanSell are ints, not bools, so whatever number is stored is returned
        /// unchanged. This class gives no meaning to any value.
        /// </summary>
        private int _State = 0;
        private int _CanSell = 0;
        private string _ProductIntro = "";
        /// <summary>
        /// ProductImg and its small, middle and big variants are independent strings. Replacing
        /// ProductImg leaves the others pointing where they did.
        /// </summary>
        private string _ProductImg = "";
        private string _ProductSmallImg = "";
        private string _ProductMiddleImg = "";
        private string _ProductBigImg = "";
        /// <summary>
        /// ClickNum and OrderNum are only stored; nothing here increments them or sorts by them.
        /// </summary>
        private int _ClickNum = 0;
        private int _OrderNum = 0;
        private int _StoreID = 0;
        private int _SalesCategoryID = 0;
        /// <summary>
        /// Quantity is decimal like the inventory limits, so a fractional amount such as 2.5 is
        /// held exactly.
        /// </summary>
        private decimal _Quantity = 0;
        private string _Remark = "";
        /// <summary>
        /// SortName, StoreName and Distance load like every other column. Distance is a string, so
        /// any numeric comparison of it needs parsing by the caller. An unloaded instance reports
        /// an empty string.
        /// </summary>
        private string _SortName = "";
        private string _StoreName = "";
        private string _Distance = "";

        public ProductInfoObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public ProductInfoObject(IDataRecord record)
        {
            // The loader is local to the constructor, so after it returns the object keeps no
            // reference to the record. A data reader passed in can advance to the next row without
            // affecting this instance.
            FieldLoader loader = new FieldLoader(record);
            // The calls run in declaration order but don't depend on each other, so moving one
            // changes nothing. The string literal, not the property name, chooses the column.
            loader.LoadInt32("ProductID", ref _ProductID);
            loader.LoadInt32("MemberID", ref _MemberID);
            loader.LoadInt32("SortID", ref _SortID);
            loader.LoadString("ProductName", ref _ProductName);
            loader.LoadString("ProductCode", ref _ProductCode);
            loader.LoadString("ProductSpec", ref _ProductSpec);
            loader.LoadString("ProductModal", ref _ProductModal);
            loader.LoadString("Py", ref _Py);
            loader.LoadString("BarCode", ref _BarCode);
            loader.LoadInt32("GoodsUnitID", ref _GoodsUnitID);
            loader.LoadInt32("GoodsUnitID2", ref _GoodsUnitID2);
            loader.LoadString("GoodsUnitName", ref _GoodsUnitName);
            loader.LoadString("GoodsUnitName2", ref _GoodsUnitName2);
            // Each price column goes through LoadDecimal because the target fields are decimal. A
            // ref argument must match the field type exactly, so LoadInt32 or LoadString would not
            // compile here.
            loader.LoadDecimal("StockPrice", ref _StockPrice);
            loader.LoadDecimal("UnitPrice", ref _UnitPrice);
            loader.LoadDecimal("SalePrice", ref _SalePrice);
            loader.LoadDecimal("Price", ref _Price);
            loader.LoadDecimal("TradePrice", ref _TradePrice);
            loader.LoadDecimal("BehalfPrice", ref _BehalfPrice);
            loader.LoadDecimal("OriginalPrice", ref _OriginalPrice);
            loader.LoadString("Manufacturer", ref _Manufacturer);
            loader.LoadString("ProducingArea", ref _ProducingArea);
            loader.LoadString("Brand", ref _Brand);
            loader.LoadDecimal("MinInventory", ref _MinInventory);
            loader.LoadDecimal("MaxInventory", ref _MaxInventory);
            loader.LoadInt32("StorageID", ref _StorageID);
            // Thirty LoadString calls fill the custom fields one by one. Each column name is the
            // field name without its leading underscore.
            loader.LoadString("CustomField1", ref _CustomField1);
            loader.LoadString("CustomField2", ref _CustomField2);
            loader.LoadString("CustomField3", ref _CustomField3);
            loader.LoadString("CustomField4", ref _CustomField4);
            loader.LoadString("CustomField5", ref _CustomField5);
            loader.LoadString("CustomField6", ref _CustomField6);
            loader.LoadString("CustomField7", ref _CustomField7);
            loader.LoadString("CustomField8", ref _CustomField8);
            loader.LoadString("CustomField9", ref _CustomField9);
            loader.LoadString("CustomField10", ref _CustomField10);
            loader.LoadString("CustomField11", ref _CustomField11);
            loader.LoadString("CustomField12", ref _CustomField12);
            loader.LoadString("CustomField13", ref _CustomField13);
            loader.LoadString("CustomField14", ref _CustomField14);
            loader.LoadString("CustomField15", ref _CustomField15);
            loader.LoadString("CustomField16", ref _CustomField16);
            loader.LoadString("CustomField17", ref _CustomField17);
            loader.LoadString("CustomField18", ref _CustomField18);
            loader.LoadString("CustomField19", ref _CustomField19);
            loader.LoadString("CustomField20", ref _CustomField20);
            loader.LoadString("CustomField21", ref _CustomField21);
            loader.LoadString("CustomField22", ref _CustomField22);
            loader.LoadString("CustomField23", ref _CustomField23);
            loader.LoadString("CustomField24", ref _CustomField24);
            loader.LoadString("CustomField25", ref _CustomField25);
            loader.LoadString("CustomField26", ref _CustomField26);
            loader.LoadString("CustomField27", ref _CustomField27);
            loader.LoadString("CustomField28", ref _CustomField28);
            loader.LoadString("CustomField29", ref _CustomField29);
            loader.LoadString("CustomField30", ref _CustomField30);
            // Date columns use LoadDateTime, the only loader call here that fills DateTime fields.
            loader.LoadDateTime("Date1", ref _Date1);
            loader.LoadDateTime("Date2", ref _Date2);
            loader.LoadInt32("ColorID", ref _ColorID);
            loader.LoadDateTime("AddDate", ref _AddDate);
            loader.LoadInt32("State", ref _State);
            loader.LoadInt32("CanSell", ref _CanSell);
            loader.LoadString("ProductIntro", ref _ProductIntro);
            loader.LoadString("ProductImg", ref _ProductImg);
            loader.LoadString("ProductSmallImg", ref _ProductSmallImg);
            loader.LoadString("ProductMiddleImg", ref _ProductMiddleImg);
            loader.LoadString("ProductBigImg", ref _ProductBigImg);
            loader.LoadInt32("ClickNum", ref _ClickNum);
            loader.LoadInt32("OrderNum", ref _OrderNum);
            loader.LoadInt32("StoreID", ref _StoreID);
            loader.LoadInt32("SalesCategoryID", ref _SalesCategoryID);
            // Quantity is loaded near the end, after the int ids; its place in the list has no
            // effect on the result.
            loader.LoadDecimal("Quantity", ref _Quantity);
            loader.LoadString("Remark", ref _Remark);
            loader.LoadString("SortName", ref _SortName);
            loader.LoadString("StoreName", ref _StoreName);
            loader.LoadString("Distance", ref _Distance);
        }

        public int ProductID
        {
            get { return _ProductID; }
            set { _ProductID = value; }
        }

        public int MemberID
        {
            get { return _MemberID; }
            set { _MemberID = value; }
        }

        public int SortID
        {
            get { return _SortID; }
            set { _SortID = value; }
        }

        public string ProductName
        {
            get { return _ProductName; }
            set { _ProductName = value; }
        }

        public string ProductCode
        {
            get { return _ProductCode; }
            set { _ProductCode = value; }
        }

        public string ProductSpec
        {
            get { return _ProductSpec; }
            set { _ProductSpec = value; }
        }

        public string ProductModal
        {
            get { return _ProductModal; }
            set { _ProductModal = value; }
        }

        public string Py
        {
            get { return _Py; }
            set { _Py = value; }
        }

        public string BarCode
        {
            get { return _BarCode; }
            set { _BarCode = value; }
        }

        /// <summary>
        /// Setting GoodsUnitID does not change GoodsUnitName; the two agree only when both are set.
        /// </summary>
        public int GoodsUnitID
        {
            get { return _GoodsUnitID; }
            set { _GoodsUnitID = value; }
        }

        public int GoodsUnitID2
        {
            get { return _GoodsUnitID2; }
            set { _GoodsUnitID2 = value; }
        }

        public string GoodsUnitName
        {
            get { return _GoodsUnitName; }
            set { _GoodsUnitName = value; }
        }

        public string GoodsUnitName2
        {
            get { return _GoodsUnitName2; }
            set { _GoodsUnitName2 = value; }
        }

        public decimal StockPrice
        {
            get { return _StockPrice; }
            set { _StockPrice = value; }
        }

        public decimal UnitPrice
        {
            get { return _UnitPrice; }
            set { _UnitPrice = value; }
        }

        public decimal SalePrice
        {
            get { return _SalePrice; }
            set { _SalePrice = value; }
        }

        /// <summary>
        /// Price is one of seven independent price properties. Reading it never falls back to
        /// SalePrice or UnitPrice when it is 0.
        /// </summary>
        public decimal Price
        {
            get { return _Price; }
            set { _Price = value; }
        }

        public decimal TradePrice
        {
            get { return _TradePrice; }
            set { _TradePrice = value; }
        }

        public decimal BehalfPrice
        {
            get { return _BehalfPrice; }
            set { _BehalfPrice = value; }
        }

        public decimal OriginalPrice
        {
            get { return _OriginalPrice; }
            set { _OriginalPrice = value; }
        }

        public string Manufacturer
        {
            get { return _Manufacturer; }
            set { _Manufacturer = value; }
        }

        public string ProducingArea
        {
            get { return _ProducingArea; }
            set { _ProducingArea = value; }
        }

        public string Brand
        {
            get { return _Brand; }
            set { _Brand = value; }
        }

        /// <summary>
        /// No setter check keeps MinInventory at or below MaxInventory, so a minimum of 50 with a
        /// maximum of 10 is accepted as is.
        /// </summary>
        public decimal MinInventory
        {
            get { return _MinInventory; }
            set { _MinInventory = value; }
        }

        public decimal MaxInventory
        {
            get { return _MaxInventory; }
            set { _MaxInventory = value; }
        }

        public int StorageID
        {
            get { return _StorageID; }
            set { _StorageID = value; }
        }

        /// <summary>
        /// Each custom-field property passes its value straight through. A setter may store null,
        /// after which the getter returns null instead of the empty initial string.
        /// </summary>
        public string CustomField1
        {
            get { return _CustomField1; }
            set { _CustomField1 = value; }
        }

        public string CustomField2
        {
            get { return _CustomField2; }
            set { _CustomField2 = value; }
        }

        public string CustomField3
        {
            get { return _CustomField3; }
            set { _CustomField3 = value; }
        }

        public string CustomField4
        {
            get { return _CustomField4; }
            set { _CustomField4 = value; }
        }

        public string CustomField5
        {
            get { return _CustomField5; }
            set { _CustomField5 = value; }
        }

        public string CustomField6
        {
            get { return _CustomField6; }
            set { _CustomField6 = value; }
        }

        public string CustomField7
        {
            get { return _CustomField7; }
            set { _CustomField7 = value; }
        }

        public string CustomField8
        {
            get { return _CustomField8; }
            set { _CustomField8 = value; }
        }

        public string CustomField9
        {
            get { return _CustomField9; }
            set { _CustomField9 = value; }
        }

        public string CustomField10
        {
            get { return _CustomField10; }
            set { _CustomField10 = value; }
        }

        public string CustomField11
        {
            get { return _CustomField11; }
            set { _CustomField11 = value; }
        }

        public string CustomField12
        {
            get { return _CustomField12; }
            set { _CustomField12 = value; }
        }

        public string CustomField13
        {
            get { return _CustomField13; }
            set { _CustomField13 = value; }
        }

        public string CustomField14
        {
            get { return _CustomField14; }
            set { _CustomField14 = value; }
        }

        public string CustomField15
        {
            get { return _CustomField15; }
            set { _CustomField15 = value; }
        }

        public string CustomField16
        {
            get { return _CustomField16; }
            set { _CustomField16 = value; }
        }

        public string CustomField17
        {
            get { return _CustomField17; }
            set { _CustomField17 = value; }
        }

        public string CustomField18
        {
            get { return _CustomField18; }
            set { _CustomField18 = value; }
        }

        public string CustomField19
        {
            get { return _CustomField19; }
            set { _CustomField19 = value; }
        }

        public string CustomField20
        {
            get { return _CustomField20; }
            set { _CustomField20 = value; }
        }

        public string CustomField21
        {
            get { return _CustomField21; }
            set { _CustomField21 = value; }
        }

        public string CustomField22
        {
            get { return _CustomField22; }
            set { _CustomField22 = value; }
        }

        public string CustomField23
        {
            get { return _CustomField23; }
            set { _CustomField23 = value; }
        }

        public string CustomField24
        {
            get { return _CustomField24; }
            set { _CustomField24 = value; }
        }

        public string CustomField25
        {
            get { return _CustomField25; }
            set { _CustomField25 = value; }
        }

        public string CustomField26
        {
            get { return _CustomField26; }
            set { _CustomField26 = value; }
        }

        public string CustomField27
        {
            get { return _CustomField27; }
            set { _CustomField27 = value; }
        }

        public string CustomField28
        {
            get { return _CustomField28; }
            set { _CustomField28 = value; }
        }

        public string CustomField29
        {
            get { return _CustomField29; }
            set { _CustomField29 = value; }
        }

        public string CustomField30
        {
            get { return _CustomField30; }
            set { _CustomField30 = value; }
        }

        public DateTime Date1
        {
            get { return _Date1; }
            set { _Date1 = value; }
        }

        public DateTime Date2
        {
            get { return _Date2; }
            set { _Date2 = value; }
        }

        public int ColorID
        {
            get { return _ColorID; }
            set { _ColorID = value; }
        }

        public DateTime AddDate
        {
            get { return _AddDate; }
            set { _AddDate = value; }
        }

        public int State
        {
            get { return _State; }
            set { _State = value; }
        }

        /// <summary>
        /// CanSell returns the stored int unchanged; it is not converted to true or false.
        /// </summary>
        public int CanSell
        {
            get { return _CanSell; }
            set { _CanSell = value; }
        }

        public string ProductIntro
        {
            get { return _ProductIntro; }
            set { _ProductIntro = value; }
        }

        public string ProductImg
        {
            get { return _ProductImg; }
            set { _ProductImg = value; }
        }

        public string ProductSmallImg
        {
            get { return _ProductSmallImg; }
            set { _ProductSmallImg = value; }
        }

        public string ProductMiddleImg
        {
            get { return _ProductMiddleImg; }
            set { _ProductMiddleImg = value; }
        }

        public string ProductBigImg
        {
            get { return _ProductBigImg; }
            set { _ProductBigImg = value; }
        }

        public int ClickNum
        {
            get { return _ClickNum; }
            set { _ClickNum = value; }
        }

        public int OrderNum
        {
            get { return _OrderNum; }
            set { _OrderNum = value; }
        }

        public int StoreID
        {
            get { return _StoreID; }
            set { _StoreID = value; }
        }

        public int SalesCategoryID
        {
            get { return _SalesCategoryID; }
            set { _SalesCategoryID = value; }
        }

        public decimal Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }

        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        public string SortName
        {
            get { return _SortName; }
            set { _SortName = value; }
        }

        public string StoreName
        {
            get { return _StoreName; }
            set { _StoreName = value; }
        }

        /// <summary>
        /// Distance returns the stored string unparsed, so under ordinal comparison "10" sorts
        /// before "9".
        /// </summary>
        public string Distance
        {
            get { return _Distance; }
            set { _Distance = value; }
        }
    }
}
