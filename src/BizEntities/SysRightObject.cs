/*
 * Holds one right record of eight fields, including a Url string and the Pos, RightLevel and State
 * integers, behind get/set properties that store values unchecked. It is filled either by setters
 * after the parameterless constructor or from an IDataRecord, where a FieldLoader writes each
 * named column into its backing field by ref.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One SysRight row; each property carries the column of the same name.
    /// </summary>
    public class SysRightObject
    {
        private int _RightID = 0;
        private string _RightName = "";
        /// <summary>
        /// ParentRightID starts at 0, the same value RightID has before loading.
        /// </summary>
        private int _ParentRightID = 0;
        private string _Url = "";
        private string _Remark = "";
        private int _Pos = 0;
        private int _RightLevel = 0;
        /// <summary>
        /// State, RightLevel and Pos are plain ints, and no set of allowed values is enforced here.
        /// </summary>
        private int _State = 0;

        public SysRightObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public SysRightObject(IDataRecord record)
        {
            // One loader reads all eight columns, and the string in each call names the column.
            FieldLoader loader = new FieldLoader(record);
            loader.LoadInt32("RightID", ref _RightID);
            loader.LoadString("RightName", ref _RightName);
            loader.LoadInt32("ParentRightID", ref _ParentRightID);
            loader.LoadString("Url", ref _Url);
            loader.LoadString("Remark", ref _Remark);
            loader.LoadInt32("Pos", ref _Pos);
            loader.LoadInt32("RightLevel", ref _RightLevel);
            loader.LoadInt32("State", ref _State);
        }

        public int RightID
        {
            get { return _RightID; }
            set { _RightID = value; }
        }

        public string RightName
        {
            get { return _RightName; }
            set { _RightName = value; }
        }

        public int ParentRightID
        {
            get { return _ParentRightID; }
            set { _ParentRightID = value; }
        }

        /// <summary>
        /// Url is returned exactly as stored, empty by default, with no validation.
        /// </summary>
        public string Url
        {
            get { return _Url; }
            set { _Url = value; }
        }

        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        public int Pos
        {
            get { return _Pos; }
            set { _Pos = value; }
        }

        public int RightLevel
        {
            get { return _RightLevel; }
            set { _RightLevel = value; }
        }

        public int State
        {
            get { return _State; }
            set { _State = value; }
        }
    }
}
