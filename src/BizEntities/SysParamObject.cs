/*
 * Holds one parameter record as a name/value pair of strings plus two int IDs, behind get/set
 * properties that store values unchecked. It is filled by setters or from an IDataRecord through
 * FieldLoader.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One SysParam row; each property carries the column of the same name.
    /// </summary>
    public class SysParamObject
    {
        private int _ParamID = 0;
        private int _MemberID = 0;
        private string _ParamName = "";
        /// <summary>
        /// ParamValue is kept as a string whatever it holds; nothing here parses it, and it is
        /// returned as loaded or set.
        /// </summary>
        private string _ParamValue = "";

        public SysParamObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public SysParamObject(IDataRecord record)
        {
            // Fields are passed by ref so the loader writes them directly, without going through
            // the setters.
            FieldLoader loader = new FieldLoader(record);
            loader.LoadInt32("ParamID", ref _ParamID);
            loader.LoadInt32("MemberID", ref _MemberID);
            loader.LoadString("ParamName", ref _ParamName);
            loader.LoadString("ParamValue", ref _ParamValue);
        }

        public int ParamID
        {
            get { return _ParamID; }
            set { _ParamID = value; }
        }

        public int MemberID
        {
            get { return _MemberID; }
            set { _MemberID = value; }
        }

        public string ParamName
        {
            get { return _ParamName; }
            set { _ParamName = value; }
        }

        public string ParamValue
        {
            get { return _ParamValue; }
            set { _ParamValue = value; }
        }
    }
}
