/*
 * Holds one company record as plain fields behind get/set properties, filled either by the caller
 * or from a data record. The record constructor hands every backing field to a FieldLoader by
 * reference, keyed by the field name without its underscore. This lets the loader write straight
 * into the fields, bypassing the setters. No setter validates or converts anything, so whatever is
 * assigned, null included, is stored as given.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One CompanyInfo row; each property carries the column of the same name.
    /// </summary>
    public class CompanyInfoObject
    {
        /// <summary>
        /// Zero until loaded or set, so a default-constructed object carries 0 here.
        /// </summary>
        private int _CompanyID = 0;
        /// <summary>
        /// Every string field starts as "" rather than null, so a fresh object can be concatenated
        /// or measured without null checks. A setter can still store null.
        /// </summary>
        private string _CompanyName = "";
        private string _LegalMan = "";
        private string _ContactMan = "";
        /// <summary>
        /// ContactPhone and PurchaseContactPhone are independent strings, and nothing here copies
        /// one into the other or checks their format.
        /// </summary>
        private string _ContactPhone = "";
        private string _PurchaseContactMan = "";
        private string _PurchaseContactPhone = "";
        private string _Address = "";
        private string _Fax = "";
        private string _ZipCode = "";
        private string _TaxNo = "";
        private string _BankName = "";
        private string _Account = "";
        private string _TaxContactMan = "";
        private string _Remark = "";

        /// <summary>
        /// Leaves every field at its initializer value.
        /// </summary>
        public CompanyInfoObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public CompanyInfoObject(IDataRecord record)
        {
            // The loader is local to this call and dropped afterwards. It reads whatever row the
            // record currently exposes, so a data reader must already be positioned by Read before
            // this constructor runs.
            FieldLoader loader = new FieldLoader(record);
            // A ref argument must have the field's exact type, so the loader method follows the
            // field: LoadInt32 for this int and LoadString for the fourteen strings below. The
            // column name is this string literal, so renaming a database column means changing the
            // literal, not the field.
            loader.LoadInt32("CompanyID", ref _CompanyID);
            loader.LoadString("CompanyName", ref _CompanyName);
            loader.LoadString("LegalMan", ref _LegalMan);
            loader.LoadString("ContactMan", ref _ContactMan);
            loader.LoadString("ContactPhone", ref _ContactPhone);
            loader.LoadString("PurchaseContactMan", ref _PurchaseContactMan);
            loader.LoadString("PurchaseContactPhone", ref _PurchaseContactPhone);
            loader.LoadString("Address", ref _Address);
            loader.LoadString("Fax", ref _Fax);
            loader.LoadString("ZipCode", ref _ZipCode);
            loader.LoadString("TaxNo", ref _TaxNo);
            loader.LoadString("BankName", ref _BankName);
            loader.LoadString("Account", ref _Account);
            loader.LoadString("TaxContactMan", ref _TaxContactMan);
            // Each of the fifteen fields has exactly one load call, so a new field needs its own
            // line here or it will only ever hold its initializer.
            loader.LoadString("Remark", ref _Remark);
        }

        /// <summary>
        /// Setting this changes only the object in memory, not the database.
        /// </summary>
        public int CompanyID
        {
            get { return _CompanyID; }
            set { _CompanyID = value; }
        }

        public string CompanyName
        {
            get { return _CompanyName; }
            set { _CompanyName = value; }
        }

        public string LegalMan
        {
            get { return _LegalMan; }
            set { _LegalMan = value; }
        }

        public string ContactMan
        {
            get { return _ContactMan; }
            set { _ContactMan = value; }
        }

        public string ContactPhone
        {
            get { return _ContactPhone; }
            set { _ContactPhone = value; }
        }

        public string PurchaseContactMan
        {
            get { return _PurchaseContactMan; }
            set { _PurchaseContactMan = value; }
        }

        public string PurchaseContactPhone
        {
            get { return _PurchaseContactPhone; }
            set { _PurchaseContactPhone = value; }
        }

        public string Address
        {
            get { return _Address; }
            set { _Address = value; }
        }

        public string Fax
        {
            get { return _Fax; }
            set { _Fax = value; }
        }

        public string ZipCode
        {
            get { return _ZipCode; }
            set { _ZipCode = value; }
        }

        public string TaxNo
        {
            get { return _TaxNo; }
            set { _TaxNo = value; }
        }

        public string BankName
        {
            get { return _BankName; }
            set { _BankName = value; }
        }

        public string Account
        {
            get { return _Account; }
            set { _Account = value; }
        }

        public string TaxContactMan
        {
            get { return _TaxContactMan; }
            set { _TaxContactMan = value; }
        }

        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
    }
}
