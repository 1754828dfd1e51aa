/*
 * Builds a throwaway SQLite database from the ScSale.sql script in a folder of its own, points
 * every data-access connection string at that file, then saves and reads back a company, inserts
 * and looks up a parameter, and passes 1234.5 to NumGetStr, printing each result. The schema and
 * the connection strings must both be in place before the first helper call. At the end the folder
 * is deleted.
 */
using System;
using System.IO;
using IxsaZo.Portal.BizEntities;
using IxsaZo.Portal.DAC;
using IxsaZo.Portal.Facilities;
using Microsoft.Data.Sqlite;

namespace IxsaZo.Portal.Example
{
    /// <summary>Creates a database from ScSale.sql, runs a few jobs on it and prints what they return.</summary>
    public static class Program
    {
        public static void Main()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each run gets its own folder
            // and runs cannot collide.
            string folder = Path.Combine(Path.GetTempPath(), "scsale-example-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string dbPath = Path.Combine(folder, "ScSale.mdb");
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + dbPath))
            {
                conn.Open();
                SqliteCommand cmd = conn.CreateCommand();
                // The script is read from a Database folder beside the built program, so it must
                // be copied to the output, and its whole text goes in as one command.
                cmd.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Database", "ScSale.sql"));
                cmd.ExecuteNonQuery();
            }
            // All four connection strings name the same file, so every helper works on the
            // database just created.
            OleDbHelper.CONN_STRING = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dbPath;
            SqlHelper.CONN_STRING_FHD = "Data Source=" + dbPath;
            SqlHelper.CONN_STRING_TBEATERP = "Data Source=" + dbPath;
            SqlHelper.CONN_STRING_MIDAVEL = "Data Source=" + dbPath;

            CompanyInfoObject company = new CompanyInfoObject();
            company.CompanyName = "上海电机有限公司";
            company.ContactPhone = "021-12345678";
            CompanyInfos.CompanyInfoUpdate(company);
            // Indexing [0] assumes the table holds at least one row after the update.
            CompanyInfoObject saved = CompanyInfos.CompanyInfoGetListAll()[0];
            Console.WriteLine("Company: " + saved.CompanyID + " " + saved.CompanyName + " " + saved.ContactPhone);

            SysParams.SysParamInsert(1, "Currency", "CNY");
            SysParamObject param = SysParams.SysParamGeByParamName("Currency");
            Console.WriteLine("Parameter: " + param.ParamName + " = " + param.ParamValue);

            Console.WriteLine("1234.5 in capitals: " + InvOutboundListDetails.NumGetStr(1234.5));

            // Pooled connections can keep the database file open, and clearing them first lets the
            // recursive delete remove it.
            SqliteConnection.ClearAllPools();
            Directory.Delete(folder, true);
        }
    }
}
