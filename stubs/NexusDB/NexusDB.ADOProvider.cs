// Stand-in for the NexusDB ADO.NET provider: the connection, command and parameter classes that
// the mapper uses, handing storage and SQL to SQLite (Microsoft.Data.Sqlite). The connection
// string is SQLite's, e.g. "Data Source=people.db".
namespace NexusDB.ADOProvider
{
    using Microsoft.Data.Sqlite;
    using System;
    using System.Data;
    using System.Text.RegularExpressions;

    public enum NxDataTypes
    {
        ntCharacterLargeObject
    }

    public class NxParameter : SqliteParameter
    {
        public NxDataTypes? NXType { get; set; }
    }

    public class NxConnection : SqliteConnection
    {
        public NxConnection()
        {
        }

        public NxConnection(string connectionString) : base(connectionString)
        {
        }

        public override SqliteCommand CreateCommand()
        {
            // The base command carries the connection's pending transaction.
            SqliteCommand command = base.CreateCommand();
            return new NxCommand { Connection = this, Transaction = command.Transaction };
        }

        /// <summary>
        /// TABLES: TABLE_NAME and TABLE_TYPE (SYSTEM_TABLE for SQLite's own tables), restriction 2 a
        /// LIKE pattern on the name. INDEXCOLUMNS: CONSTRAINT_NAME and COLUMN_NAME for each column of
        /// each index of the table in restriction 2, in the index's column order.
        /// </summary>
        public override DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            string sql;
            switch (collectionName.ToUpperInvariant())
            {
                case "TABLES":
                    sql = "SELECT name AS TABLE_NAME, CASE WHEN name LIKE 'sqlite\\_%' ESCAPE '\\' THEN 'SYSTEM_TABLE' ELSE 'TABLE' END AS TABLE_TYPE" +
                        " FROM sqlite_master WHERE type = 'table' AND (@restriction IS NULL OR name LIKE @restriction) ORDER BY name";
                    break;
                case "INDEXCOLUMNS":
                    sql = "SELECT il.name AS CONSTRAINT_NAME, ii.name AS COLUMN_NAME FROM pragma_index_list(@restriction) AS il" +
                        " JOIN pragma_index_info(il.name) AS ii ORDER BY il.name, ii.seqno";
                    break;
                default:
                    return base.GetSchema(collectionName, restrictionValues);
            }
            using (SqliteCommand command = base.CreateCommand())
            {
                command.CommandText = sql;
                string restriction = (restrictionValues != null) && (restrictionValues.Length > 2) ? restrictionValues[2] : null;
                command.Parameters.AddWithValue("@restriction", (object)restriction ?? DBNull.Value);
                DataTable table = new DataTable(collectionName);
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    table.Load(reader);
                }
                return table;
            }
        }
    }

    /// <summary>
    /// Binds ? placeholders by position, as NexusDB does, and gives an AUTOINC column SQLite's
    /// self-incrementing key; named parameters bind by name as in SQLite.
    /// </summary>
    public class NxCommand : SqliteCommand
    {
        private static readonly Regex Placeholders = new Regex(@"'[^']*'|\?|\bAUTOINC\b", RegexOptions.IgnoreCase);

        public override SqliteParameter CreateParameter()
        {
            return new NxParameter();
        }

        public override SqliteDataReader ExecuteReader(CommandBehavior behavior)
        {
            int position = 0;
            SqliteCommand command = new SqliteCommand(null, this.Connection, this.Transaction);
            void Bind(string name, SqliteParameter parameter) => command.Parameters.Add(new SqliteParameter(name, parameter.Value) { SqliteType = parameter.SqliteType });
            command.CommandText = Placeholders.Replace(this.CommandText, match =>
            {
                if (match.Value == "?")
                {
                    position++;
                    Bind("@p" + position, this.Parameters[position - 1]);
                    return "@p" + position;
                }
                return match.Value[0] == '\'' ? match.Value : "INTEGER PRIMARY KEY AUTOINCREMENT";
            });
            if (position == 0)
            {
                foreach (SqliteParameter parameter in this.Parameters)
                {
                    Bind(parameter.ParameterName, parameter);
                }
            }
            return command.ExecuteReader(behavior);
        }
    }
}
