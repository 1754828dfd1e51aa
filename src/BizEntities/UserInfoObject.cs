/*
 * Holds one user record of nine fields: IDs, names, two password strings, a user type, a row limit
 * and a remark. They sit behind get/set properties that store values as given. An instance is
 * either built empty and filled by setters, or built from an IDataRecord, where a FieldLoader
 * writes each named column into its backing field by ref.
 */
using System;
using System.Data;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.BizEntities
{
    /// <summary>
    /// One UserInfo row; each property carries the column of the same name.
    /// </summary>
    public class UserInfoObject
    {
        private int _UserID = 0;
        private int _MemberID = 0;
        private string _UserName = "";
        private string _LoginName = "";
        /// <summary>
        /// Both password fields are plain strings, held and returned exactly as loaded or set; this
        /// class applies no transformation to them.
        /// </summary>
        private string _PassWord = "";
        private string _PassWord2 = "";
        private int _UserType = 0;
        /// <summary>
        /// LimitRowCount defaults to 0 and takes any int, and this class gives 0 no special
        /// meaning.
        /// </summary>
        private int _LimitRowCount = 0;
        private string _Remark = "";

        public UserInfoObject()
        {
        }

        /// <summary>Loads each column the record has; the others keep their defaults.</summary>
        public UserInfoObject(IDataRecord record)
        {
            // One loader covers all nine reads, and each string names the column.
            FieldLoader loader = new FieldLoader(record);
            loader.LoadInt32("UserID", ref _UserID);
            loader.LoadInt32("MemberID", ref _MemberID);
            loader.LoadString("UserName", ref _UserName);
            loader.LoadString("LoginName", ref _LoginName);
            loader.LoadString("PassWord", ref _PassWord);
            loader.LoadString("PassWord2", ref _PassWord2);
            loader.LoadInt32("UserType", ref _UserType);
            loader.LoadInt32("LimitRowCount", ref _LimitRowCount);
            loader.LoadString("Remark", ref _Remark);
        }

        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        public int MemberID
        {
            get { return _MemberID; }
            set { _MemberID = value; }
        }

        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        public string LoginName
        {
            get { return _LoginName; }
            set { _LoginName = value; }
        }

        public string PassWord
        {
            get { return _PassWord; }
            set { _PassWord = value; }
        }

        public string PassWord2
        {
            get { return _PassWord2; }
            set { _PassWord2 = value; }
        }

        /// <summary>
        /// UserType is an int with no range check here.
        /// </summary>
        public int UserType
        {
            get { return _UserType; }
            set { _UserType = value; }
        }

        public int LimitRowCount
        {
            get { return _LimitRowCount; }
            set { _LimitRowCount = value; }
        }

        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
    }
}
