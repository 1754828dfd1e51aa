/*
 * Holds one department record of five fields (IDs, name, code and remark) behind get/set
 * properties that store values unchecked. It is built empty and filled by setters, or built from
 * an IDataRecord, where a FieldLoader writes each column into its backing field by ref.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One SysDeptInfo row; each property carries the column of the same name.
    /// </summary>
    public class SysDeptInfoObject
    {
        private int _DeptID = 0;
        private string _DeptName = "";
        private string _DeptCode = "";
        /// <summary>
        /// ParentDeptID defaults to 0 like DeptID, so an unloaded object shows the same value in
        /// both.
        /// </summary>
        private int _ParentDeptID = 0;
        private string _Remark = "";

        public SysDeptInfoObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public SysDeptInfoObject(IDataRecord record)
        {
            // One loader serves all five reads, and each call's string names the column to take.
            FieldLoader loader = new FieldLoader(record);
            loader.LoadInt32("DeptID", ref _DeptID);
            loader.LoadString("DeptName", ref _DeptName);
            loader.LoadString("DeptCode", ref _DeptCode);
            loader.LoadInt32("ParentDeptID", ref _ParentDeptID);
            loader.LoadString("Remark", ref _Remark);
        }

        public int DeptID
        {
            get { return _DeptID; }
            set { _DeptID = value; }
        }

        public string DeptName
        {
            get { return _DeptName; }
            set { _DeptName = value; }
        }

        public string DeptCode
        {
            get { return _DeptCode; }
            set { _DeptCode = value; }
        }

        public int ParentDeptID
        {
            get { return _ParentDeptID; }
            set { _ParentDeptID = value; }
        }

        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
    }
}
