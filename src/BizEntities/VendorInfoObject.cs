/*
 * Holds one vendor record of eighteen fields: contact details, bank account details, a Py string,
 * a remark, and four product fields for a product ID, name, code and spec. Every property stores
 * and returns its value unchecked. An instance is built empty and filled by setters, or built from
 * an IDataRecord, where one FieldLoader writes each named column into its backing field by ref.
 * Because the product fields sit in the same object, a record carrying both vendor and product
 * columns fills both groups in one pass.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One VendorInfo row; each property carries the column of the same name.
    /// </summary>
    public class VendorInfoObject
    {
        /// <summary>
        /// VendorID and ProductID are the only int fields, and all sixteen others are strings that
        /// start empty.
        /// </summary>
        private int _VendorID = 0;
        private string _VendorName = "";
        private string _VendorCode = "";
        /// <summary>
        /// Phone, fax and email fields are free text, and no format is checked here.
        /// </summary>
        private string _ContactPhone = "";
        private string _MobilePhone = "";
        private string _Address = "";
        private string _Email = "";
        private string _FaxNum = "";
        private string _ContactMan = "";
        private string _ContactTitle = "";
        private string _AccountBank = "";
        /// <summary>
        /// AccountNo is a string, so leading zeros or separators in it survive as stored.
        /// </summary>
        private string _AccountNo = "";
        private string _Py = "";
        private string _Remark = "";
        /// <summary>
        /// ProductID is 0 until it is loaded or set, so a 0 here can mean no product column was
        /// read.
        /// </summary>
        private int _ProductID = 0;
        private string _ProductName = "";
        private string _ProductCode = "";
        private string _ProductSpec = "";

        public VendorInfoObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public VendorInfoObject(IDataRecord record)
        {
            // One loader handles all eighteen reads, and each string names the column.
            FieldLoader loader = new FieldLoader(record);
            loader.LoadInt32("VendorID", ref _VendorID);
            loader.LoadString("VendorName", ref _VendorName);
            loader.LoadString("VendorCode", ref _VendorCode);
            loader.LoadString("ContactPhone", ref _ContactPhone);
            loader.LoadString("MobilePhone", ref _MobilePhone);
            loader.LoadString("Address", ref _Address);
            loader.LoadString("Email", ref _Email);
            loader.LoadString("FaxNum", ref _FaxNum);
            loader.LoadString("ContactMan", ref _ContactMan);
            loader.LoadString("ContactTitle", ref _ContactTitle);
            loader.LoadString("AccountBank", ref _AccountBank);
            loader.LoadString("AccountNo", ref _AccountNo);
            loader.LoadString("Py", ref _Py);
            loader.LoadString("Remark", ref _Remark);
            // Product columns are read after the vendor ones with the same loader, so both groups
            // come from the single record passed in.
            loader.LoadInt32("ProductID", ref _ProductID);
            loader.LoadString("ProductName", ref _ProductName);
            loader.LoadString("ProductCode", ref _ProductCode);
            loader.LoadString("ProductSpec", ref _ProductSpec);
        }

        public int VendorID
        {
            get { return _VendorID; }
            set { _VendorID = value; }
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

        public string ContactPhone
        {
            get { return _ContactPhone; }
            set { _ContactPhone = value; }
        }

        public string MobilePhone
        {
            get { return _MobilePhone; }
            set { _MobilePhone = value; }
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

        public string FaxNum
        {
            get { return _FaxNum; }
            set { _FaxNum = value; }
        }

        public string ContactMan
        {
            get { return _ContactMan; }
            set { _ContactMan = value; }
        }

        public string ContactTitle
        {
            get { return _ContactTitle; }
            set { _ContactTitle = value; }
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
        /// Py is held and returned as stored, and this class does nothing else with it.
        /// </summary>
        public string Py
        {
            get { return _Py; }
            set { _Py = value; }
        }

        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        public int ProductID
        {
            get { return _ProductID; }
            set { _ProductID = value; }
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
    }
}
