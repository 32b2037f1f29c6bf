// Small replacement for Devart's commercial dotConnect for SQLite provider, handing on to Mono.Data.Sqlite.
using System.Data;
using Mono.Data.Sqlite;

namespace Devart.Data.SQLite
{
    public class SQLiteConnection
    {
        internal readonly SqliteConnection Inner;

        public SQLiteConnection(string connectionString)
        {
            Inner = new SqliteConnection(connectionString);
        }

        public static void CreateFile(string path)
        {
            SqliteConnection.CreateFile(path);
        }

        // Devart tolerates Open() on an open connection, and the callers rely on it.
        public void Open()
        {
            if (Inner.State != ConnectionState.Open)
                Inner.Open();
        }

        public void Close()
        {
            Inner.Close();
        }

        public SQLiteTransaction BeginTransaction()
        {
            return new SQLiteTransaction(this, Inner.BeginTransaction());
        }
    }
}
