/*
 * Holds one equipment-move detail as plain fields behind get/set properties, filled directly or
 * from a data record through a FieldLoader. The record constructor passes each of the nine backing
 * fields by reference under its name without the underscore. MoveID has the same name as
 * EquipMoveObject's key and EquipID the same as EquipInfoObject's, but no reference between the
 * objects is kept or checked here.
 */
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
        /// <summary>
        /// Zero until loaded or set, and nothing here confirms a matching move exists.
        /// </summary>
        private int _MoveID = 0;
        private int _EquipID = 0;
        private string _NewEquipUser = "";
        private string _Remark = "";
        /// <summary>
        /// MoveTitle, EquipName, EquipCode and EquipModal are independent copies held beside the
        /// ids. Changing EquipID does not refresh them.
        /// </summary>
        private string _MoveTitle = "";
        private string _EquipName = "";
        private string _EquipCode = "";
        private string _EquipModal = "";

        /// <summary>
        /// Leaves ints at 0 and strings empty.
        /// </summary>
        public EquipMoveDetailObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public EquipMoveDetailObject(IDataRecord record)
        {
            // Reads whatever row the record currently exposes, so a data reader must be positioned
            // by Read first.
            FieldLoader loader = new FieldLoader(record);
            // The three ints use LoadInt32 and the six strings LoadString, since ref arguments
            // must match field types exactly.
            loader.LoadInt32("DetailID", ref _DetailID);
            loader.LoadInt32("MoveID", ref _MoveID);
            loader.LoadInt32("EquipID", ref _EquipID);
            loader.LoadString("NewEquipUser", ref _NewEquipUser);
            loader.LoadString("Remark", ref _Remark);
            loader.LoadString("MoveTitle", ref _MoveTitle);
            loader.LoadString("EquipName", ref _EquipName);
            loader.LoadString("EquipCode", ref _EquipCode);
            loader.LoadString("EquipModal", ref _EquipModal);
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

        public string MoveTitle
        {
            get { return _MoveTitle; }
            set { _MoveTitle = value; }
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

        public string EquipModal
        {
            get { return _EquipModal; }
            set { _EquipModal = value; }
        }
    }
}
