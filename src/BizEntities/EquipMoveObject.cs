/*
 * Holds one equipment move as plain fields behind get/set properties, set by the caller or loaded
 * from a data record. The record constructor gives each of its 13 backing fields to a FieldLoader
 * by reference under its name without the underscore. The date fields mark never-set values with
 * DateTime.MinValue. No rule between fields is enforced here: the order of AddTime, SubmitTime and
 * ExamTime, the link between ExamUserID and ExamIdea, and the values of Status are all left to
 * callers.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One EquipMove row; each property carries the column of the same name.
    /// </summary>
    public class EquipMoveObject
    {
        private int _MoveID = 0;
        /// <summary>
        /// Every DateTime field starts at DateTime.MinValue (year 1), so a caller can compare
        /// against it to tell a date never loaded or set.
        /// </summary>
        private DateTime _MoveDate = DateTime.MinValue;
        private string _MoveTitle = "";
        /// <summary>
        /// SourceDeptID and DestDeptID are separate ints, and this class does not compare them.
        /// </summary>
        private int _SourceDeptID = 0;
        private int _DestDeptID = 0;
        private int _UserID = 0;
        /// <summary>
        /// A bare int accepted without a range check.
        /// </summary>
        private int _Status = 0;
        private DateTime _AddTime = DateTime.MinValue;
        private string _Remark = "";
        private DateTime _SubmitTime = DateTime.MinValue;
        /// <summary>
        /// Stays 0, and ExamTime stays at DateTime.MinValue, until a value is loaded or assigned.
        /// </summary>
        private int _ExamUserID = 0;
        private DateTime _ExamTime = DateTime.MinValue;
        private string _ExamIdea = "";

        /// <summary>
        /// Leaves ints at 0, strings empty and all four dates at DateTime.MinValue.
        /// </summary>
        public EquipMoveObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public EquipMoveObject(IDataRecord record)
        {
            // Reads the row the record currently exposes, so a data reader must already have been
            // advanced with Read.
            FieldLoader loader = new FieldLoader(record);
            loader.LoadInt32("MoveID", ref _MoveID);
            // Each DateTime field goes through LoadDateTime, since a ref argument must have
            // exactly the field's type.
            loader.LoadDateTime("MoveDate", ref _MoveDate);
            loader.LoadString("MoveTitle", ref _MoveTitle);
            loader.LoadInt32("SourceDeptID", ref _SourceDeptID);
            loader.LoadInt32("DestDeptID", ref _DestDeptID);
            loader.LoadInt32("UserID", ref _UserID);
            loader.LoadInt32("Status", ref _Status);
            loader.LoadDateTime("AddTime", ref _AddTime);
            loader.LoadString("Remark", ref _Remark);
            loader.LoadDateTime("SubmitTime", ref _SubmitTime);
            loader.LoadInt32("ExamUserID", ref _ExamUserID);
            loader.LoadDateTime("ExamTime", ref _ExamTime);
            loader.LoadString("ExamIdea", ref _ExamIdea);
        }

        public int MoveID
        {
            get { return _MoveID; }
            set { _MoveID = value; }
        }

        public DateTime MoveDate
        {
            get { return _MoveDate; }
            set { _MoveDate = value; }
        }

        public string MoveTitle
        {
            get { return _MoveTitle; }
            set { _MoveTitle = value; }
        }

        public int SourceDeptID
        {
            get { return _SourceDeptID; }
            set { _SourceDeptID = value; }
        }

        public int DestDeptID
        {
            get { return _DestDeptID; }
            set { _DestDeptID = value; }
        }

        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        /// <summary>
        /// Any int is stored as given, and no transition between values is checked.
        /// </summary>
        public int Status
        {
            get { return _Status; }
            set { _Status = value; }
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

        public string ExamIdea
        {
            get { return _ExamIdea; }
            set { _ExamIdea = value; }
        }
    }
}
