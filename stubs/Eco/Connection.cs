// Stand-in for the host framework's Eco.Persistence.Connection namespace: the database interface
// the host calls and the base classes that the NexusDB database class builds on.
namespace Eco.Persistence.Connection
{
    using Eco.Persistence.Configuration;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Text.RegularExpressions;

    public interface IDatabase
    {
        IList<string> AllTableNames(string pattern);

        DataTable GetIndexDefsForTable(string tableName);

        bool AlwaysReadInTransactions { get; }

        int ExecuteNonQuery(IDbCommand command);

        DataTable ExecuteQuery(IDbCommand command);
    }

    public abstract class AbstractIDatabaseImpl : IDatabase
    {
        protected abstract IDbConnection DbConnection { get; }

        public abstract IList<string> AllTableNames(string pattern);

        public abstract DataTable GetIndexDefsForTable(string tableName);

        public virtual bool AlwaysReadInTransactions
        {
            get { return false; }
        }

        protected virtual string HandleCommandParameters(string commandText, IDataParameterCollection parameters)
        {
            return commandText;
        }

        public int ExecuteNonQuery(IDbCommand command)
        {
            this.PrepareCommand(command);
            return command.ExecuteNonQuery();
        }

        /// <summary>Reads the rows; inside a transaction, committed after, when AlwaysReadInTransactions.</summary>
        public DataTable ExecuteQuery(IDbCommand command)
        {
            this.PrepareCommand(command);
            using (IDbTransaction transaction = this.AlwaysReadInTransactions ? this.DbConnection.BeginTransaction() : null)
            {
                command.Transaction = transaction;
                DataTable table = new DataTable();
                using (IDataReader reader = command.ExecuteReader())
                {
                    table.Load(reader);
                }
                transaction?.Commit();
                return table;
            }
        }

        private void PrepareCommand(IDbCommand command)
        {
            this.EnsureConnected();
            command.CommandText = this.HandleCommandParameters(command.CommandText, command.Parameters);
        }

        protected void EnsureConnected()
        {
            if (this.DbConnection.State == ConnectionState.Closed)
            {
                this.DbConnection.Open();
            }
        }

        protected static DataTable CreateIndexDefsTable()
        {
            DataTable table = new DataTable();
            table.Columns.Add("IndexName", typeof(string));
            table.Columns.Add("ColumnName", typeof(string));
            return table;
        }

        // A parameter is named where its whole ParameterName stands, not followed by a word character.
        private static Regex NamePattern(IEnumerable<string> names)
        {
            return new Regex("(" + string.Join("|", names.Select(Regex.Escape)) + @")(?!\w)");
        }

        /// <summary>Drops each parameter that the text does not name.</summary>
        protected void RemoveUnusedVariables(string commandText, IDataParameterCollection parameters)
        {
            foreach (IDataParameter parameter in parameters.Cast<IDataParameter>().ToList())
            {
                if (!NamePattern(new[] { parameter.ParameterName }).IsMatch(commandText))
                {
                    parameters.Remove(parameter);
                }
            }
        }

        /// <summary>Each place that names a parameter becomes ?, and the parameters are put in the order of those places.</summary>
        public static string ConvertParametersToQuestionMarks(string commandText, IDataParameterCollection parameters)
        {
            Dictionary<string, IDataParameter> byName = parameters.Cast<IDataParameter>().ToDictionary(p => p.ParameterName);
            if (byName.Count == 0)
            {
                return commandText;
            }
            List<IDataParameter> ordered = new List<IDataParameter>();
            string text = NamePattern(byName.Keys).Replace(commandText, match =>
            {
                ordered.Add(byName[match.Value]);
                return "?";
            });
            parameters.Clear();
            ordered.ForEach(p => parameters.Add(p));
            return text;
        }
    }

    public abstract class Ado2IDatabaseImpl : AbstractIDatabaseImpl
    {
        protected Ado2IDatabaseImpl(DbConnection connection, SqlDatabaseConfig config)
        {
            this.Connection = connection;
        }

        public DbConnection Connection { get; }

        protected override IDbConnection DbConnection
        {
            get { return this.Connection; }
        }
    }
}
