using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One INV_GoodsUnit row; each property carries the column of the same name.
    /// </summary>
    public class InvGoodsUnitObject
    {
        private int _GoodsUnitID = 0;
        private string _GoodsUnitName = "";
        private string _Remark = "";

        public InvGoodsUnitObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public InvGoodsUnitObject(IDataRecord record)
        {
            FieldLoader loader = new FieldLoader(record);
            loader.LoadInt32("GoodsUnitID", ref _GoodsUnitID);
            loader.LoadString("GoodsUnitName", ref _GoodsUnitName);
            loader.LoadString("Remark", ref _Remark);
        }

        public int GoodsUnitID
        {
            get { return _GoodsUnitID; }
            set { _GoodsUnitID = value; }
        }

        public string GoodsUnitName
        {
            get { return _GoodsUnitName; }
            set { _GoodsUnitName = value; }
        }

        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
    }
}
