/*
 * Holds one equipment repair record as plain fields behind get/set properties, set directly or
 * read from a data record. The record constructor passes each of its 23 backing fields to a
 * FieldLoader by reference, choosing LoadInt32, LoadDateTime or LoadString to match the field
 * type. Descriptive strings such as EquipName, EquipCode, DeptName and StatusName sit beside
 * EquipID, DeptID and Status as independent values. None is derived from the others. Setters store
 * what they are given, with no checks on dates, status values or text.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One EquipRepair row; each property carries the column of the same name.
    /// </summary>
    public class EquipRepairObject
    {
        private int _RepairID = 0;
        /// <summary>
        /// RepairDate, AddTime, SubmitTime and ProcessingTime start at DateTime.MinValue (year 1)
        /// to mark a date never loaded or set. Nothing here orders them.
        /// </summary>
        private DateTime _RepairDate = DateTime.MinValue;
        private int _DeptID = 0;
        private int _EquipID = 0;
        private string _EquipPart = "";
        private string _Symptom = "";
        private string _Repairman = "";
        private string _RepairmanPhone = "";
        /// <summary>
        /// Status is a bare int, and StatusName is not recomputed from it.
        /// </summary>
        private int _Status = 0;
        private int _UserID = 0;
        private DateTime _AddTime = DateTime.MinValue;
        private string _Remark = "";
        private DateTime _SubmitTime = DateTime.MinValue;
        /// <summary>
        /// The four result strings and ProcessingMan start empty and stay so until loaded or set.
        /// Nothing here requires them to be filled together with ProcessingTime.
        /// </summary>
        private string _CauseOfFailure = "";
        private string _TreatmentMeasures = "";
        private string _Conclusion = "";
        private string _RemainingProblems = "";
        private string _ProcessingMan = "";
        private DateTime _ProcessingTime = DateTime.MinValue;
        /// <summary>
        /// These name strings do not follow EquipID, DeptID or Status, so changing an id leaves its
        /// name as it was.
        /// </summary>
        private string _EquipName = "";
        private string _EquipCode = "";
        private string _DeptName = "";
        private string _StatusName = "";

        /// <summary>
        /// Leaves ints at 0, strings empty and dates at DateTime.MinValue.
        /// </summary>
        public EquipRepairObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public EquipRepairObject(IDataRecord record)
        {
            // Reads the current row of the record, so a data reader must be positioned by Read
            // before this runs.
            FieldLoader loader = new FieldLoader(record);
            loader.LoadInt32("RepairID", ref _RepairID);
            // Date columns must use LoadDateTime, because a ref argument has to match the DateTime
            // field type exactly.
            loader.LoadDateTime("RepairDate", ref _RepairDate);
            loader.LoadInt32("DeptID", ref _DeptID);
            loader.LoadInt32("EquipID", ref _EquipID);
            loader.LoadString("EquipPart", ref _EquipPart);
            loader.LoadString("Symptom", ref _Symptom);
            loader.LoadString("Repairman", ref _Repairman);
            loader.LoadString("RepairmanPhone", ref _RepairmanPhone);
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
            // ProcessingTime is loaded like the other dates, so a row without a value for it
            // leaves DateTime.MinValue only if the loader skips the write.
            loader.LoadDateTime("ProcessingTime", ref _ProcessingTime);
            loader.LoadString("EquipName", ref _EquipName);
            loader.LoadString("EquipCode", ref _EquipCode);
            loader.LoadString("DeptName", ref _DeptName);
            // Every field has exactly one load call, so a new field needs a line here or it keeps
            // its initializer.
            loader.LoadString("StatusName", ref _StatusName);
        }

        public int RepairID
        {
            get { return _RepairID; }
            set { _RepairID = value; }
        }

        public DateTime RepairDate
        {
            get { return _RepairDate; }
            set { _RepairDate = value; }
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

        public string EquipPart
        {
            get { return _EquipPart; }
            set { _EquipPart = value; }
        }

        public string Symptom
        {
            get { return _Symptom; }
            set { _Symptom = value; }
        }

        public string Repairman
        {
            get { return _Repairman; }
            set { _Repairman = value; }
        }

        public string RepairmanPhone
        {
            get { return _RepairmanPhone; }
            set { _RepairmanPhone = value; }
        }

        /// <summary>
        /// Any int is accepted, and StatusName is not updated to match.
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

        /// <summary>
        /// Returns DateTime.MinValue until a value is loaded or assigned.
        /// </summary>
        public DateTime ProcessingTime
        {
            get { return _ProcessingTime; }
            set { _ProcessingTime = value; }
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
