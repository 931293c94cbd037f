// Stand-in for SQL Server Compact 3.5 (System.Data.SqlServerCe), which no registry here serves.
// It hands on to SQLite through Mono.Data.Sqlite: the .sdf file is a SQLite database. Only what LINQ to SQL
// uses in its Compact mode: the provider factory (invariant System.Data.SqlServerCe.3.5), connection, command,
// transaction, data reader, and SqlCeEngine.CreateDatabase; the SQL that LINQ to SQL sends for this program's
// queries is translated to SQLite's where the two differ (TOP, @@IDENTITY, DATEADD/DATEPART, IDENTITY keys).
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeProviderFactory : DbProviderFactory
    {
        public static readonly SqlCeProviderFactory Instance = new SqlCeProviderFactory();

        public override DbConnection CreateConnection()
        {
            return new SqlCeConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new SqlCeCommand();
        }

        public override DbParameter CreateParameter()
        {
            // Gives a SqliteParameter, where the real factory gives a SqlCeParameter.
            return new SqliteParameter();
        }

        public override DbConnectionStringBuilder CreateConnectionStringBuilder()
        {
            return new DbConnectionStringBuilder();
        }
    }

    public sealed class SqlCeConnection : DbConnection
    {
        private readonly SqliteConnection _Inner = new SqliteConnection();
        private string _ConnectionString = "";

        static SqlCeConnection()
        {
            SqliteFunction.RegisterFunction(typeof(DateAddFunction));
            SqliteFunction.RegisterFunction(typeof(DatePartFunction));
        }

        public SqlCeConnection()
        {
        }

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal SqliteConnection Inner
        {
            get { return _Inner; }
        }

        public override string ConnectionString
        {
            get { return _ConnectionString; }
            set
            {
                _ConnectionString = value ?? "";
                // Only Data Source is carried over to SQLite. Other keys of the connection string,
                // such as a password, are dropped, while the real connection honours them.
                _Inner.ConnectionString = "Data Source=" + DataSourceOf(_ConnectionString);
            }
        }

        internal static string DataSourceOf(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            object dataSource;
            return builder.TryGetValue("Data Source", out dataSource) ? dataSource.ToString() : "";
        }

        public override string Database
        {
            get { return ""; }
        }

        public override string DataSource
        {
            get { return DataSourceOf(_ConnectionString); }
        }

        public override string ServerVersion
        {
            // A fixed string, where the real connection reports the version of the engine it
            // opened.
            get { return "3.5.8080.0"; }
        }

        public override ConnectionState State
        {
            get { return _Inner.State; }
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        public override void Open()
        {
            _Inner.Open();
        }

        public override void Close()
        {
            _Inner.Close();
        }

        // LINQ to SQL submits under a TransactionScope in its own local transaction: nothing to enlist here.
        public override void EnlistTransaction(System.Transactions.Transaction transaction)
        {
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SqlCeTransaction(this, _Inner.BeginTransaction());
        }

        protected override DbCommand CreateDbCommand()
        {
            SqlCeCommand command = new SqlCeCommand();
            command.Connection = this;
            return command;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class SqlCeTransaction : DbTransaction
    {
        private readonly SqlCeConnection _Connection;
        private readonly SqliteTransaction _Inner;

        internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction inner)
        {
            _Connection = connection;
            _Inner = inner;
        }

        internal SqliteTransaction Inner
        {
            get { return _Inner; }
        }

        protected override DbConnection DbConnection
        {
            get { return _Connection; }
        }

        public override IsolationLevel IsolationLevel
        {
            get { return _Inner.IsolationLevel; }
        }

        public override void Commit()
        {
            _Inner.Commit();
        }

        public override void Rollback()
        {
            _Inner.Rollback();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class SqlCeCommand : DbCommand
    {
        private readonly SqliteCommand _Inner = new SqliteCommand();
        private SqlCeConnection _Connection;
        private SqlCeTransaction _Transaction;

        public override string CommandText { get; set; }

        public override int CommandTimeout
        {
            get { return _Inner.CommandTimeout; }
            set { _Inner.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return _Inner.CommandType; }
            set { _Inner.CommandType = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get { return _Connection; }
            set { _Connection = (SqlCeConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return _Inner.Parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return _Transaction; }
            set { _Transaction = (SqlCeTransaction)value; }
        }

        public override void Cancel()
        {
            _Inner.Cancel();
        }

        /// <summary>
        /// Does nothing, unlike the real command, which prepares the statement before it runs.
        /// </summary>
        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return _Inner.CreateParameter();
        }

        private SqliteCommand Ready()
        {
            _Inner.Connection = _Connection.Inner;
            _Inner.Transaction = _Transaction != null ? _Transaction.Inner : null;
            _Inner.CommandText = SqlToSqlite(CommandText);
            return _Inner;
        }

        public override int ExecuteNonQuery()
        {
            return Ready().ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            return Ready().ExecuteScalar();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return new SqlCeDataReader(Ready().ExecuteReader(behavior));
        }

        /// <summary>
        /// Translates the SQL Server Compact dialect that LINQ to SQL writes into SQLite's.
        /// </summary>
        internal static string SqlToSqlite(string sql)
        {
            Match top = Regex.Match(sql, @"^\s*SELECT TOP \((\d+)\) ");
            if (top.Success)
                sql = "SELECT " + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
            sql = sql.Replace("CONVERT(Int,@@IDENTITY)", "last_insert_rowid()");
            sql = Regex.Replace(sql, @"\b(DATEADD|DATEPART)\((\w+),", "$1('$2',");
            sql = Regex.Replace(sql, @"Int NOT NULL IDENTITY", "INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL");
            sql = Regex.Replace(sql, @",\s*CONSTRAINT \[[^\]]+\] PRIMARY KEY \([^)]*\)", "");
            return sql;
        }
    }

    public sealed class SqlCeDataReader : DbDataReader
    {
        private readonly SqliteDataReader _Inner;

        internal SqlCeDataReader(SqliteDataReader inner)
        {
            _Inner = inner;
        }

        public override int Depth { get { return _Inner.Depth; } }
        public override int FieldCount { get { return _Inner.FieldCount; } }
        public override bool HasRows { get { return _Inner.HasRows; } }
        public override bool IsClosed { get { return _Inner.IsClosed; } }
        public override int RecordsAffected { get { return _Inner.RecordsAffected; } }
        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }

        public override bool Read() { return _Inner.Read(); }
        public override bool NextResult() { return _Inner.NextResult(); }
        public override void Close() { _Inner.Close(); }
        public override string GetName(int ordinal) { return _Inner.GetName(ordinal); }
        public override int GetOrdinal(string name) { return _Inner.GetOrdinal(name); }
        public override string GetDataTypeName(int ordinal) { return _Inner.GetDataTypeName(ordinal); }
        public override Type GetFieldType(int ordinal) { return _Inner.GetFieldType(ordinal); }
        public override bool IsDBNull(int ordinal) { return _Inner.IsDBNull(ordinal); }
        public override object GetValue(int ordinal) { return _Inner.GetValue(ordinal); }
        public override int GetValues(object[] values) { return _Inner.GetValues(values); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }

        // SQLite keeps few types: each value is converted to the type LINQ to SQL asks for.
        private T Get<T>(int ordinal)
        {
            return (T)Convert.ChangeType(_Inner.GetValue(ordinal), typeof(T), CultureInfo.InvariantCulture);
        }

        public override bool GetBoolean(int ordinal) { return Get<long>(ordinal) != 0; }
        public override byte GetByte(int ordinal) { return Get<byte>(ordinal); }
        public override char GetChar(int ordinal) { return Get<char>(ordinal); }
        public override short GetInt16(int ordinal) { return Get<short>(ordinal); }
        public override int GetInt32(int ordinal) { return Get<int>(ordinal); }
        public override long GetInt64(int ordinal) { return Get<long>(ordinal); }
        public override float GetFloat(int ordinal) { return Get<float>(ordinal); }
        public override double GetDouble(int ordinal) { return Get<double>(ordinal); }
        public override decimal GetDecimal(int ordinal) { return Get<decimal>(ordinal); }
        public override string GetString(int ordinal) { return Get<string>(ordinal); }
        public override Guid GetGuid(int ordinal) { return _Inner.GetGuid(ordinal); }

        public override DateTime GetDateTime(int ordinal)
        {
            return DateParts.ToDateTime(_Inner.GetValue(ordinal));
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return _Inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return _Inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Creates the database file that LINQ to SQL then fills with its CREATE TABLE commands.
    /// </summary>
    public sealed class SqlCeEngine : IDisposable
    {
        private readonly string _ConnectionString;

        public SqlCeEngine(string connectionString)
        {
            _ConnectionString = connectionString;
        }

        public void CreateDatabase()
        {
            string file = SqlCeConnection.DataSourceOf(_ConnectionString);
            // An existing file is left as it is, where the real engine throws. SQLite opens a
            // zero-length file as an empty database, so no schema is written here.
            if (!File.Exists(file)) File.WriteAllBytes(file, new byte[0]);
        }

        public void Dispose()
        {
        }
    }

    internal static class DateParts
    {
        internal static DateTime ToDateTime(object value)
        {
            return value is DateTime ? (DateTime)value : DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture);
        }
    }

    // DATEADD(unit, number, date), its unit quoted by SqlToSqlite.
    [SqliteFunction(Name = "DATEADD", Arguments = 3, FuncType = FunctionType.Scalar)]
    internal class DateAddFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[1] == null || args[1] is DBNull || args[2] == null || args[2] is DBNull) return DBNull.Value;
            DateTime date = DateParts.ToDateTime(args[2]);
            // SQL Server drops the fraction of number for every unit, but here only YEAR and MONTH
            // do. So DATEADD(DAY, 1.5, d) adds 36 hours here, where SQL Server adds one day.
            double number = Convert.ToDouble(args[1], CultureInfo.InvariantCulture);
            switch (args[0].ToString().ToUpperInvariant())
            {
                case "YEAR": date = date.AddYears((int)number); break;
                case "MONTH": date = date.AddMonths((int)number); break;
                case "DAY": date = date.AddDays(number); break;
                case "HOUR": date = date.AddHours(number); break;
                case "MINUTE": date = date.AddMinutes(number); break;
                case "SECOND": date = date.AddSeconds(number); break;
                case "MILLISECOND": date = date.AddMilliseconds(number); break;
                // Units such as QUARTER and WEEK, which SQL Server accepts, throw here.
                default: throw new NotSupportedException("DATEADD " + args[0]);
            }
            // Gives a string, where SQL Server's DATEADD gives a datetime.
            return date.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
        }
    }

    // DATEPART(unit, date), its unit quoted by SqlToSqlite.
    [SqliteFunction(Name = "DATEPART", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal class DatePartFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[1] == null || args[1] is DBNull) return DBNull.Value;
            DateTime date = DateParts.ToDateTime(args[1]);
            switch (args[0].ToString().ToUpperInvariant())
            {
                case "YEAR": return date.Year;
                case "MONTH": return date.Month;
                case "DAY": return date.Day;
                case "DAYOFYEAR": return date.DayOfYear;
                case "WEEKDAY": return (int)date.DayOfWeek + 1;
                case "HOUR": return date.Hour;
                case "MINUTE": return date.Minute;
                case "SECOND": return date.Second;
                case "MILLISECOND": return date.Millisecond;
                // Units such as QUARTER and WEEK, which SQL Server accepts, throw here.
                default: throw new NotSupportedException("DATEPART " + args[0]);
            }
        }
    }
}
