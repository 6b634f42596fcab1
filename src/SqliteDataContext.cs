/*
 * Wraps a LINQ to SQL `DataContext` around a SQLite connection and exposes typed tables for the
 * `datas`, `texts` and `CardIdRow` mappings. `DBHelper` uses it to query source card files and to
 * run delete commands.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Data.SQLite;

namespace cardvisa
{
    public class SqliteDataContext : DataContext
    {
        public Table<CardIdRow> Idrows
        {
            get
            {
                // Every one of these properties maps a class to its table through that class's
                // `Table` and `Column` attributes.
                return base.GetTable<CardIdRow>();
            }
        }

        public Table<datas> Datarows
        {
            get
            {
                return base.GetTable<datas>();
            }
        }

        public Table<texts> Textrows
        {
            get
            {
                return base.GetTable<texts>();
            }
        }

        public SqliteDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : base(connection, mappingSource)
        {
        }

        public SqliteDataContext(IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : base(connection, mappingSource)
        {
        }

        /// <summary>
        /// The string is wrapped in a `SQLiteConnection` here rather than handed to the base string
        /// constructor, which would treat it as a SQL Server connection string.
        /// </summary>
        public SqliteDataContext(String connectionString) : base(new SQLiteConnection(connectionString))
        {
        }

        public SqliteDataContext(IDbConnection connection) : base(connection)
        {
        }
    }
}
