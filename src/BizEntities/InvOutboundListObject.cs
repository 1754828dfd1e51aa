/*
 * Holds one outbound list record: an id and two serial numbers, and the organisation, dealer and
 * member it belongs to. It also carries the outbound date, type and status, consignee details,
 * quantity and amount, express shipment data with three image references, and the people and user
 * tied to it. The parameterless constructor starts every field at its default for filling through
 * setters. The IDataRecord constructor fills fields through a FieldLoader that writes the backing
 * fields by ref. No property validates its value or keeps related properties in step.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One Inv_OutboundList row; each property carries the column of the same name.
    /// </summary>
    public class InvOutboundListObject
    {
        private int _OutboundListID = 0;
        /// <summary>
        /// OutboundListSN and OutboundListSN2 are separate strings. Neither is produced from
        /// OutboundListID or from the other in this class.
        /// </summary>
        private string _OutboundListSN = "";
        private string _OutboundListSN2 = "";
        private int _MemberID = 0;
        private int _OrgID = 0;
        private string _OrgName = "";
        /// <summary>
        /// OutboundDate starts at DateTime.MinValue because DateTime cannot be null. A date that
        /// reads as DateTime.MinValue means either that nothing assigned it or that the stored
        /// value really is that minimum.
        /// </summary>
        private DateTime _OutboundDate = DateTime.MinValue;
        private int _OutboundTypeID = 0;
        private int _Status = 0;
        /// <summary>
        /// Four id/name pairs are loaded from separate columns and set separately: DealerID and
        /// DealerName, OrgID and OrgName, UserID and UserName, ExpressCompanyID and ExpressCompany.
        /// Changing an id never updates its name, so the two agree only when both are set together.
        /// </summary>
        private int _DealerID = 0;
        private string _SaleOrderSN = "";
        private string _Consignee = "";
        private string _ConsigneePhone = "";
        private string _ConsigneeAddress = "";
        /// <summary>
        /// Quantity, Amount and RealFreight are decimal, so base-10 figures stay exact: 0.10 plus
        /// 0.20 sums to exactly 0.30. Nothing here computes Amount from Quantity or adds freight to
        /// it.
        /// </summary>
        private decimal _Quantity = 0;
        private decimal _Amount = 0;
        private string _TrackingNumber = "";
        private int _ExpressCompanyID = 0;
        private string _ExpressCompany = "";
        private decimal _RealFreight = 0;
        /// <summary>
        /// The three express bill image fields are independent strings, and none is derived from
        /// ExpressBillImage. Replacing the main image leaves the small and big ones as they were.
        /// </summary>
        private string _ExpressBillImage = "";
        private string _ExpressBillSmallImage = "";
        private string _ExpressBillBigImage = "";
        private string _Manager = "";
        private string _MakeBillMan = "";
        private int _UserID = 0;
        private string _UserName = "";
        private string _OrderSN = "";
        private string _Remark = "";
        private string _DealerName = "";

        public InvOutboundListObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public InvOutboundListObject(IDataRecord record)
        {
            // The loader lives only inside the constructor, so the new object holds no link to the
            // record. A reader passed in can advance afterwards without changing this instance.
            FieldLoader loader = new FieldLoader(record);
            loader.LoadInt32("OutboundListID", ref _OutboundListID);
            loader.LoadString("OutboundListSN", ref _OutboundListSN);
            loader.LoadString("OutboundListSN2", ref _OutboundListSN2);
            loader.LoadInt32("MemberID", ref _MemberID);
            loader.LoadInt32("OrgID", ref _OrgID);
            loader.LoadString("OrgName", ref _OrgName);
            loader.LoadDateTime("OutboundDate", ref _OutboundDate);
            loader.LoadInt32("OutboundTypeID", ref _OutboundTypeID);
            loader.LoadInt32("Status", ref _Status);
            loader.LoadInt32("DealerID", ref _DealerID);
            loader.LoadString("SaleOrderSN", ref _SaleOrderSN);
            loader.LoadString("Consignee", ref _Consignee);
            loader.LoadString("ConsigneePhone", ref _ConsigneePhone);
            loader.LoadString("ConsigneeAddress", ref _ConsigneeAddress);
            // The quantity, amount and freight columns go through LoadDecimal because their fields
            // are decimal. A ref argument must match the parameter type exactly, so LoadInt32
            // would not compile here.
            loader.LoadDecimal("Quantity", ref _Quantity);
            loader.LoadDecimal("Amount", ref _Amount);
            loader.LoadString("TrackingNumber", ref _TrackingNumber);
            loader.LoadInt32("ExpressCompanyID", ref _ExpressCompanyID);
            loader.LoadString("ExpressCompany", ref _ExpressCompany);
            loader.LoadDecimal("RealFreight", ref _RealFreight);
            loader.LoadString("ExpressBillImage", ref _ExpressBillImage);
            loader.LoadString("ExpressBillSmallImage", ref _ExpressBillSmallImage);
            loader.LoadString("ExpressBillBigImage", ref _ExpressBillBigImage);
            loader.LoadString("Manager", ref _Manager);
            loader.LoadString("MakeBillMan", ref _MakeBillMan);
            // UserID and the string fields after it load the same way. The calls only mirror the
            // field list, so moving one changes nothing.
            loader.LoadInt32("UserID", ref _UserID);
            loader.LoadString("UserName", ref _UserName);
            loader.LoadString("OrderSN", ref _OrderSN);
            loader.LoadString("Remark", ref _Remark);
            loader.LoadString("DealerName", ref _DealerName);
        }

        public int OutboundListID
        {
            get { return _OutboundListID; }
            set { _OutboundListID = value; }
        }

        public string OutboundListSN
        {
            get { return _OutboundListSN; }
            set { _OutboundListSN = value; }
        }

        public string OutboundListSN2
        {
            get { return _OutboundListSN2; }
            set { _OutboundListSN2 = value; }
        }

        public int MemberID
        {
            get { return _MemberID; }
            set { _MemberID = value; }
        }

        public int OrgID
        {
            get { return _OrgID; }
            set { _OrgID = value; }
        }

        public string OrgName
        {
            get { return _OrgName; }
            set { _OrgName = value; }
        }

        public DateTime OutboundDate
        {
            get { return _OutboundDate; }
            set { _OutboundDate = value; }
        }

        public int OutboundTypeID
        {
            get { return _OutboundTypeID; }
            set { _OutboundTypeID = value; }
        }

        /// <summary>
        /// Status is a raw int; no name or rule is attached to it here.
        /// </summary>
        public int Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        public int DealerID
        {
            get { return _DealerID; }
            set { _DealerID = value; }
        }

        public string SaleOrderSN
        {
            get { return _SaleOrderSN; }
            set { _SaleOrderSN = value; }
        }

        public string Consignee
        {
            get { return _Consignee; }
            set { _Consignee = value; }
        }

        public string ConsigneePhone
        {
            get { return _ConsigneePhone; }
            set { _ConsigneePhone = value; }
        }

        public string ConsigneeAddress
        {
            get { return _ConsigneeAddress; }
            set { _ConsigneeAddress = value; }
        }

        public decimal Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }

        public decimal Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }

        public string TrackingNumber
        {
            get { return _TrackingNumber; }
            set { _TrackingNumber = value; }
        }

        public int ExpressCompanyID
        {
            get { return _ExpressCompanyID; }
            set { _ExpressCompanyID = value; }
        }

        public string ExpressCompany
        {
            get { return _ExpressCompany; }
            set { _ExpressCompany = value; }
        }

        public decimal RealFreight
        {
            get { return _RealFreight; }
            set { _RealFreight = value; }
        }

        public string ExpressBillImage
        {
            get { return _ExpressBillImage; }
            set { _ExpressBillImage = value; }
        }

        public string ExpressBillSmallImage
        {
            get { return _ExpressBillSmallImage; }
            set { _ExpressBillSmallImage = value; }
        }

        public string ExpressBillBigImage
        {
            get { return _ExpressBillBigImage; }
            set { _ExpressBillBigImage = value; }
        }

        public string Manager
        {
            get { return _Manager; }
            set { _Manager = value; }
        }

        public string MakeBillMan
        {
            get { return _MakeBillMan; }
            set { _MakeBillMan = value; }
        }

        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        public string OrderSN
        {
            get { return _OrderSN; }
            set { _OrderSN = value; }
        }

        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        public string DealerName
        {
            get { return _DealerName; }
            set { _DealerName = value; }
        }
    }
}
