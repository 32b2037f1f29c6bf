// Small replacement for Devart's commercial dotConnect for SQLite provider, handing on to Mono.Data.Sqlite.
using Mono.Data.Sqlite;

namespace Devart.Data.SQLite
{
    // Names come without the ':' the SQL uses; Mono.Data.Sqlite matches them all the same.
    public class SQLiteParameter
    {
        internal readonly SqliteParameter Inner;

        public SQLiteParameter(string name) : this(new SqliteParameter(name))
        {
        }

        public SQLiteParameter(string name, object value) : this(new SqliteParameter(name, value))
        {
        }

        internal SQLiteParameter(SqliteParameter inner)
        {
            Inner = inner;
        }

        public object Value
        {
            get { return Inner.Value; }
            set { Inner.Value = value; }
        }
    }
}
