using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One EquipMoveDetail row; each property carries the column of the same name.
    /// </summary>
    public class EquipMoveDetailObject
    {
        private int _DetailID = 0;
        private int _MoveID = 0;
        private int _EquipID = 0;
        private string _NewEquipUser = "";
        private string _Remark = "";

        public EquipMoveDetailObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public EquipMoveDetailObject(IDataRecord record)
        {
            FieldLoader loader = new FieldLoader(record);
            loader.LoadInt32("DetailID", ref _DetailID);
            loader.LoadInt32("MoveID", ref _MoveID);
            loader.LoadInt32("EquipID", ref _EquipID);
            loader.LoadString("NewEquipUser", ref _NewEquipUser);
            loader.LoadString("Remark", ref _Remark);
        }

        public int DetailID
        {
            get { return _DetailID; }
            set { _DetailID = value; }
        }

        public int MoveID
        {
            get { return _MoveID; }
            set { _MoveID = value; }
        }

        public int EquipID
        {
            get { return _EquipID; }
            set { _EquipID = value; }
        }

        public string NewEquipUser
        {
            get { return _NewEquipUser; }
            set { _NewEquipUser = value; }
        }

        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
    }
}
