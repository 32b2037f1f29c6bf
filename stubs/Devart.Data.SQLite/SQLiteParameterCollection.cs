// Small replacement for Devart's commercial dotConnect for SQLite provider, handing on to Mono.Data.Sqlite.
using System;
using Mono.Data.Sqlite;

namespace Devart.Data.SQLite
{
    public class SQLiteParameterCollection
    {
        private readonly SqliteParameterCollection inner;

        internal SQLiteParameterCollection(SqliteParameterCollection inner)
        {
            this.inner = inner;
        }

        public SQLiteParameter this[string name]
        {
            // A new wrapper per call, not the object added.
            get { return new SQLiteParameter(inner[name]); }
        }

        public SQLiteParameter Add(SQLiteParameter parameter)
        {
            inner.Add(parameter.Inner);
            return parameter;
        }

        public SQLiteParameter Add(string name, object value)
        {
            return Add(new SQLiteParameter(name, value));
        }

        public SQLiteParameter AddWithValue(string name, object value)
        {
            return Add(new SQLiteParameter(name, value));
        }

        public void AddRange(Array values)
        {
            foreach (SQLiteParameter parameter in values)
                Add(parameter);
        }
    }
}
