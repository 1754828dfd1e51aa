/*
 * Reads, lists, deletes, inserts and updates rows of the CompanyInfo table through OleDbHelper on
 * CONN_STRING, each call building its own SQL text and parameter array. Rows read are turned into
 * CompanyInfoObject instances straight from the open reader, and the list method collects them
 * into a CompanyInfoList. The object-based CompanyInfoUpdate routes a whole CompanyInfoObject to
 * either the field-by-field update or the insert, depending on its key. Because OleDb binds
 * text-command parameters by position rather than by name, each parameter array has to stay in the
 * same order as the placeholders in its SQL.
 */
using System.Data;
using System.Data.OleDb;
using IxsaZo.Portal.BizEntities;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.DAC
{
    public class CompanyInfos
    {

        /// <summary>
        /// Looks up one company by key; returns null when no row matches, and if several rows match
        /// only the first one read is used.
        /// </summary>
        public static CompanyInfoObject CompanyInfoGeByID(int CompanyID)
        {
            CompanyInfoObject cio = null;
            string sqlselect = "Select * From CompanyInfo Where CompanyID=@CompanyID ";
            OleDbParameter[] parameters =  {
                new OleDbParameter("@CompanyID",SqlDbType.Int)
            };
            // This assignment replaces whatever value the constructor call stored; with positional
            // binding, this single entry fills the only placeholder in the Where clause.
            parameters[0].Value = CompanyID;
            // The object is built while the reader is still open; the using block disposes the
            // reader before returning, so nothing can read from dr afterwards.
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sqlselect, parameters))
            {
                if (dr.Read())
                    cio = new CompanyInfoObject(dr);
            }
            return cio;
        }

        /// <summary>
        /// Reads every row with no filter or ordering; an empty table gives an empty list, not
        /// null.
        /// </summary>
        public static CompanyInfoList CompanyInfoGetListAll()
        {
            CompanyInfoList CompanyInfoList = new CompanyInfoList();
            string SqlSelect = "Select * FROM CompanyInfo ";
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, SqlSelect, null))
            {
                while (dr.Read())
                {
                    CompanyInfoList.Add(new CompanyInfoObject(dr));
                }
            }
            return CompanyInfoList;
        }
        
        /// <summary>
        /// The result of ExecuteNonQuery is not used, so a caller cannot tell whether any row was
        /// actually deleted.
        /// </summary>
        public static void CompanyInfoDelete(int CompanyID)
        {
            string SqlDelete = "Delete From CompanyInfo Where CompanyID=@CompanyID";
            OleDbParameter[] parameters =
                    {
                         new OleDbParameter("@CompanyID",SqlDbType.Int)
                    };
            parameters[0].Value = CompanyID;
            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, SqlDelete, parameters);
        }

        /// <summary>
        /// CompanyID is not in the column list, so this method supplies no key and returns none; a
        /// caller that needs the new key has to look it up separately.
        /// </summary>
        public static void CompanyInfoInsert(string CompanyName, string LegalMan, string ContactMan,
                                             string ContactPhone, string PurchaseContactMan,
                                             string PurchaseContactPhone, string Address,
                                             string Fax, string ZipCode, string TaxNo, 
                                             string BankName, string Account, 
                                             string TaxContactMan, string Remark)
        {
            string SqlInsert =@"Insert Into CompanyInfo (CompanyName,LegalMan,ContactMan,ContactPhone,PurchaseContactMan,PurchaseContactPhone,
               Address,Fax, ZipCode,TaxNo,BankName,Account,TaxContactMan,Remark) Values (@CompanyName,@LegalMan,@ContactMan,
               @ContactPhone,@PurchaseContactMan,@PurchaseContactPhone,@Address,@Fax, @ZipCode,@TaxNo,@BankName,@Account,@TaxContactMan,@Remark)";

            // OleDb text commands bind by position, so this array has to follow the order of the @
            // placeholders in SqlInsert; reordering only one of them shifts values into the wrong
            // columns without any error.
            OleDbParameter[] parameters =
                    {
                         new OleDbParameter("@CompanyName",SqlDbType.NVarChar),
                         new OleDbParameter("@LegalMan",SqlDbType.NVarChar),
                         new OleDbParameter("@ContactMan",SqlDbType.NVarChar),
                         new OleDbParameter("@ContactPhone",SqlDbType.NVarChar),
                         new OleDbParameter("@PurchaseContactMan",SqlDbType.NVarChar),
                         new OleDbParameter("@PurchaseContactPhone",SqlDbType.NVarChar),
                         new OleDbParameter("@Address",SqlDbType.NVarChar),
                         new OleDbParameter("@Fax",SqlDbType.NVarChar),
                         new OleDbParameter("@ZipCode",SqlDbType.NVarChar),
                         new OleDbParameter("@TaxNo",SqlDbType.NVarChar),
                         new OleDbParameter("@BankName",SqlDbType.NVarChar),
                         new OleDbParameter("@Account",SqlDbType.NVarChar),
                         new OleDbParameter("@TaxContactMan",SqlDbType.NVarChar),
                         new OleDbParameter("@Remark",SqlDbType.NVarChar)
                    };

            // Indices 0 to 13 follow the parameter array above, which in turn follows the column
            // order in SqlInsert.
            parameters[0].Value = CompanyName;
            parameters[1].Value = LegalMan;
            parameters[2].Value = ContactMan;
            parameters[3].Value = ContactPhone;
            parameters[4].Value = PurchaseContactMan;
            parameters[5].Value = PurchaseContactPhone;
            parameters[6].Value = Address;
            parameters[7].Value = Fax;
            parameters[8].Value = ZipCode;
            parameters[9].Value = TaxNo;
            parameters[10].Value = BankName;
            parameters[11].Value = Account;
            parameters[12].Value = TaxContactMan;
            parameters[13].Value = Remark;
            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, SqlInsert, parameters);
        }

        /// <summary>
        /// Overwrites all fourteen text columns of the row with this CompanyID; if no row matches,
        /// nothing changes and the caller is not told.
        /// </summary>
        public static void CompanyInfoUpdate(int CompanyID, string CompanyName, string LegalMan,
                                             string ContactMan, string ContactPhone, 
                                             string PurchaseContactMan, string PurchaseContactPhone,
                                             string Address, string Fax, string ZipCode, string TaxNo, 
                                             string BankName, string Account, 
                                             string TaxContactMan, string Remark)
        {
            string SqlUpdate =
                @"Update CompanyInfo Set CompanyName=@CompanyName,LegalMan=@LegalMan,ContactMan=@ContactMan,
               ContactPhone=@ContactPhone,PurchaseContactMan=@PurchaseContactMan,PurchaseContactPhone=@PurchaseContactPhone,Address=@Address,Fax=@Fax,
               ZipCode=@ZipCode,TaxNo=@TaxNo,BankName=@BankName,Account=@Account,TaxContactMan=@TaxContactMan,Remark=@Remark
               Where CompanyID= @CompanyID";
            // @CompanyID comes last because its placeholder is last, in the Where clause; with
            // positional binding, moving it to the front would send CompanyID into CompanyName and
            // every other value one column over.
            OleDbParameter[] parameters =
                    {
                         new OleDbParameter("@CompanyName",SqlDbType.NVarChar),
                         new OleDbParameter("@LegalMan",SqlDbType.NVarChar),
                         new OleDbParameter("@ContactMan",SqlDbType.NVarChar),
                         new OleDbParameter("@ContactPhone",SqlDbType.NVarChar),
                         new OleDbParameter("@PurchaseContactMan",SqlDbType.NVarChar),
                         new OleDbParameter("@PurchaseContactPhone",SqlDbType.NVarChar),
                         new OleDbParameter("@Address",SqlDbType.NVarChar),
                         new OleDbParameter("@Fax",SqlDbType.NVarChar),
                         new OleDbParameter("@ZipCode",SqlDbType.NVarChar),
                         new OleDbParameter("@TaxNo",SqlDbType.NVarChar),
                         new OleDbParameter("@BankName",SqlDbType.NVarChar),
                         new OleDbParameter("@Account",SqlDbType.NVarChar),
                         new OleDbParameter("@TaxContactMan",SqlDbType.NVarChar),
                         new OleDbParameter("@Remark",SqlDbType.NVarChar),
                         new OleDbParameter("@CompanyID",SqlDbType.Int)

                    };
            parameters[0].Value = CompanyName;
            parameters[1].Value = LegalMan;
            parameters[2].Value = ContactMan;
            parameters[3].Value = ContactPhone;
            parameters[4].Value = PurchaseContactMan;
            parameters[5].Value = PurchaseContactPhone;
            parameters[6].Value = Address;
            parameters[7].Value = Fax;
            parameters[8].Value = ZipCode;
            parameters[9].Value = TaxNo;
            parameters[10].Value = BankName;
            parameters[11].Value = Account;
            parameters[12].Value = TaxContactMan;
            parameters[13].Value = Remark;
            // Index 14 is the key used by the Where clause, not a column being set.
            parameters[14].Value = CompanyID;
            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, SqlUpdate, parameters);
        }

        /// <summary>
        /// Saves cio by its key: for example CompanyID 7 updates row 7, while 0 or a negative value
        /// inserts a new row and does not write the new key back into cio. A null cio throws at the
        /// first property access.
        /// </summary>
        public static int CompanyInfoUpdate(CompanyInfoObject cio)
        {
            if (cio.CompanyID > 0)
            {
                CompanyInfoUpdate(cio.CompanyID, cio.CompanyName, cio.LegalMan, cio.ContactMan,
                                  cio.ContactPhone, cio.PurchaseContactMan, cio.PurchaseContactPhone, cio.Address,
                                  cio.Fax, cio.ZipCode, cio.TaxNo, cio.BankName, cio.Account,
                                  cio.TaxContactMan, cio.Remark);
            }
            else
            {
                CompanyInfoInsert(cio.CompanyName, cio.LegalMan, cio.ContactMan,
                                  cio.ContactPhone, cio.PurchaseContactMan, cio.PurchaseContactPhone, cio.Address,
                                  cio.Fax, cio.ZipCode, cio.TaxNo, cio.BankName, cio.Account,
                                  cio.TaxContactMan, cio.Remark);        
            }
            // Returns 1 in every case, whether an update or an insert ran and however many rows it
            // affected.
            return 1;
        }
    }
}
