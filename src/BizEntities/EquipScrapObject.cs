/*
 * Holds a single equipment-scrap record as mutable fields behind get/set properties. It is filled
 * either by setters after the parameterless constructor or in one pass from an IDataRecord. The
 * record constructor hands each backing field by ref to a FieldLoader, so values land in the
 * fields without going through the setters. Every field starts at a type default (0, empty string
 * or DateTime.MinValue), and nothing in the class validates a value or links one property to
 * another.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One EquipScrap row; each property carries the column of the same name.
    /// </summary>
    public class EquipScrapObject
    {
        /// <summary>
        /// These initial values matter because the loader receives the fields by ref: a field it
        /// does not assign keeps the value set here.
        /// </summary>
        private int _ScrapID = 0;
        /// <summary>
        /// DateTime cannot be null, so DateTime.MinValue stands in for an unset scrap, add, submit,
        /// processing or exam time. A caller can tell a missing date from a real one only by
        /// comparing with DateTime.MinValue, and that works only while stored rows never hold that
        /// value.
        /// </summary>
        private DateTime _ScrapDate = DateTime.MinValue;
        private int _DeptID = 0;
        private int _EquipID = 0;
        /// <summary>
        /// Strings start as empty rather than null, so a new object never returns null from a text
        /// property. A setter can still store null, since none checks its value.
        /// </summary>
        private string _ScrapTitle = "";
        private int _Status = 0;
        private int _UserID = 0;
        private DateTime _AddTime = DateTime.MinValue;
        private string _Remark = "";
        private DateTime _SubmitTime = DateTime.MinValue;
        private string _CauseOfFailure = "";
        private string _TreatmentMeasures = "";
        private string _Conclusion = "";
        private string _RemainingProblems = "";
        private string _ProcessingMan = "";
        private DateTime _ProcessingTime = DateTime.MinValue;
        private int _ExamUserID = 0;
        private DateTime _ExamTime = DateTime.MinValue;
        /// <summary>
        /// EquipName, EquipCode, DeptName and StatusName are plain fields beside EquipID, DeptID
        /// and Status. Setting an id does not refresh its name, so the two agree only when both are
        /// set together or loaded from the same row.
        /// </summary>
        private string _EquipName = "";
        private string _EquipCode = "";
        private string _DeptName = "";
        private string _StatusName = "";

        /// <summary>
        /// Leaves every field at its initializer, for building a record through the setters.
        /// </summary>
        public EquipScrapObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public EquipScrapObject(IDataRecord record)
        {
            // The loader is local, so once the constructor returns the object holds no reference
            // to the record or the loader. A data reader passed in can move to its next row
            // without changing this instance.
            FieldLoader loader = new FieldLoader(record);
            // The string literal, not the property name, chooses the column, so renaming a
            // property leaves loading as it was. The calls don't depend on each other; their order
            // only follows the field declarations.
            loader.LoadInt32("ScrapID", ref _ScrapID);
            loader.LoadDateTime("ScrapDate", ref _ScrapDate);
            loader.LoadInt32("DeptID", ref _DeptID);
            loader.LoadInt32("EquipID", ref _EquipID);
            loader.LoadString("ScrapTitle", ref _ScrapTitle);
            loader.LoadInt32("Status", ref _Status);
            loader.LoadInt32("UserID", ref _UserID);
            loader.LoadDateTime("AddTime", ref _AddTime);
            loader.LoadString("Remark", ref _Remark);
            loader.LoadDateTime("SubmitTime", ref _SubmitTime);
            loader.LoadString("CauseOfFailure", ref _CauseOfFailure);
            loader.LoadString("TreatmentMeasures", ref _TreatmentMeasures);
            loader.LoadString("Conclusion", ref _Conclusion);
            loader.LoadString("RemainingProblems", ref _RemainingProblems);
            loader.LoadString("ProcessingMan", ref _ProcessingMan);
            loader.LoadDateTime("ProcessingTime", ref _ProcessingTime);
            loader.LoadInt32("ExamUserID", ref _ExamUserID);
            loader.LoadDateTime("ExamTime", ref _ExamTime);
            loader.LoadString("EquipName", ref _EquipName);
            loader.LoadString("EquipCode", ref _EquipCode);
            loader.LoadString("DeptName", ref _DeptName);
            loader.LoadString("StatusName", ref _StatusName);
        }

        public int ScrapID
        {
            get { return _ScrapID; }
            set { _ScrapID = value; }
        }

        public DateTime ScrapDate
        {
            get { return _ScrapDate; }
            set { _ScrapDate = value; }
        }

        public int DeptID
        {
            get { return _DeptID; }
            set { _DeptID = value; }
        }

        public int EquipID
        {
            get { return _EquipID; }
            set { _EquipID = value; }
        }

        public string ScrapTitle
        {
            get { return _ScrapTitle; }
            set { _ScrapTitle = value; }
        }

        /// <summary>
        /// Status is kept as a raw int; StatusName is separate and is not derived from it here.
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

        public DateTime AddTime
        {
            get { return _AddTime; }
            set { _AddTime = value; }
        }

        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        public DateTime SubmitTime
        {
            get { return _SubmitTime; }
            set { _SubmitTime = value; }
        }

        public string CauseOfFailure
        {
            get { return _CauseOfFailure; }
            set { _CauseOfFailure = value; }
        }

        public string TreatmentMeasures
        {
            get { return _TreatmentMeasures; }
            set { _TreatmentMeasures = value; }
        }

        public string Conclusion
        {
            get { return _Conclusion; }
            set { _Conclusion = value; }
        }

        public string RemainingProblems
        {
            get { return _RemainingProblems; }
            set { _RemainingProblems = value; }
        }

        public string ProcessingMan
        {
            get { return _ProcessingMan; }
            set { _ProcessingMan = value; }
        }

        public DateTime ProcessingTime
        {
            get { return _ProcessingTime; }
            set { _ProcessingTime = value; }
        }

        public int ExamUserID
        {
            get { return _ExamUserID; }
            set { _ExamUserID = value; }
        }

        public DateTime ExamTime
        {
            get { return _ExamTime; }
            set { _ExamTime = value; }
        }

        public string EquipName
        {
            get { return _EquipName; }
            set { _EquipName = value; }
        }

        public string EquipCode
        {
            get { return _EquipCode; }
            set { _EquipCode = value; }
        }

        public string DeptName
        {
            get { return _DeptName; }
            set { _DeptName = value; }
        }

        public string StatusName
        {
            get { return _StatusName; }
            set { _StatusName = value; }
        }
    }
}
