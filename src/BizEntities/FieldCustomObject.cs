/*
 * Holds one field-customisation entry: a field id and name tied to a group, its type, a visibility
 * value, a default and a custom title, value options, a colour id and an ordering number. Values
 * come either from setters or from an IDataRecord through a FieldLoader that writes each backing
 * field by ref. No property checks its value or derives another.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One FieldCustom row; each property carries the column of the same name.
    /// </summary>
    public class FieldCustomObject
    {
        private int _CustomID = 0;
        private int _GroupID = 0;
        private int _FieldID = 0;
        private string _FieldName = "";
        private int _FieldType = 0;
        /// <summary>
        /// IsVisible is an int, not a bool, so callers get back whatever number was stored. This
        /// class does not collapse it to 0 or 1.
        /// </summary>
        private int _IsVisible = 0;
        private string _FieldTitle = "";
        /// <summary>
        /// FieldTitle and FieldCustomTitle are independent strings. Neither falls back to the other
        /// when empty, so choosing between them is left to the caller.
        /// </summary>
        private string _FieldCustomTitle = "";
        /// <summary>
        /// ValueOption is kept as one string; this class does not split or parse it.
        /// </summary>
        private string _ValueOption = "";
        private int _ColorID = 0;
        private int _OrderNum = 0;
        private string _Remark = "";

        public FieldCustomObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public FieldCustomObject(IDataRecord record)
        {
            // Each literal must match a column name in the record; the property names play no part
            // in loading.
            FieldLoader loader = new FieldLoader(record);
            loader.LoadInt32("CustomID", ref _CustomID);
            loader.LoadInt32("GroupID", ref _GroupID);
            loader.LoadInt32("FieldID", ref _FieldID);
            loader.LoadString("FieldName", ref _FieldName);
            loader.LoadInt32("FieldType", ref _FieldType);
            loader.LoadInt32("IsVisible", ref _IsVisible);
            loader.LoadString("FieldTitle", ref _FieldTitle);
            loader.LoadString("FieldCustomTitle", ref _FieldCustomTitle);
            loader.LoadString("ValueOption", ref _ValueOption);
            loader.LoadInt32("ColorID", ref _ColorID);
            loader.LoadInt32("OrderNum", ref _OrderNum);
            loader.LoadString("Remark", ref _Remark);
        }

        public int CustomID
        {
            get { return _CustomID; }
            set { _CustomID = value; }
        }

        public int GroupID
        {
            get { return _GroupID; }
            set { _GroupID = value; }
        }

        public int FieldID
        {
            get { return _FieldID; }
            set { _FieldID = value; }
        }

        public string FieldName
        {
            get { return _FieldName; }
            set { _FieldName = value; }
        }

        public int FieldType
        {
            get { return _FieldType; }
            set { _FieldType = value; }
        }

        public int IsVisible
        {
            get { return _IsVisible; }
            set { _IsVisible = value; }
        }

        public string FieldTitle
        {
            get { return _FieldTitle; }
            set { _FieldTitle = value; }
        }

        public string FieldCustomTitle
        {
            get { return _FieldCustomTitle; }
            set { _FieldCustomTitle = value; }
        }

        public string ValueOption
        {
            get { return _ValueOption; }
            set { _ValueOption = value; }
        }

        public int ColorID
        {
            get { return _ColorID; }
            set { _ColorID = value; }
        }

        public int OrderNum
        {
            get { return _OrderNum; }
            set { _OrderNum = value; }
        }

        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
    }
}
