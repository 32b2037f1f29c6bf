// Small replacement for Devart's commercial dotConnect for SQLite provider, handing on to Mono.Data.Sqlite.
using System.Data.Common;

namespace Devart.Data.SQLite
{
    // Add, the collection initializer and ConnectionString come from DbConnectionStringBuilder;
    // it quotes a Data Source with spaces, which Mono.Data.Sqlite reads back.
    public class SQLiteConnectionStringBuilder : DbConnectionStringBuilder
    {
    }
}
