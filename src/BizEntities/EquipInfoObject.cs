/*
 * Holds one equipment record as plain fields behind get/set properties, set by the caller or
 * loaded from a data record. The record constructor hands every one of its 22 backing fields to a
 * FieldLoader by reference, choosing the int, decimal, DateTime or string method by field type.
 * Alongside the id fields sit separate name fields, such as VendorID with VendorName and Status
 * with StatusName. Each is loaded from its own column name and never computed from its partner, so
 * setting one leaves the other as it was.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One EquipInfo row; each property carries the column of the same name.
    /// </summary>
    public class EquipInfoObject
    {
        private int _EquipID = 0;
        private int _CategoryID = 0;
        private string _EquipCode = "";
        private string _EquipName = "";
        private int _VendorID = 0;
        /// <summary>
        /// EquipModal is spelled this way in the field, property and column-name string alike, so
        /// all three must change together.
        /// </summary>
        private string _EquipModal = "";
        /// <summary>
        /// Weight and BuyPrice are decimal, which keeps base-ten amounts such as 0.1 exact where
        /// double would round.
        /// </summary>
        private decimal _Weight = 0;
        /// <summary>
        /// BuyDate, UseDate and AddDate start at DateTime.MinValue (year 1) to mark a date never
        /// loaded or set. Nothing here checks that UseDate falls on or after BuyDate.
        /// </summary>
        private DateTime _BuyDate = DateTime.MinValue;
        private DateTime _UseDate = DateTime.MinValue;
        private decimal _BuyPrice = 0;
        private int _DeptID = 0;
        private string _EquipUser = "";
        private string _Position = "";
        /// <summary>
        /// Status is a bare int, and StatusName is not derived from it here.
        /// </summary>
        private int _Status = 0;
        private int _UserID = 0;
        private DateTime _AddDate = DateTime.MinValue;
        private string _Remark = "";
        private string _PY = "";
        /// <summary>
        /// Each of these four name strings is independent of its id field: VendorName of VendorID,
        /// DeptName of DeptID, CategoryName of CategoryID and StatusName of Status.
        /// </summary>
        private string _VendorName = "";
        private string _DeptName = "";
        private string _CategoryName = "";
        private string _StatusName = "";

        /// <summary>
        /// Leaves ints and decimals at 0, strings empty and dates at DateTime.MinValue.
        /// </summary>
        public EquipInfoObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public EquipInfoObject(IDataRecord record)
        {
            // Reads the current row of the record, so a data reader must already be advanced with
            // Read.
            FieldLoader loader = new FieldLoader(record);
            loader.LoadInt32("EquipID", ref _EquipID);
            loader.LoadInt32("CategoryID", ref _CategoryID);
            loader.LoadString("EquipCode", ref _EquipCode);
            loader.LoadString("EquipName", ref _EquipName);
            loader.LoadInt32("VendorID", ref _VendorID);
            loader.LoadString("EquipModal", ref _EquipModal);
            // LoadDecimal is required here because a ref argument must match the decimal field
            // type exactly. Switching the field to double would mean a different loader call.
            loader.LoadDecimal("Weight", ref _Weight);
            // LoadDateTime writes into the DateTime fields, and a date left unloaded stays at
            // DateTime.MinValue.
            loader.LoadDateTime("BuyDate", ref _BuyDate);
            loader.LoadDateTime("UseDate", ref _UseDate);
            loader.LoadDecimal("BuyPrice", ref _BuyPrice);
            loader.LoadInt32("DeptID", ref _DeptID);
            loader.LoadString("EquipUser", ref _EquipUser);
            loader.LoadString("Position", ref _Position);
            loader.LoadInt32("Status", ref _Status);
            loader.LoadInt32("UserID", ref _UserID);
            loader.LoadDateTime("AddDate", ref _AddDate);
            loader.LoadString("Remark", ref _Remark);
            loader.LoadString("PY", ref _PY);
            // The name columns are looked up like any other, by the literal string passed here.
            loader.LoadString("VendorName", ref _VendorName);
            loader.LoadString("DeptName", ref _DeptName);
            loader.LoadString("CategoryName", ref _CategoryName);
            loader.LoadString("StatusName", ref _StatusName);
        }

        public int EquipID
        {
            get { return _EquipID; }
            set { _EquipID = value; }
        }

        public int CategoryID
        {
            get { return _CategoryID; }
            set { _CategoryID = value; }
        }

        public string EquipCode
        {
            get { return _EquipCode; }
            set { _EquipCode = value; }
        }

        public string EquipName
        {
            get { return _EquipName; }
            set { _EquipName = value; }
        }

        public int VendorID
        {
            get { return _VendorID; }
            set { _VendorID = value; }
        }

        public string EquipModal
        {
            get { return _EquipModal; }
            set { _EquipModal = value; }
        }

        /// <summary>
        /// Returns the stored decimal unchanged, with no unit conversion or rounding.
        /// </summary>
        public decimal Weight
        {
            get { return _Weight; }
            set { _Weight = value; }
        }

        public DateTime BuyDate
        {
            get { return _BuyDate; }
            set { _BuyDate = value; }
        }

        public DateTime UseDate
        {
            get { return _UseDate; }
            set { _UseDate = value; }
        }

        public decimal BuyPrice
        {
            get { return _BuyPrice; }
            set { _BuyPrice = value; }
        }

        public int DeptID
        {
            get { return _DeptID; }
            set { _DeptID = value; }
        }

        public string EquipUser
        {
            get { return _EquipUser; }
            set { _EquipUser = value; }
        }

        public string Position
        {
            get { return _Position; }
            set { _Position = value; }
        }

        /// <summary>
        /// Any int is accepted, and StatusName is not updated when this changes.
        /// </summary>
        public int Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        public DateTime AddDate
        {
            get { return _AddDate; }
            set { _AddDate = value; }
        }

        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        public string PY
        {
            get { return _PY; }
            set { _PY = value; }
        }

        public string VendorName
        {
            get { return _VendorName; }
            set { _VendorName = value; }
        }

        public string DeptName
        {
            get { return _DeptName; }
            set { _DeptName = value; }
        }

        public string CategoryName
        {
            get { return _CategoryName; }
            set { _CategoryName = value; }
        }

        public string StatusName
        {
            get { return _StatusName; }
            set { _StatusName = value; }
        }
    }
}
