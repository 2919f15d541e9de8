/*
 * NexusDB database wrapper over the shared ADO.NET implementation: it reads index and table lists
 * from the provider's schema collections, rewrites named parameters into question marks before
 * commands run, and reports that reads happen inside transactions.
 */
namespace Eco.Persistence.Nexus
{
    using Eco.Persistence.Configuration;
    using Eco.Persistence.Connection;
    using NexusDB.ADOProvider;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;

    public sealed class NxIDatabaseImpl : Ado2IDatabaseImpl
    {
        public NxIDatabaseImpl(DbConnection connection, SqlDatabaseConfig config) : base(connection, config)
        {
        }

        public override DataTable GetIndexDefsForTable(string tableName)
        {
            // Each INDEXCOLUMNS row becomes one row here, so an index over two columns yields two
            // rows with the same IndexName.
            DataTable table = CreateIndexDefsTable();
            // The third restriction selects the table; the first two are left null, so they do not
            // filter.
            foreach (DataRow row in base.Connection.GetSchema("INDEXCOLUMNS", new string[] { null, null, tableName }).Rows)
            {
                DataRow indexRow = table.NewRow();
                indexRow["ColumnName"] = row["COLUMN_NAME"];
                indexRow["IndexName"] = row["CONSTRAINT_NAME"];
                table.Rows.Add(indexRow);
            }
            return table;
        }

        private string GetString(DataRow dr, string key)
        {
            object value = dr[key];
            // DBNull becomes an empty string, so callers can compare the result without a null
            // check.
            if (value == DBNull.Value)
            {
                return "";
            }
            return value.ToString();
        }

        public override IList<string> AllTableNames(string pattern)
        {
            this.EnsureConnected();
            IList<string> list = new List<string>();
            // An empty pattern leaves the table restriction null, so every table is listed; a null
            // pattern ends up the same way.
            string[] restrictions = new string[3];
            if (pattern != "")
            {
                restrictions[2] = pattern;
            }
            foreach (DataRow row in base.Connection.GetSchema("TABLES", restrictions).Rows)
            {
                string tableName = this.GetString(row, "TABLE_NAME");
                // System tables are skipped, so only user tables are returned.
                if (this.GetString(row, "TABLE_TYPE") != "SYSTEM_TABLE")
                {
                    list.Add(tableName);
                }
            }
            return list;
        }

        protected override string HandleCommandParameters(string commandText, IDataParameterCollection parameters)
        {
            // Unused parameters are dropped before the rewrite, so the collection holds only the
            // ones the text uses.
            this.RemoveUnusedVariables(commandText, parameters);
            return AbstractIDatabaseImpl.ConvertParametersToQuestionMarks(commandText, parameters);
        }

        public override bool AlwaysReadInTransactions
        {
            get
            {
                return true;
            }
        }
    }
}
