// Stand-in for SQL Server and its System.Data.SqlClient provider (no server here): the provider
// types the library calls, in their own namespace, running on SQLite through StandIn.cs.
using System.Data;
using DataProviders;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection : StandInConnection
    {
        public SqlConnection() { }
        public SqlConnection(string connectionString) : base(connectionString) { }

        public new SqlTransaction BeginTransaction() { return (SqlTransaction)base.BeginTransaction(); }

        internal override StandInTransaction CreateTransaction(SqliteTransaction inner) { return new SqlTransaction(this, inner); }
        protected override System.Data.Common.DbCommand CreateDbCommand() { return new SqlCommand("", this); }
    }

    public sealed class SqlTransaction : StandInTransaction
    {
        internal SqlTransaction(SqlConnection connection, SqliteTransaction inner) : base(connection, inner) { }
        public new SqlConnection Connection { get { return (SqlConnection)DbConnection; } }
    }

    public sealed class SqlParameter : StandInParameter
    {
        public SqlParameter() { }
        public SqlParameter(string name, SqlDbType dbType) { ParameterName = name; SqlDbType = dbType; }
        public SqlParameter(string name, SqlDbType dbType, int size) : this(name, dbType) { Size = size; }
        public SqlParameter(string name, object value) { ParameterName = name; Value = value; }
        public SqlDbType SqlDbType { get; set; } = SqlDbType.NVarChar;
    }

    public sealed class SqlCommand : StandInCommand
    {
        public SqlCommand() { }
        public SqlCommand(string cmdText) { CommandText = cmdText; }
        public SqlCommand(string cmdText, SqlConnection connection) { CommandText = cmdText; Connection = connection; }

        public new SqlDataReader ExecuteReader() { return (SqlDataReader)base.ExecuteReader(); }
        public new SqlDataReader ExecuteReader(CommandBehavior behavior) { return (SqlDataReader)base.ExecuteReader(behavior); }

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

    public sealed class SqlDataAdapter : StandInDataAdapter
    {
        public SqlDataAdapter() { }
        public SqlDataAdapter(SqlCommand selectCommand) { SelectCommand = selectCommand; }
    }
}
