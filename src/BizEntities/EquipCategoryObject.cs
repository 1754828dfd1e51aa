/*
 * Holds one equipment category as plain fields behind get/set properties, set directly or read
 * from a data record. The record constructor passes each of the eight backing fields to a
 * FieldLoader by reference, under a column name equal to the field name without the underscore.
 * Nothing here links a category to its parent or orders siblings, because ParentCategoryID,
 * OrderNo and SortID are just stored numbers.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One EquipCategory row; each property carries the column of the same name.
    /// </summary>
    public class EquipCategoryObject
    {
        private int _CategoryID = 0;
        /// <summary>
        /// Starts at 0, and nothing here checks that it names an existing category or differs from
        /// CategoryID.
        /// </summary>
        private int _ParentCategoryID = 0;
        private string _CategoryName = "";
        private string _CategoryCode = "";
        /// <summary>
        /// A plain int that this class never uses for sorting.
        /// </summary>
        private int _OrderNo = 0;
        private string _Remark = "";
        private int _SortID = 0;
        private string _SortName = "";

        /// <summary>
        /// Leaves ints at 0 and strings empty.
        /// </summary>
        public EquipCategoryObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public EquipCategoryObject(IDataRecord record)
        {
            // Reads whatever row the record currently exposes, so a data reader must be positioned
            // by Read first.
            FieldLoader loader = new FieldLoader(record);
            // LoadInt32 goes with int fields and LoadString with string fields, since a ref
            // argument must match the field type exactly.
            loader.LoadInt32("CategoryID", ref _CategoryID);
            loader.LoadInt32("ParentCategoryID", ref _ParentCategoryID);
            loader.LoadString("CategoryName", ref _CategoryName);
            loader.LoadString("CategoryCode", ref _CategoryCode);
            loader.LoadInt32("OrderNo", ref _OrderNo);
            loader.LoadString("Remark", ref _Remark);
            loader.LoadInt32("SortID", ref _SortID);
            loader.LoadString("SortName", ref _SortName);
        }

        public int CategoryID
        {
            get { return _CategoryID; }
            set { _CategoryID = value; }
        }

        public int ParentCategoryID
        {
            get { return _ParentCategoryID; }
            set { _ParentCategoryID = value; }
        }

        public string CategoryName
        {
            get { return _CategoryName; }
            set { _CategoryName = value; }
        }

        public string CategoryCode
        {
            get { return _CategoryCode; }
            set { _CategoryCode = value; }
        }

        public int OrderNo
        {
            get { return _OrderNo; }
            set { _OrderNo = value; }
        }

        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        public int SortID
        {
            get { return _SortID; }
            set { _SortID = value; }
        }

        public string SortName
        {
            get { return _SortName; }
            set { _SortName = value; }
        }
    }
}
