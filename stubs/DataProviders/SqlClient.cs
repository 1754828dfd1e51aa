// Stand-in for SQL Server and its System.Data.SqlClient provider (no server here): the provider
// types the library calls, in their own namespace, running on SQLite through StandIn.cs.
using System.Data;
using DataProviders;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection : StandInConnection
    {
        public SqlConnection(string connectionString) : base(connectionString) { }

        internal override StandInTransaction CreateTransaction(SqliteTransaction inner) { return new SqlTransaction(this, inner); }
        protected override System.Data.Common.DbCommand CreateDbCommand() { return new SqlCommand("", this); }
    }

    public sealed class SqlTransaction : StandInTransaction
    {
        internal SqlTransaction(SqlConnection connection, SqliteTransaction inner) : base(connection, inner) { }
    }

    public sealed class SqlParameter : StandInParameter
    {
        public SqlParameter() { }
        public SqlParameter(string name, SqlDbType dbType) { ParameterName = name; SqlDbType = dbType; }
        public SqlDbType SqlDbType { get; set; } = SqlDbType.NVarChar;
    }

    public sealed class SqlCommand : StandInCommand
    {
        /// <summary>
        /// Only this constructor is here, while SqlCommand also has parameterless, text-only and
        /// transaction overloads.
        /// </summary>
        public SqlCommand(string cmdText, SqlConnection connection) { CommandText = cmdText; Connection = connection; }

        protected override System.Data.Common.DbParameter CreateDbParameter() { return new SqlParameter(); }

        internal override StandInDataReader CreateReader(SqliteDataReader inner, SqliteCommand command, StandInConnection closeWith)
        {
            return new SqlDataReader(inner, command, closeWith);
        }
    }

    public sealed class SqlDataReader : StandInDataReader
    {
        internal SqlDataReader(SqliteDataReader inner, SqliteCommand command, StandInConnection closeWith) : base(inner, command, closeWith) { }
    }

    /// <summary>
    /// No constructors are declared here, while SqlDataAdapter also takes a SqlCommand or a query
    /// with a connection.
    /// </summary>
    public sealed class SqlDataAdapter : StandInDataAdapter
    {
    }
}
