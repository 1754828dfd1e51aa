/*
 * Holds one product sort record as plain fields behind get/set properties. It is filled either
 * through the setters after the parameterless constructor, or in one pass from an IDataRecord
 * through FieldLoader. The record constructor hands each backing field to the loader by ref, so
 * loaded values bypass the setters.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One ProductSort row; each property carries the column of the same name.
    /// </summary>
    public class ProductSortObject
    {
        /// <summary>
        /// A new object reads 0 for numbers and "" for strings rather than null.
        /// </summary>
        private int _SortID = 0;
        private int _ParentSortID = 0;
        private string _SortName = "";
        private string _SortCode = "";
        private int _OrderNo = 0;
        private int _MemberID = 0;
        private string _Remark = "";

        /// <summary>
        /// Leaves every field at its initializer, so callers fill the object through the setters.
        /// </summary>
        public ProductSortObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public ProductSortObject(IDataRecord record)
        {
            // One loader wraps the record for all seven reads below.
            FieldLoader loader = new FieldLoader(record);
            // The string names the column to read, and ref lets the loader write into the field
            // itself.
            loader.LoadInt32("SortID", ref _SortID);
            loader.LoadInt32("ParentSortID", ref _ParentSortID);
            loader.LoadString("SortName", ref _SortName);
            loader.LoadString("SortCode", ref _SortCode);
            loader.LoadInt32("OrderNo", ref _OrderNo);
            loader.LoadInt32("MemberID", ref _MemberID);
            loader.LoadString("Remark", ref _Remark);
        }

        public int SortID
        {
            get { return _SortID; }
            set { _SortID = value; }
        }

        public int ParentSortID
        {
            get { return _ParentSortID; }
            set { _ParentSortID = value; }
        }

        public string SortName
        {
            get { return _SortName; }
            set { _SortName = value; }
        }

        public string SortCode
        {
            get { return _SortCode; }
            set { _SortCode = value; }
        }

        public int OrderNo
        {
            get { return _OrderNo; }
            set { _OrderNo = value; }
        }

        public int MemberID
        {
            get { return _MemberID; }
            set { _MemberID = value; }
        }

        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
    }
}
