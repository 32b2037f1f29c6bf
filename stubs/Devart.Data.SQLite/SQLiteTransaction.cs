// Small replacement for Devart's commercial dotConnect for SQLite provider, handing on to Mono.Data.Sqlite.
using Mono.Data.Sqlite;

namespace Devart.Data.SQLite
{
    /// <summary>
    /// Unlike Devart's transaction, not IDisposable.
    /// </summary>
    public class SQLiteTransaction
    {
        internal readonly SQLiteConnection Connection;
        internal readonly SqliteTransaction Inner;

        internal SQLiteTransaction(SQLiteConnection connection, SqliteTransaction inner)
        {
            Connection = connection;
            Inner = inner;
        }

        public void Commit()
        {
            Inner.Commit();
        }

        public void Rollback()
        {
            Inner.Rollback();
        }
    }
}
