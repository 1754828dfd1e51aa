/*
 * Holds one equipment status entry with a parent status id, category name and code, an order
 * number and a remark. It is filled through setters after the parameterless constructor, or from
 * an IDataRecord by a FieldLoader that writes each backing field by ref.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One EquipStatus row; each property carries the column of the same name.
    /// </summary>
    public class EquipStatusObject
    {
        private int _StatusID = 0;
        private string _StatusName = "";
        /// <summary>
        /// ParentStatusID is a bare int. Nothing here checks that it names an existing status or
        /// that entries form no cycle, and an unloaded instance reports 0.
        /// </summary>
        private int _ParentStatusID = 0;
        private string _CategoryName = "";
        private string _CategoryCode = "";
        /// <summary>
        /// OrderNo is stored as given; this class does not sort or renumber entries by it.
        /// </summary>
        private int _OrderNo = 0;
        private string _Remark = "";

        public EquipStatusObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public EquipStatusObject(IDataRecord record)
        {
            FieldLoader loader = new FieldLoader(record);
            loader.LoadInt32("StatusID", ref _StatusID);
            loader.LoadString("StatusName", ref _StatusName);
            loader.LoadInt32("ParentStatusID", ref _ParentStatusID);
            loader.LoadString("CategoryName", ref _CategoryName);
            loader.LoadString("CategoryCode", ref _CategoryCode);
            loader.LoadInt32("OrderNo", ref _OrderNo);
            loader.LoadString("Remark", ref _Remark);
        }

        public int StatusID
        {
            get { return _StatusID; }
            set { _StatusID = value; }
        }

        public string StatusName
        {
            get { return _StatusName; }
            set { _StatusName = value; }
        }

        public int ParentStatusID
        {
            get { return _ParentStatusID; }
            set { _ParentStatusID = value; }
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
    }
}
