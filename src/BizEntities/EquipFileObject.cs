/*
 * Holds one equipment file record as fields behind get/set properties, set by the caller or read
 * from a data record through a FieldLoader. Each backing field is handed to the loader by
 * reference under its name without the underscore, so loading skips the setters. FileContent is an
 * ordinary string, and nothing here reads or writes a file.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One EquipFile row; each property carries the column of the same name.
    /// </summary>
    public class EquipFileObject
    {
        private int _FileID = 0;
        private int _EquipID = 0;
        private string _FileTitle = "";
        private string _FileContent = "";
        private int _UserID = 0;
        /// <summary>
        /// DateTime.MinValue (year 1) marks a date that was never loaded or set, and callers can
        /// compare against it.
        /// </summary>
        private DateTime _AddDate = DateTime.MinValue;
        private string _Remark = "";

        /// <summary>
        /// Leaves ints at 0, strings empty and AddDate at DateTime.MinValue.
        /// </summary>
        public EquipFileObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public EquipFileObject(IDataRecord record)
        {
            // Reads the record's current row, so a data reader must already be advanced with Read.
            FieldLoader loader = new FieldLoader(record);
            loader.LoadInt32("FileID", ref _FileID);
            loader.LoadInt32("EquipID", ref _EquipID);
            loader.LoadString("FileTitle", ref _FileTitle);
            loader.LoadString("FileContent", ref _FileContent);
            loader.LoadInt32("UserID", ref _UserID);
            // The DateTime field needs LoadDateTime, because a ref argument must match the field
            // type exactly.
            loader.LoadDateTime("AddDate", ref _AddDate);
            loader.LoadString("Remark", ref _Remark);
        }

        public int FileID
        {
            get { return _FileID; }
            set { _FileID = value; }
        }

        public int EquipID
        {
            get { return _EquipID; }
            set { _EquipID = value; }
        }

        public string FileTitle
        {
            get { return _FileTitle; }
            set { _FileTitle = value; }
        }

        public string FileContent
        {
            get { return _FileContent; }
            set { _FileContent = value; }
        }

        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        public DateTime AddDate
        {
            get { return _AddDate; }
            set { _AddDate = value; }
        }

        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
    }
}
