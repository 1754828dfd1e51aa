/*
 * Holds one equipment image record as fields behind get/set properties, set directly or read from
 * a data record through a FieldLoader. Each backing field is handed to the loader by reference
 * under its name without the underscore, so loading bypasses the setters. Photo is kept as a
 * string, and this class never opens or decodes an image.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One EquipImage row; each property carries the column of the same name.
    /// </summary>
    public class EquipImageObject
    {
        private int _ImageID = 0;
        private int _EquipID = 0;
        private string _ImageTitle = "";
        private string _Photo = "";
        private int _UserID = 0;
        /// <summary>
        /// DateTime.MinValue (year 1) stands for a date never loaded or set.
        /// </summary>
        private DateTime _AddDate = DateTime.MinValue;
        private string _Remark = "";

        /// <summary>
        /// Leaves ints at 0, strings empty and AddDate at DateTime.MinValue.
        /// </summary>
        public EquipImageObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public EquipImageObject(IDataRecord record)
        {
            // Reads the row the record currently exposes, so a data reader must be positioned by
            // Read beforehand.
            FieldLoader loader = new FieldLoader(record);
            loader.LoadInt32("ImageID", ref _ImageID);
            loader.LoadInt32("EquipID", ref _EquipID);
            loader.LoadString("ImageTitle", ref _ImageTitle);
            loader.LoadString("Photo", ref _Photo);
            loader.LoadInt32("UserID", ref _UserID);
            // LoadDateTime matches the DateTime field, since a ref argument must be of exactly the
            // field's type.
            loader.LoadDateTime("AddDate", ref _AddDate);
            loader.LoadString("Remark", ref _Remark);
        }

        public int ImageID
        {
            get { return _ImageID; }
            set { _ImageID = value; }
        }

        public int EquipID
        {
            get { return _EquipID; }
            set { _EquipID = value; }
        }

        public string ImageTitle
        {
            get { return _ImageTitle; }
            set { _ImageTitle = value; }
        }

        public string Photo
        {
            get { return _Photo; }
            set { _Photo = value; }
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
