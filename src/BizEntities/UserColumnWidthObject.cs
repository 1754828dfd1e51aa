/*
 * Holds one record of five ints (an ID, TableID, UserID, CustomID and Width) behind get/set
 * properties that store values unchecked. It is built empty or read from an IDataRecord through
 * FieldLoader.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One UserColumnWidth row; each property carries the column of the same name.
    /// </summary>
    public class UserColumnWidthObject
    {
        private int _ID = 0;
        private int _TableID = 0;
        private int _UserID = 0;
        private int _CustomID = 0;
        /// <summary>
        /// An unloaded Width is 0; nothing here enforces a minimum or a positive value.
        /// </summary>
        private int _Width = 0;

        /// <summary>
        /// Leaves all five ints at 0.
        /// </summary>
        public UserColumnWidthObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public UserColumnWidthObject(IDataRecord record)
        {
            // Every field here is an int, so only LoadInt32 is called, each time with the field
            // passed by ref.
            FieldLoader loader = new FieldLoader(record);
            loader.LoadInt32("ID", ref _ID);
            loader.LoadInt32("TableID", ref _TableID);
            loader.LoadInt32("UserID", ref _UserID);
            loader.LoadInt32("CustomID", ref _CustomID);
            loader.LoadInt32("Width", ref _Width);
        }

        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public int TableID
        {
            get { return _TableID; }
            set { _TableID = value; }
        }

        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        public int CustomID
        {
            get { return _CustomID; }
            set { _CustomID = value; }
        }

        public int Width
        {
            get { return _Width; }
            set { _Width = value; }
        }
    }
}
