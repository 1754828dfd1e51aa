/*
 * Holds one customer record as plain fields behind get/set properties, set by the caller or read
 * from a data record. The record constructor passes each of its 21 backing fields to a FieldLoader
 * by reference under a column name equal to the field name without the underscore. The loader
 * therefore writes into the fields directly and never goes through the setters. Values are stored
 * exactly as given, with no validation or trimming.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One CustomerInfo row; each property carries the column of the same name.
    /// </summary>
    public class CustomerInfoObject
    {
        /// <summary>
        /// All four int fields start at 0, and a default-constructed object keeps that until loaded
        /// or set.
        /// </summary>
        private int _CustomerID = 0;
        private int _MemberID = 0;
        private int _UserID = 0;
        private int _CustomerType = 0;
        /// <summary>
        /// Every string field starts as "" rather than null, so a fresh object needs no null
        /// checks. A setter may still store null.
        /// </summary>
        private string _CustomerName = "";
        private string _CustomerCode = "";
        private string _CustomerShortName = "";
        private string _ContactMan = "";
        private string _MobilePhone = "";
        private string _ContactPhone = "";
        private string _Address = "";
        private string _Email = "";
        private string _QQ = "";
        private string _AccountBank = "";
        private string _AccountNo = "";
        /// <summary>
        /// PY is filled like any other string column, and nothing here derives it from
        /// CustomerName.
        /// </summary>
        private string _PY = "";
        private string _Remark = "";
        /// <summary>
        /// VendorName and VendorCode are separate fields loaded by name like the rest, and neither
        /// is computed from the other.
        /// </summary>
        private string _VendorName = "";
        private string _VendorCode = "";
        private string _ContactTitle = "";
        private string _FaxNum = "";

        /// <summary>
        /// Leaves every field at its initializer, so ints are 0 and strings are empty.
        /// </summary>
        public CustomerInfoObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public CustomerInfoObject(IDataRecord record)
        {
            // Reads the current row of the record, so a data reader must already have been
            // advanced with Read.
            FieldLoader loader = new FieldLoader(record);
            // Because the fields go by ref, the loader method has to match each field's type
            // exactly: LoadInt32 for the four ints and LoadString for the seventeen strings.
            loader.LoadInt32("CustomerID", ref _CustomerID);
            loader.LoadInt32("MemberID", ref _MemberID);
            loader.LoadInt32("UserID", ref _UserID);
            loader.LoadInt32("CustomerType", ref _CustomerType);
            loader.LoadString("CustomerName", ref _CustomerName);
            loader.LoadString("CustomerCode", ref _CustomerCode);
            loader.LoadString("CustomerShortName", ref _CustomerShortName);
            loader.LoadString("ContactMan", ref _ContactMan);
            loader.LoadString("MobilePhone", ref _MobilePhone);
            loader.LoadString("ContactPhone", ref _ContactPhone);
            loader.LoadString("Address", ref _Address);
            loader.LoadString("Email", ref _Email);
            loader.LoadString("QQ", ref _QQ);
            loader.LoadString("AccountBank", ref _AccountBank);
            loader.LoadString("AccountNo", ref _AccountNo);
            loader.LoadString("PY", ref _PY);
            loader.LoadString("Remark", ref _Remark);
            loader.LoadString("VendorName", ref _VendorName);
            loader.LoadString("VendorCode", ref _VendorCode);
            loader.LoadString("ContactTitle", ref _ContactTitle);
            // There is one load call per field, so a field added to the class stays at its
            // initializer unless it also gets a call here.
            loader.LoadString("FaxNum", ref _FaxNum);
        }

        /// <summary>
        /// Changing this only alters the object in memory, not any stored row.
        /// </summary>
        public int CustomerID
        {
            get { return _CustomerID; }
            set { _CustomerID = value; }
        }

        public int MemberID
        {
            get { return _MemberID; }
            set { _MemberID = value; }
        }

        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        public int CustomerType
        {
            get { return _CustomerType; }
            set { _CustomerType = value; }
        }

        public string CustomerName
        {
            get { return _CustomerName; }
            set { _CustomerName = value; }
        }

        public string CustomerCode
        {
            get { return _CustomerCode; }
            set { _CustomerCode = value; }
        }

        public string CustomerShortName
        {
            get { return _CustomerShortName; }
            set { _CustomerShortName = value; }
        }

        public string ContactMan
        {
            get { return _ContactMan; }
            set { _ContactMan = value; }
        }

        public string MobilePhone
        {
            get { return _MobilePhone; }
            set { _MobilePhone = value; }
        }

        public string ContactPhone
        {
            get { return _ContactPhone; }
            set { _ContactPhone = value; }
        }

        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
        }

        public string Email
        {
            get { return _Email; }
            set { _Email = value; }
        }

        public string QQ
        {
            get { return _QQ; }
            set { _QQ = value; }
        }

        public string AccountBank
        {
            get { return _AccountBank; }
            set { _AccountBank = value; }
        }

        public string AccountNo
        {
            get { return _AccountNo; }
            set { _AccountNo = value; }
        }

        /// <summary>
        /// Stored exactly as given, and nothing here keeps it in step with CustomerName.
        /// </summary>
        public string PY
        {
            get { return _PY; }
            set { _PY = value; }
        }

        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        public string VendorName
        {
            get { return _VendorName; }
            set { _VendorName = value; }
        }

        public string VendorCode
        {
            get { return _VendorCode; }
            set { _VendorCode = value; }
        }

        public string ContactTitle
        {
            get { return _ContactTitle; }
            set { _ContactTitle = value; }
        }

        public string FaxNum
        {
            get { return _FaxNum; }
            set { _FaxNum = value; }
        }
    }
}
