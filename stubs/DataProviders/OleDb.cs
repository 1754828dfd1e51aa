// Stand-in for Jet and its System.Data.OleDb provider (Windows only): the provider types the
// library calls, in their own namespace, running on SQLite through the classes of StandIn.cs.
using System;
using System.Data;
using DataProviders;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public enum OleDbType
    {
        Empty = 0, SmallInt = 2, Integer = 3, Single = 4, Double = 5, Currency = 6, Date = 7, BSTR = 8,
        Boolean = 11, Variant = 12, Decimal = 14, TinyInt = 16, BigInt = 20, Guid = 72, Binary = 128,
        Char = 129, WChar = 130, Numeric = 131, DBDate = 133, DBTime = 134, DBTimeStamp = 135,
        VarChar = 200, LongVarChar = 201, VarWChar = 202, LongVarWChar = 203, VarBinary = 204
    }

    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    public sealed class OleDbConnection : StandInConnection
    {
        public OleDbConnection(string connectionString) : base(connectionString) { }

        public new OleDbTransaction BeginTransaction() { return (OleDbTransaction)base.BeginTransaction(); }

        internal override StandInTransaction CreateTransaction(SqliteTransaction inner) { return new OleDbTransaction(this, inner); }
        protected override System.Data.Common.DbCommand CreateDbCommand() { return new OleDbCommand("", this); }

        /// <summary>Only OleDbSchemaGuid.Tables is known; the restrictions are not applied.</summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            if (schema != OleDbSchemaGuid.Tables) throw new NotSupportedException();
            return GetTables();
        }
    }

    public sealed class OleDbTransaction : StandInTransaction
    {
        internal OleDbTransaction(OleDbConnection connection, SqliteTransaction inner) : base(connection, inner) { }
        public new OleDbConnection Connection { get { return (OleDbConnection)DbConnection; } }
    }

    public sealed class OleDbParameter : StandInParameter
    {
        public OleDbParameter() { }
        public OleDbParameter(string name, OleDbType dataType) { ParameterName = name; OleDbType = dataType; }
        public OleDbParameter(string name, OleDbType dataType, int size) : this(name, dataType) { Size = size; }
        /// <summary>
        /// The OleDbType is not inferred from the value in this stub and stays VarWChar.
        /// System.Data.OleDb instead derives OleDbType from the value's type.
        /// </summary>
        public OleDbParameter(string name, object value) { ParameterName = name; Value = value; }
        public OleDbType OleDbType { get; set; } = OleDbType.VarWChar;
    }

    public sealed class OleDbCommand : StandInCommand
    {
        public OleDbCommand() { }
        public OleDbCommand(string cmdText, OleDbConnection connection) { CommandText = cmdText; Connection = connection; }

        public new OleDbDataReader ExecuteReader() { return (OleDbDataReader)base.ExecuteReader(); }
        public new OleDbDataReader ExecuteReader(CommandBehavior behavior) { return (OleDbDataReader)base.ExecuteReader(behavior); }

        protected override System.Data.Common.DbParameter CreateDbParameter() { return new OleDbParameter(); }

        internal override StandInDataReader CreateReader(SqliteDataReader inner, SqliteCommand command, StandInConnection closeWith)
        {
            return new OleDbDataReader(inner, command, closeWith);
        }
    }

    public sealed class OleDbDataReader : StandInDataReader
    {
        internal OleDbDataReader(SqliteDataReader inner, SqliteCommand command, StandInConnection closeWith) : base(inner, command, closeWith) { }
    }

    public sealed class OleDbDataAdapter : StandInDataAdapter
    {
    }
}
