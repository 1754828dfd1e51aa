/*
 * Gives each test its own SQLite file in a new temporary folder, built by running a SQL script,
 * and points every static helper connection string at it; Dispose deletes the folder. Because
 * those strings are static and shared, the assembly attribute turns off parallel test runs, so one
 * test cannot redirect another's connections.
 */
using System;
using System.Data;
using System.IO;
using IxsaZo.Portal.Facilities;
using Microsoft.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxsaZo.Portal.DAC.Tests
{
    /// <summary>
    /// A fresh database from ScSale.sql in a temporary folder for each test, with every
    /// connection string pointed at it.
    /// </summary>
    public abstract class DatabaseTest : IDisposable
    {
        public string Folder { get; private set; }
        public string DbPath { get; private set; }

        protected DatabaseTest()
        {
            Folder = Path.Combine(Path.GetTempPath(), "ScSale-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            DbPath = Path.Combine(Folder, "ScSale.mdb");
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + DbPath))
            {
                conn.Open();
                SqliteCommand cmd = conn.CreateCommand();
                cmd.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Database", "ScSale.sql"));
                // The whole script runs as one command; Microsoft.Data.Sqlite executes each of its
                // statements in turn.
                cmd.ExecuteNonQuery();
            }
            OleDbHelper.CONN_STRING = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DbPath;
            SqlHelper.CONN_STRING_FHD = "Data Source=" + DbPath;
            SqlHelper.CONN_STRING_TBEATERP = "Data Source=" + DbPath;
            SqlHelper.CONN_STRING_MIDAVEL = "Data Source=" + DbPath;
        }

        protected static void ExecuteSql(string sql)
        {
            OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql);
        }

        protected static DataTable ExecuteQuery(string sql)
        {
            return OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, sql).Tables[0];
        }

        public void Dispose()
        {
            // Pooled SQLite connections keep the file open; clearing the pools first lets the
            // recursive delete remove it.
            SqliteConnection.ClearAllPools();
            Directory.Delete(Folder, true);
        }
    }
}
