// Small replacement for Devart's commercial dotConnect for SQLite provider, handing on to Mono.Data.Sqlite.
using Mono.Data.Sqlite;

namespace Devart.Data.SQLite
{
    public class SQLiteCommand
    {
        private readonly SqliteCommand inner = new SqliteCommand();
        private SQLiteConnection connection;

        public SQLiteCommand()
        {
            Parameters = new SQLiteParameterCollection(inner.Parameters);
        }

        public SQLiteCommand(string commandText, SQLiteConnection connection) : this()
        {
            CommandText = commandText;
            Connection = connection;
        }

        // Like Devart, takes the connection from the transaction.
        public SQLiteCommand(string commandText, SQLiteTransaction transaction) : this(commandText, transaction.Connection)
        {
            inner.Transaction = transaction.Inner;
        }

        public string CommandText
        {
            get { return inner.CommandText; }
            set { inner.CommandText = value; }
        }

        public SQLiteConnection Connection
        {
            get { return connection; }
            set
            {
                connection = value;
                inner.Connection = value.Inner;
            }
        }

        public SQLiteParameterCollection Parameters { get; }

        // The rowid of the last INSERT on this command's connection.
        public long InsertID
        {
            get
            {
                using (SqliteCommand command = new SqliteCommand("SELECT last_insert_rowid()", inner.Connection))
                    return (long)command.ExecuteScalar();
            }
        }

        public int ExecuteNonQuery()
        {
            return inner.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            return inner.ExecuteScalar();
        }

        public SQLiteDataReader ExecuteReader()
        {
            return new SQLiteDataReader(inner.ExecuteReader());
        }
    }
}
