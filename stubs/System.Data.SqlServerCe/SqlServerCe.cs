// Stand-in for SQL Server Compact 4.0 (System.Data.SqlServerCe), whose engine is Windows-only native
// code. It hands the work on to SQLite through Mono.Data.Sqlite, and holds only the members that the
// ZalvoDor data layer calls. The connection string's Data Source is the database file.
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection
    {
        internal readonly SqliteConnection Inner = new SqliteConnection();

        public SqlCeConnection() { }

        public SqlCeConnection(string connectionString) { ConnectionString = connectionString; }

        public string ConnectionString { get => Inner.ConnectionString; set => Inner.ConnectionString = value; }

        // A closed connection can be opened again by the same object.
        public void Open() => Inner.Open();

        public void Close() => Inner.Close();

        public SqlCeCommand CreateCommand() => new SqlCeCommand(null, this);
    }

    public class SqlCeCommand
    {
        private readonly SqlCeConnection connection;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            this.connection = connection;
        }

        public string CommandText { get; set; }

        public SqlCeParameterCollection Parameters { get; } = new SqlCeParameterCollection();

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = Build())
                return command.ExecuteNonQuery();
        }

        // The rows are read out and the SQLite reader is closed before this returns, so a reader or
        // connection that the caller leaves open holds no lock on the database file.
        public SqlCeDataReader ExecuteReader()
        {
            DataTable rows = new DataTable();
            using (SqliteCommand command = Build())
            using (SqliteDataReader reader = command.ExecuteReader())
                rows.Load(reader);
            return new SqlCeDataReader(rows.CreateDataReader());
        }

        private SqliteCommand Build()
        {
            SqliteCommand command = new SqliteCommand(CommandText, connection.Inner);
            foreach (SqlCeParameter parameter in Parameters.Items)
                command.Parameters.AddWithValue(parameter.Name, parameter.ValueToSend());
            return command;
        }
    }

    public class SqlCeParameterCollection
    {
        internal readonly List<SqlCeParameter> Items = new List<SqlCeParameter>();

        public SqlCeParameter Add(string parameterName, SqlDbType type)
        {
            SqlCeParameter parameter = new SqlCeParameter(parameterName, type);
            Items.Add(parameter);
            return parameter;
        }

        public SqlCeParameter AddWithValue(string parameterName, object value)
        {
            SqlCeParameter parameter = new SqlCeParameter(parameterName, null) { Value = value };
            Items.Add(parameter);
            return parameter;
        }
    }

    public class SqlCeParameter
    {
        /// <summary>
        /// Only Money and Decimal change what is sent; any other declared type, and every value
        /// from AddWithValue, goes to SQLite as given, whereas SQL Server Compact converts a value
        /// to the parameter's type and fails on one that does not fit.
        /// </summary>
        private readonly SqlDbType? type;

        internal SqlCeParameter(string name, SqlDbType? type)
        {
            Name = name;
            this.type = type;
        }

        internal string Name { get; }

        public object Value { get; set; }

        // A Money or Decimal value is converted when the command runs, so text that is no number fails there.
        internal object ValueToSend() => type == SqlDbType.Money || type == SqlDbType.Decimal ? Convert.ToDecimal(Value) : Value;
    }

    // Reads the rows that SqlCeCommand.ExecuteReader has already taken from the database.
    public class SqlCeDataReader : DbDataReader
    {
        private readonly DataTableReader rows;

        internal SqlCeDataReader(DataTableReader rows) { this.rows = rows; }

        public override object this[int ordinal] => rows[ordinal];
        public override object this[string name] => rows[name];
        public override int Depth => rows.Depth;
        public override int FieldCount => rows.FieldCount;
        public override bool HasRows => rows.HasRows;
        public override bool IsClosed => rows.IsClosed;
        public override int RecordsAffected => rows.RecordsAffected;
        public override void Close() => rows.Close();
        public override bool GetBoolean(int ordinal) => rows.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => rows.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => rows.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => rows.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => rows.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override string GetDataTypeName(int ordinal) => rows.GetDataTypeName(ordinal);
        public override DateTime GetDateTime(int ordinal) => rows.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => rows.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => rows.GetDouble(ordinal);
        public override System.Collections.IEnumerator GetEnumerator() => rows.GetEnumerator();
        public override Type GetFieldType(int ordinal) => rows.GetFieldType(ordinal);
        public override float GetFloat(int ordinal) => rows.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => rows.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => rows.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => rows.GetInt32(ordinal);
        public override long GetInt64(int ordinal) => rows.GetInt64(ordinal);
        public override string GetName(int ordinal) => rows.GetName(ordinal);
        public override int GetOrdinal(string name) => rows.GetOrdinal(name);
        public override DataTable GetSchemaTable() => rows.GetSchemaTable();
        public override string GetString(int ordinal) => rows.GetString(ordinal);
        public override object GetValue(int ordinal) => rows.GetValue(ordinal);
        public override int GetValues(object[] values) => rows.GetValues(values);
        public override bool IsDBNull(int ordinal) => rows.IsDBNull(ordinal);
        public override bool NextResult() => rows.NextResult();
        public override bool Read() => rows.Read();
    }
}
