/*
 * Holds one report record of thirteen fields: IDs, name, file path, content, add date, ordering
 * and a print row count. They are exposed through get/set properties that store values with no
 * checks. An instance comes either from the parameterless constructor plus setters, or from an
 * IDataRecord, where a FieldLoader writes each column straight into its backing field by ref.
 * AddDate is the only DateTime and is read with LoadDateTime; the rest go through LoadInt32 or
 * LoadString to match each field's type.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One ReportList row; each property carries the column of the same name.
    /// </summary>
    public class ReportListObject
    {
        private int _ReportID = 0;
        private int _MemberID = 0;
        private int _ReportTypeID = 0;
        private int _TwoTypeID = 0;
        private string _ReportName = "";
        private string _ReportFilePath = "";
        private string _ReportContent = "";
        /// <summary>
        /// DateTime cannot be null, so DateTime.MinValue serves as the not-yet-set value; compare
        /// against it to spot an unset date.
        /// </summary>
        private DateTime _AddDate = DateTime.MinValue;
        /// <summary>
        /// IsDefault is stored as an int, so any integer is accepted, not just 0 or 1.
        /// </summary>
        private int _IsDefault = 0;
        private int _OrderNo = 0;
        private int _PrintRowCount = 0;
        private int _UserID = 0;
        private string _Remark = "";

        /// <summary>
        /// Leaves every field at its initializer, including AddDate at DateTime.MinValue.
        /// </summary>
        public ReportListObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public ReportListObject(IDataRecord record)
        {
            FieldLoader loader = new FieldLoader(record);
            loader.LoadInt32("ReportID", ref _ReportID);
            loader.LoadInt32("MemberID", ref _MemberID);
            loader.LoadInt32("ReportTypeID", ref _ReportTypeID);
            loader.LoadInt32("TwoTypeID", ref _TwoTypeID);
            loader.LoadString("ReportName", ref _ReportName);
            loader.LoadString("ReportFilePath", ref _ReportFilePath);
            loader.LoadString("ReportContent", ref _ReportContent);
            // Passing _AddDate by ref needs a DateTime parameter, so LoadDateTime is the loader
            // call that fits this field.
            loader.LoadDateTime("AddDate", ref _AddDate);
            loader.LoadInt32("IsDefault", ref _IsDefault);
            loader.LoadInt32("OrderNo", ref _OrderNo);
            loader.LoadInt32("PrintRowCount", ref _PrintRowCount);
            loader.LoadInt32("UserID", ref _UserID);
            loader.LoadString("Remark", ref _Remark);
        }

        public int ReportID
        {
            get { return _ReportID; }
            set { _ReportID = value; }
        }

        public int MemberID
        {
            get { return _MemberID; }
            set { _MemberID = value; }
        }

        public int ReportTypeID
        {
            get { return _ReportTypeID; }
            set { _ReportTypeID = value; }
        }

        public int TwoTypeID
        {
            get { return _TwoTypeID; }
            set { _TwoTypeID = value; }
        }

        public string ReportName
        {
            get { return _ReportName; }
            set { _ReportName = value; }
        }

        public string ReportFilePath
        {
            get { return _ReportFilePath; }
            set { _ReportFilePath = value; }
        }

        public string ReportContent
        {
            get { return _ReportContent; }
            set { _ReportContent = value; }
        }

        public DateTime AddDate
        {
            get { return _AddDate; }
            set { _AddDate = value; }
        }

        public int IsDefault
        {
            get { return _IsDefault; }
            set { _IsDefault = value; }
        }

        public int OrderNo
        {
            get { return _OrderNo; }
            set { _OrderNo = value; }
        }

        /// <summary>
        /// PrintRowCount is a plain int with no range check; 0 is what an unloaded object holds.
        /// </summary>
        public int PrintRowCount
        {
            get { return _PrintRowCount; }
            set { _PrintRowCount = value; }
        }

        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
    }
}
