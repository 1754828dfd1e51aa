/*
 * Holds one member record: an id, a name, a start and an end date, the last visit time and a login
 * count. Fields are filled either through setters or from an IDataRecord by a FieldLoader that
 * writes each one by ref.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One MemberInfo row; each property carries the column of the same name.
    /// </summary>
    public class MemberInfoObject
    {
        private int _MemberID = 0;
        private string _MemberName = "";
        private DateTime _StartDate = DateTime.MinValue;
        /// <summary>
        /// EndDate is not checked against StartDate, so an end before the start is stored as given.
        /// Both dates stay at DateTime.MinValue until set or loaded.
        /// </summary>
        private DateTime _EndDate = DateTime.MinValue;
        private DateTime _LastVisitorTime = DateTime.MinValue;
        /// <summary>
        /// LoginTimes is only stored; nothing here increments it or updates LastVisitorTime when
        /// the object is read.
        /// </summary>
        private int _LoginTimes = 0;

        public MemberInfoObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public MemberInfoObject(IDataRecord record)
        {
            FieldLoader loader = new FieldLoader(record);
            loader.LoadInt32("MemberID", ref _MemberID);
            loader.LoadString("MemberName", ref _MemberName);
            loader.LoadDateTime("StartDate", ref _StartDate);
            loader.LoadDateTime("EndDate", ref _EndDate);
            loader.LoadDateTime("LastVisitorTime", ref _LastVisitorTime);
            loader.LoadInt32("LoginTimes", ref _LoginTimes);
        }

        public int MemberID
        {
            get { return _MemberID; }
            set { _MemberID = value; }
        }

        public string MemberName
        {
            get { return _MemberName; }
            set { _MemberName = value; }
        }

        public DateTime StartDate
        {
            get { return _StartDate; }
            set { _StartDate = value; }
        }

        public DateTime EndDate
        {
            get { return _EndDate; }
            set { _EndDate = value; }
        }

        public DateTime LastVisitorTime
        {
            get { return _LastVisitorTime; }
            set { _LastVisitorTime = value; }
        }

        public int LoginTimes
        {
            get { return _LoginTimes; }
            set { _LoginTimes = value; }
        }
    }
}
