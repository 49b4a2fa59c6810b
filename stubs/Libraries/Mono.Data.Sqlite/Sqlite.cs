// Stand-in for Mono.Data.Sqlite (Mono's ADO.NET SQLite provider, not on NuGet): the members that
// syvelin/Storage/Data.cs uses, handed on to Microsoft.Data.Sqlite. Unlike Mono's provider,
// Microsoft.Data.Sqlite refuses a null parameter value, so null is passed on as DBNull.Value; and as
// Mono's provider does, Close releases the file (no pooled connection keeps a replaced file open).
using System;
using System.Data;

namespace Mono.Data.Sqlite
{
    public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
    {
        public SqliteConnection(string connectionString) : base(connectionString + ";Pooling=False") { }

        public new SqliteCommand CreateCommand()
        {
            return new SqliteCommand { Connection = this };
        }
    }

    public class SqliteCommand : Microsoft.Data.Sqlite.SqliteCommand
    {
        public new SqliteParameterCollection Parameters
        {
            get { return new SqliteParameterCollection(base.Parameters); }
        }

        public new SqliteDataReader ExecuteReader()
        {
            return new SqliteDataReader(base.ExecuteReader());
        }
    }

    public class SqliteParameter : Microsoft.Data.Sqlite.SqliteParameter
    {
        public override object Value
        {
            get { return base.Value; }
            set { base.Value = value ?? DBNull.Value; }
        }
    }

    public class SqliteParameterCollection
    {
        readonly Microsoft.Data.Sqlite.SqliteParameterCollection _parameters;

        internal SqliteParameterCollection(Microsoft.Data.Sqlite.SqliteParameterCollection parameters)
        {
            _parameters = parameters;
        }

        public SqliteParameter AddWithValue(string parameterName, object value)
        {
            SqliteParameter parameter = new SqliteParameter { ParameterName = parameterName, Value = value };
            _parameters.Add(parameter);
            return parameter;
        }

        public SqliteParameter Add(string parameterName, DbType dbType, int size)
        {
            SqliteParameter parameter = new SqliteParameter { ParameterName = parameterName, DbType = dbType, Size = size, Value = null };
            _parameters.Add(parameter);
            return parameter;
        }
    }

    public class SqliteDataReader
    {
        readonly Microsoft.Data.Sqlite.SqliteDataReader _reader;

        internal SqliteDataReader(Microsoft.Data.Sqlite.SqliteDataReader reader)
        {
            _reader = reader;
        }

        public int VisibleFieldCount { get { return _reader.VisibleFieldCount; } }
        public bool Read() { return _reader.Read(); }
        public object GetValue(int i) { return _reader.GetValue(i); }
        public string GetName(int i) { return _reader.GetName(i); }
        public bool IsDBNull(int i) { return _reader.IsDBNull(i); }
        public string GetString(int i) { return _reader.GetString(i); }
        public int GetInt32(int i) { return _reader.GetInt32(i); }
        public void Close() { _reader.Close(); }
    }
}
