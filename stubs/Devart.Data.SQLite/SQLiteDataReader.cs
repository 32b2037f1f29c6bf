// Small replacement for Devart's commercial dotConnect for SQLite provider, handing on to Mono.Data.Sqlite.
using System;
using Mono.Data.Sqlite;

namespace Devart.Data.SQLite
{
    public class SQLiteDataReader : IDisposable
    {
        private readonly SqliteDataReader inner;

        internal SQLiteDataReader(SqliteDataReader inner)
        {
            this.inner = inner;
        }

        public bool HasRows
        {
            get { return inner.HasRows; }
        }

        public int FieldCount
        {
            get { return inner.FieldCount; }
        }

        public object this[string name]
        {
            get { return inner[name]; }
        }

        public bool Read()
        {
            return inner.Read();
        }

        public string GetName(int i)
        {
            return inner.GetName(i);
        }

        public bool IsDBNull(int i)
        {
            return inner.IsDBNull(i);
        }

        // A NULL value comes back as null (Mono's GetString throws); the callers test the result for null.
        public string GetString(int i)
        {
            return inner.IsDBNull(i) ? null : inner.GetString(i);
        }

        // Column names are matched case-insensitively, as Devart does.
        public string GetString(string name)
        {
            return GetString(inner.GetOrdinal(name));
        }

        public int GetInt32(int i)
        {
            return inner.GetInt32(i);
        }

        // A BOOLEAN column may hold text such as its default 'false', which Mono's GetBoolean refuses.
        public bool GetBoolean(int i)
        {
            try
            {
                return inner.GetBoolean(i);
            }
            catch (InvalidCastException)
            {
                return bool.Parse(inner.GetString(i));
            }
        }

        public DateTime GetDateTime(int i)
        {
            return inner.GetDateTime(i);
        }

        public void Close()
        {
            inner.Close();
        }

        public void Dispose()
        {
            inner.Dispose();
        }
    }
}
