// Stand-in for SQL Server Compact 4.0 (System.Data.SqlServerCe), which no registry serves. It holds only the
// members BulkCopy calls and hands each on to System.Data.SQLite: the old databases it opens are therefore
// SQLite files in this build, named by the same "Data Source=…" connection strings.
using System;
using System.Data.SQLite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : IDisposable
    {
        internal readonly SQLiteConnection connection;

        public SqlCeConnection(string connectionString)
        {
            connection = new SQLiteConnection(connectionString);
        }

        public void Open()
        {
            connection.Open();
        }

        public void Close()
        {
            connection.Close();
        }

        public void Dispose()
        {
            connection.Dispose();
        }
    }

    public class SqlCeCommand
    {
        private readonly SQLiteCommand command;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            command = new SQLiteCommand(commandText, connection.connection);
        }

        public SQLiteParameterCollection Parameters
        {
            get { return command.Parameters; }
        }

        public SqlCeDataReader ExecuteReader()
        {
            return new SqlCeDataReader(command.ExecuteReader());
        }
    }

    public class SqlCeDataReader
    {
        private readonly SQLiteDataReader reader;

        internal SqlCeDataReader(SQLiteDataReader reader)
        {
            this.reader = reader;
        }

        public bool Read() { return reader.Read(); }

        public void Close() { reader.Close(); }

        public bool IsDBNull(int ordinal) { return reader.IsDBNull(ordinal); }

        public int GetOrdinal(string name) { return reader.GetOrdinal(name); }

        public string GetString(int ordinal) { return reader.GetString(ordinal); }

        public int GetInt32(int ordinal) { return reader.GetInt32(ordinal); }

        public bool GetBoolean(int ordinal) { return reader.GetBoolean(ordinal); }

        public decimal GetDecimal(int ordinal) { return reader.GetDecimal(ordinal); }

        public DateTime GetDateTime(int ordinal) { return reader.GetDateTime(ordinal); }
    }
}
