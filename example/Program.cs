/*
 * Drives the NexusDB mapper from the command line, with the database file first and the names to
 * store after it. Mappings made from the types the mapper's config binds to keys give the column
 * types and fill the parameters. The table and index are made only when missing. Each name is then
 * inserted, and the tables, index columns and stored names are printed, all through the mapper's
 * IDatabase.
 */
namespace Example
{
    using Eco.Persistence;
    using Eco.Persistence.Connection;
    using NexusDB.ADOProvider;
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Linq;

    /// <summary>
    /// Does the host framework's part and no more: dotnet run --project example -- people.db Ann Bob
    /// keeps a Person table in the database file, adds one row per name and prints what is stored.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            PersistenceMapperNexusDB mapper = new PersistenceMapperNexusDB();
            mapper.Connection = new NxConnection("Data Source=" + args[0]);
            IDatabase database = mapper.GetDatabase();
            // Per the configuration test, these keys bind Int32AsAutoInc, StringAsVarChar and
            // StringAsNexusDBClob.
            ISingleColumnAttributemapping id = Mapping(mapper, "AutoInc");
            ISingleColumnAttributemapping name = Mapping(mapper, "System.String");
            ISingleColumnAttributemapping notes = Mapping(mapper, "StringAsClob");
            // The pattern only narrows the listing, and Contains then checks the exact name, so a
            // second run skips the table and index.
            if (!database.AllTableNames("Person").Contains("Person"))
            {
                // The lengths go to the mappings: per the mapping tests, AutoInc gives AUTOINC and
                // the varchar mapping puts its length in parentheses.
                Run(database, mapper, string.Format("CREATE TABLE Person (Id {0}, Name {1}, Notes {2})", id.ColumnType(0), name.ColumnType(40), notes.ColumnType(0)));
                ((IAutoIncAttributemapping)id).MakeColumnAutoInc("Person", "Id", database);
                Run(database, mapper, "CREATE INDEX IX_Person_Name ON Person (Name)");
            }
            foreach (string person in args.Skip(1))
            {
                DbCommand insert = mapper.Connection.CreateCommand();
                // The names use colons; per the database tests, running the command rewrites each
                // name to ? and orders the parameters as they appear.
                insert.CommandText = "INSERT INTO Person (Name, Notes) VALUES (:Name, :Notes)";
                name.StringToParameter(person, AddParameter(insert, ":Name"));
                notes.StringToParameter("note on " + person, AddParameter(insert, ":Notes"));
                database.ExecuteNonQuery(insert);
            }
            Console.WriteLine("Tables: " + string.Join(", ", database.AllTableNames("")));
            foreach (DataRow row in database.GetIndexDefsForTable("Person").Rows)
            {
                Console.WriteLine("Index {0}: {1}", row["IndexName"], row["ColumnName"]);
            }
            DbCommand select = mapper.Connection.CreateCommand();
            // Id grows with each insert, so the names print in the order they were stored.
            select.CommandText = "SELECT Name FROM Person ORDER BY Id";
            foreach (DataRow row in database.ExecuteQuery(select).Rows)
            {
                Console.WriteLine(name.ColumnToValue(row["Name"]));
            }
        }

        private static ISingleColumnAttributemapping Mapping(PersistenceMapperNexusDB mapper, string key)
        {
            // A new mapping instance is made on each call, and a key missing from PMappers throws
            // KeyNotFoundException.
            return (ISingleColumnAttributemapping)Activator.CreateInstance(mapper.SqlDatabaseConfig.PMappers[key]);
        }

        private static void Run(IDatabase database, PersistenceMapperNexusDB mapper, string sql)
        {
            DbCommand command = mapper.Connection.CreateCommand();
            command.CommandText = sql;
            database.ExecuteNonQuery(command);
        }

        private static DbParameter AddParameter(DbCommand command, string parameterName)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = parameterName;
            command.Parameters.Add(parameter);
            return parameter;
        }
    }
}
