// Stand-in for the Jet and SQL Server hosts and their ADO.NET providers: the base classes behind
// the OleDb* and Sql* types of this folder. Every call runs on an SQLite file through
// Microsoft.Data.Sqlite; it is not a Jet or SQL Server implementation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace DataProviders
{
    /// <summary>A connection whose Data Source names an SQLite file; other keys are ignored.</summary>
    public abstract class StandInConnection : DbConnection
    {
        private string connectionString = "";
        internal SqliteConnection Inner;
        internal StandInTransaction Transaction;

        protected StandInConnection() { }

        protected StandInConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? ""; }
        }

        /// <summary>
        /// Backslashes become slashes here, while SqlConnection.DataSource returns the value as
        /// written.
        /// </summary>
        public override string DataSource
        {
            get
            {
                foreach (string pair in connectionString.Split(';'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0 && pair.Substring(0, eq).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                        return pair.Substring(eq + 1).Trim().Replace('\\', '/');
                }
                return "";
            }
        }

        /// <summary>
        /// Gives the Data Source path, while SqlConnection.Database gives the catalog name.
        /// </summary>
        public override string Database { get { return DataSource; } }
        /// <summary>
        /// Returns text even while closed, while SqlConnection.ServerVersion throws when the
        /// connection is closed.
        /// </summary>
        public override string ServerVersion { get { return "SQLite " + (Inner == null ? "" : Inner.ServerVersion); } }
        public override ConnectionState State { get { return Inner == null ? ConnectionState.Closed : ConnectionState.Open; } }

        public override void Open()
        {
            if (Inner != null) throw new InvalidOperationException("The connection is already open.");
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = FindIgnoringCase(DataSource);
            builder.Mode = SqliteOpenMode.ReadWrite;
            SqliteConnection inner = new SqliteConnection(builder.ToString());
            inner.Open();
            Dialect.RegisterFunctions(inner);
            using (SqliteCommand pragma = inner.CreateCommand())
            {
                pragma.CommandText = "PRAGMA journal_mode=WAL;";
                pragma.ExecuteNonQuery();
            }
            Inner = inner;
        }

        /// <summary>
        /// The path as written when it exists, else the existing file whose path matches it
        /// ignoring case, as Jet finds it on Windows; else the path as written.
        /// </summary>
        private static string FindIgnoringCase(string path)
        {
            if (path == "" || File.Exists(path)) return path;
            string full = Path.GetFullPath(path);
            string found = Path.GetPathRoot(full);
            foreach (string part in full.Substring(found.Length).Split('/'))
            {
                if (part == "") continue;
                string next = null;
                if (Directory.Exists(found))
                    foreach (string entry in Directory.EnumerateFileSystemEntries(found))
                        if (string.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase)) { next = entry; break; }
                if (next == null) return path;
                found = next;
            }
            return found;
        }

        public override void Close()
        {
            if (Inner == null) return;
            if (Transaction != null) Transaction.Rollback();
            Inner.Dispose();
            Inner = null;
        }

        /// <summary>
        /// Always throws here, while SqlConnection switches to the named database.
        /// </summary>
        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (Inner == null) throw new InvalidOperationException("The connection is not open.");
            // The isolation level argument is ignored, while SqlConnection begins the transaction
            // at that level.
            Transaction = CreateTransaction(Inner.BeginTransaction());
            return Transaction;
        }

        internal abstract StandInTransaction CreateTransaction(SqliteTransaction inner);

        /// <summary>The user tables of the database, in a TABLE_NAME column.</summary>
        protected DataTable GetTables()
        {
            DataTable table = new DataTable("Tables");
            table.Columns.Add("TABLE_NAME", typeof(string));
            table.Columns.Add("TABLE_TYPE", typeof(string));
            using (SqliteCommand cmd = Inner.CreateCommand())
            {
                cmd.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%' ORDER BY name";
                using (SqliteDataReader dr = cmd.ExecuteReader())
                    while (dr.Read()) table.Rows.Add(dr.GetString(0), "TABLE");
            }
            return table;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }

    public abstract class StandInTransaction : DbTransaction
    {
        private readonly StandInConnection connection;
        internal SqliteTransaction Inner;

        internal StandInTransaction(StandInConnection connection, SqliteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        protected override DbConnection DbConnection { get { return connection; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        public override void Commit() { Inner.Commit(); End(); }
        public override void Rollback() { if (Inner != null) Inner.Rollback(); End(); }

        private void End()
        {
            if (Inner != null) Inner.Dispose();
            Inner = null;
            if (connection.Transaction == this) connection.Transaction = null;
        }
    }

    public abstract class StandInParameter : DbParameter, ICloneable
    {
        private string name = "";
        private string sourceColumn = "";

        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get { return name; } set { name = value ?? ""; } }
        public override int Size { get; set; }
        public override string SourceColumn { get { return sourceColumn; } set { sourceColumn = value ?? ""; } }
        public override bool SourceColumnNullMapping { get; set; }
        public override object Value { get; set; }
        public override void ResetDbType() { DbType = DbType.String; }

        public object Clone() { return MemberwiseClone(); }

        /// <summary>The value as SQLite stores it: dates as text, decimals as numbers.</summary>
        internal static object ToSqlite(object value)
        {
            // Decimals pass through double, so digits beyond double precision are lost, unlike the
            // exact decimal columns of SQL Server.
            if (value == null || value == DBNull.Value) return DBNull.Value;
            if (value is DateTime) return ((DateTime)value).ToString(Dialect.DateFormat, CultureInfo.InvariantCulture);
            if (value is decimal) return (double)(decimal)value;
            if (value is bool) return (bool)value ? 1 : 0;
            if (value is Enum) return Convert.ToInt32(value);
            if (value is char || value is Guid) return value.ToString();
            return value;
        }
    }

    public class StandInParameterCollection : DbParameterCollection
    {
        private readonly List<DbParameter> items = new List<DbParameter>();

        public override int Count { get { return items.Count; } }
        public override object SyncRoot { get { return ((ICollection)items).SyncRoot; } }
        public override int Add(object value) { items.Add((DbParameter)value); return items.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() { items.Clear(); }
        public override bool Contains(object value) { return items.Contains((DbParameter)value); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public override int IndexOf(object value) { return items.IndexOf((DbParameter)value); }
        public override int IndexOf(string parameterName)
        {
            string wanted = (parameterName ?? "").TrimStart('@');
            return items.FindIndex(p => string.Equals(p.ParameterName.TrimStart('@'), wanted, StringComparison.OrdinalIgnoreCase));
        }
        public override void Insert(int index, object value) { items.Insert(index, (DbParameter)value); }
        public override void Remove(object value) { items.Remove((DbParameter)value); }
        public override void RemoveAt(int index) { items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return items[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { items[index] = value; }
        protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOf(parameterName)] = value; }
    }

    /// <summary>
    /// Runs a batch: the dialect rewritten, parameters bound by name ignoring case, each
    /// SELECT @name = expr evaluated in turn and written back to its parameter, and a stored
    /// procedure taken from the Procedures table.
    /// </summary>
    public abstract class StandInCommand : DbCommand
    {
        private readonly StandInParameterCollection parameters = new StandInParameterCollection();
        private string commandText = "";

        public override string CommandText { get { return commandText; } set { commandText = value ?? ""; } }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }

        /// <summary>
        /// Cancel and Prepare do nothing here, while SqlCommand cancels a running command and
        /// prepares it on the server.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }

        internal abstract StandInDataReader CreateReader(SqliteDataReader inner, SqliteCommand command, StandInConnection closeWith);

        public override int ExecuteNonQuery()
        {
            int count = 0;
            using (SqliteCommand last = Run(ref count))
                count += last.ExecuteNonQuery();
            return count;
        }

        public override object ExecuteScalar()
        {
            int count = 0;
            using (SqliteCommand last = Run(ref count))
                return StandInDataReader.Normalize(last.ExecuteScalar(), "");
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            int count = 0;
            SqliteCommand last = Run(ref count);
            StandInConnection closeWith = (behavior & CommandBehavior.CloseConnection) != 0 ? (StandInConnection)Connection : null;
            return CreateReader(last.ExecuteReader(), last, closeWith);
        }

        /// <summary>
        /// Runs every statement before the batch's last part and returns that part, bound and
        /// ready; count receives the rows the earlier statements changed.
        /// </summary>
        private SqliteCommand Run(ref int count)
        {
            StandInConnection conn = Connection as StandInConnection;
            if (conn == null || conn.State != ConnectionState.Open)
                throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
            Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (DbParameter p in parameters)
                values[p.ParameterName.TrimStart('@')] = p.Value;

            // For StoredProcedure, the command text is a name. It is looked up in a Procedures
            // table of the file, and the Body found there runs as a batch. SQL Server instead runs
            // a procedure object.
            string sql = CommandType == CommandType.StoredProcedure ? ProcedureBody(conn) : CommandText;
            string pending = "";
            foreach (string statement in Dialect.Split(Dialect.Rewrite(sql)))
            {
                // Each SELECT @name = expr is evaluated on its own. Its result is written into the
                // matching parameter's Value, whatever the parameter's Direction. SQL Server
                // returns only output parameters to the caller.
                Match assign = Regex.Match(statement, @"^\s*select\s+@(\w+)\s*=\s*(.+)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (!assign.Success)
                {
                    pending += statement + ";";
                    continue;
                }
                if (pending != "")
                    using (SqliteCommand before = Bind(conn, pending, values))
                        count += before.ExecuteNonQuery();
                pending = "";
                object value;
                using (SqliteCommand eval = Bind(conn, "SELECT " + assign.Groups[2].Value, values))
                    value = StandInDataReader.Normalize(eval.ExecuteScalar(), "");
                string name = assign.Groups[1].Value;
                values[name] = value;
                int index = parameters.IndexOf(name);
                if (index >= 0) parameters[index].Value = value ?? DBNull.Value;
            }
            // A batch ending in an assignment still yields a reader with one column and no rows.
            // In SQL Server, such a batch returns no result set.
            return Bind(conn, pending == "" ? "SELECT 1 WHERE 0" : pending, values);
        }

        private SqliteCommand Bind(StandInConnection conn, string sql, Dictionary<string, object> values)
        {
            SqliteCommand cmd = conn.Inner.CreateCommand();
            cmd.CommandText = sql;
            cmd.CommandTimeout = CommandTimeout;
            if (conn.Transaction != null) cmd.Transaction = conn.Transaction.Inner;
            foreach (string name in Dialect.Placeholders(sql))
            {
                object value;
                if (!values.TryGetValue(name, out value))
                    throw new InvalidOperationException("Must declare the scalar variable \"@" + name + "\".");
                cmd.Parameters.AddWithValue("@" + name, StandInParameter.ToSqlite(value));
            }
            return cmd;
        }

        private string ProcedureBody(StandInConnection conn)
        {
            string name = Regex.Replace(CommandText.Trim(), @"^(\[?dbo\]?\.)", "", RegexOptions.IgnoreCase).Trim('[', ']');
            using (SqliteCommand cmd = conn.Inner.CreateCommand())
            {
                cmd.CommandText = "SELECT Body FROM Procedures WHERE Name = @Name COLLATE NOCASE";
                if (conn.Transaction != null) cmd.Transaction = conn.Transaction.Inner;
                cmd.Parameters.AddWithValue("@Name", name);
                object body = cmd.ExecuteScalar();
                if (body == null || body == DBNull.Value)
                    throw new InvalidOperationException("Could not find stored procedure '" + name + "'.");
                return body.ToString();
            }
        }
    }

    /// <summary>
    /// Reads SQLite rows as the hosts give them: integers that fit as Int32, NUMERIC columns and
    /// other non-integer numbers as decimal, DATETIME columns as DateTime.
    /// </summary>
    public abstract class StandInDataReader : DbDataReader
    {
        private readonly SqliteDataReader inner;
        private readonly SqliteCommand command;
        private readonly StandInConnection closeWith;
        private DataTable schema;

        internal StandInDataReader(SqliteDataReader inner, SqliteCommand command, StandInConnection closeWith)
        {
            this.inner = inner;
            this.command = command;
            this.closeWith = closeWith;
        }

        /// <summary>
        /// Values take their type from the declared column text, not from server types. An integer
        /// 5 comes back as int, 3000000000 stays long, and a REAL 1.5 comes back as decimal 1.5.
        /// SqlDataReader gives double for a float column. Doubles of 7.9e28 or more in size stay
        /// double.
        /// </summary>
        internal static object Normalize(object value, string declared)
        {
            if (value == null || value == DBNull.Value) return value;
            string decl = (declared ?? "").ToUpperInvariant();
            if (decl.Contains("NUMERIC") || decl.Contains("DECIMAL") || decl.Contains("MONEY"))
            {
                decimal d;
                if (value is string)
                    return decimal.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (object)d : value;
                if (value is long || value is double) return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            }
            if ((decl.Contains("DATE") || decl.Contains("TIME")) && value is string)
            {
                DateTime t;
                return DateTime.TryParse((string)value, CultureInfo.InvariantCulture, DateTimeStyles.None, out t) ? (object)t : value;
            }
            if (value is long)
            {
                long l = (long)value;
                return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
            }
            if (value is double)
            {
                double f = (double)value;
                return double.IsFinite(f) && Math.Abs(f) < 7.9e28 ? (object)(decimal)f : f;
            }
            return value;
        }

        public override object GetValue(int ordinal) { return Normalize(inner.GetValue(ordinal), inner.GetDataTypeName(ordinal)); }

        public override Type GetFieldType(int ordinal)
        {
            string decl = inner.GetDataTypeName(ordinal).ToUpperInvariant();
            if (decl.Contains("NUMERIC") || decl.Contains("DECIMAL") || decl.Contains("MONEY") || decl.Contains("REAL")
                || decl.Contains("FLOA") || decl.Contains("DOUB")) return typeof(decimal);
            if (decl.Contains("DATE") || decl.Contains("TIME")) return typeof(DateTime);
            if (decl.Contains("INT")) return typeof(int);
            if (decl.Contains("BLOB")) return typeof(byte[]);
            return typeof(string);
        }

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }

        public override int FieldCount { get { return inner.FieldCount; } }
        public override bool HasRows { get { return inner.HasRows; } }
        public override bool IsClosed { get { return inner.IsClosed; } }
        public override int RecordsAffected { get { return inner.RecordsAffected; } }
        public override int Depth { get { return 0; } }
        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override string GetName(int ordinal) { return inner.GetName(ordinal); }
        public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
        public override string GetDataTypeName(int ordinal) { return inner.GetDataTypeName(ordinal); }
        public override bool IsDBNull(int ordinal) { return inner.IsDBNull(ordinal); }
        public override bool Read() { return inner.Read(); }
        public override bool NextResult() { schema = null; return inner.NextResult(); }
        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
        public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
        public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override Guid GetGuid(int ordinal) { return inner.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
        public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        /// <summary>One schema table a result, as the providers keep it, so a filter set on it stays.</summary>
        public override DataTable GetSchemaTable() { return schema ?? (schema = inner.GetSchemaTable()); }

        public override void Close()
        {
            if (inner.IsClosed) return;
            inner.Close();
            command.Dispose();
            if (closeWith != null) closeWith.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Fills tables from the whole result, so that a column's type fits every row: a NUMERIC or
    /// DATETIME column keeps decimal or DateTime, and a computed column is decimal as soon as one
    /// row holds a fraction.
    /// </summary>
    public abstract class StandInDataAdapter : DbDataAdapter
    {
        /// <summary>
        /// Ignores startRecord and maxRecords, while DbDataAdapter.Fill skips and limits rows by
        /// them.
        /// </summary>
        protected override int Fill(DataSet dataSet, int startRecord, int maxRecords, string srcTable, IDbCommand command, CommandBehavior behavior)
        {
            IDbConnection conn = command.Connection;
            bool open = conn.State != ConnectionState.Open;
            if (open) conn.Open();
            int total = 0, index = 0;
            try
            {
                using (IDataReader dr = command.ExecuteReader(behavior & ~CommandBehavior.CloseConnection))
                {
                    do
                    {
                        if (dr.FieldCount == 0) continue;
                        DataTable table = Load(dr);
                        table.TableName = index == 0 ? srcTable : srcTable + index;
                        // A table of the same name is replaced, while DbDataAdapter adds the rows
                        // to the existing table.
                        if (dataSet.Tables.Contains(table.TableName)) dataSet.Tables.Remove(table.TableName);
                        dataSet.Tables.Add(table);
                        total += table.Rows.Count;
                        index++;
                    } while (dr.NextResult());
                }
            }
            finally
            {
                if (open) conn.Close();
            }
            return total;
        }

        private static DataTable Load(IDataReader dr)
        {
            int n = dr.FieldCount;
            List<object[]> rows = new List<object[]>();
            while (dr.Read())
            {
                object[] row = new object[n];
                dr.GetValues(row);
                rows.Add(row);
            }
            DataTable table = new DataTable();
            for (int i = 0; i < n; i++)
            {
                // The type comes from the values, not from the reader's field type as in
                // DbDataAdapter. For example, an int then a decimal give decimal, an int then a
                // long give long, and an int then a DateTime give string. A column with only nulls
                // falls back to GetFieldType.
                Type type = null;
                foreach (object[] row in rows)
                {
                    object v = row[i];
                    if (v == null || v == DBNull.Value || v.GetType() == type) continue;
                    if (type == null) type = v.GetType();
                    else if (type == typeof(string) || v is string) type = typeof(string);
                    else if (v is decimal || type == typeof(decimal)) type = typeof(decimal);
                    else if (v is long || type == typeof(long)) type = typeof(long);
                    else type = typeof(string);
                }
                string name = dr.GetName(i);
                for (int k = 1; table.Columns.Contains(name); k++) name = dr.GetName(i) + k;
                table.Columns.Add(name, type ?? dr.GetFieldType(i));
            }
            foreach (object[] row in rows)
            {
                for (int i = 0; i < n; i++)
                    if (row[i] != null && row[i] != DBNull.Value && row[i].GetType() != table.Columns[i].DataType)
                        row[i] = table.Columns[i].DataType == typeof(string)
                            ? Convert.ToString(row[i], CultureInfo.InvariantCulture)
                            : Convert.ChangeType(row[i], table.Columns[i].DataType, CultureInfo.InvariantCulture);
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
