namespace Eco.Persistence.Tests
{
    using Eco.Persistence.Connection;
    using Eco.Persistence.Nexus;
    using Microsoft.Data.Sqlite;
    using NexusDB.ADOProvider;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using Xunit;

    public class DatabaseTests
    {
        /// <summary>
        /// An in-memory SQLite database lives only while its connection is open, so every command
        /// of a test shares this one connection.
        /// </summary>
        private readonly PersistenceMapperNexusDB mapper = new PersistenceMapperNexusDB { Connection = new NxConnection("Data Source=:memory:") };
        private readonly IDatabase database;

        public DatabaseTests()
        {
            this.database = this.mapper.GetDatabase();
        }

        private DbCommand Command(string sql)
        {
            DbCommand command = this.mapper.Connection.CreateCommand();
            command.CommandText = sql;
            return command;
        }

        private void Run(string sql)
        {
            this.database.ExecuteNonQuery(this.Command(sql));
        }

        [Fact]
        public void ConfigHasNexusDBSettingsOverDefaultsAndBindsEveryMapping()
        {
            Eco.Persistence.Configuration.SqlDatabaseConfig config = new PersistenceMapperNexusDB().SqlDatabaseConfig;
            // The initializer's defaults are 30, 30, LENGTH and true, so these values show that
            // the mapper's own settings are applied after it.
            Assert.Equal(128, config.MaxDbIdentifierLength);
            Assert.Equal(128, config.MaxIndexNameLength);
            Assert.Equal("CHAR_LENGTH", config.LengthFunctionName);
            Assert.False(config.AllowMetadataChangesInTransaction);
            Assert.Contains("AUTOINC", config.ReservedWords.Split(','));
            Dictionary<string, Type> expected = new Dictionary<string, Type>
            {
                ["System.Byte[]"] = typeof(ByteArrayAsNexusDBBlob), ["System.Int64"] = typeof(Int64AsBigInt),
                ["System.Single"] = typeof(SingleAsFloat), ["System.Double"] = typeof(DoubleAsDouble),
                ["System.Decimal"] = typeof(DecimalAsDecimal), ["System.Guid"] = typeof(GuidAsGuid),
                ["System.TimeSpan"] = typeof(Eco.Persistence.Default.TimeSpanAsDateTime), ["System.Boolean"] = typeof(BooleanAsBool),
                ["System.String"] = typeof(StringAsVarChar), ["AutoInc"] = typeof(Int32AsAutoInc),
                ["GuidAsVarChar32"] = typeof(Eco.Persistence.Default.GuidAsVarChar32), ["BooleanAsYN"] = typeof(Eco.Persistence.Default.BooleanAsYNChar),
                ["StringAsClob"] = typeof(StringAsNexusDBClob), ["StringAsNClob"] = typeof(StringAsNexusDBNClob),
            };
            // Both sides are sorted by key, so dictionary order does not matter; any missing,
            // extra or differently bound key fails.
            Assert.Equal(expected.OrderBy(p => p.Key), config.PMappers.OrderBy(p => p.Key));
        }

        [Fact]
        public void ConnectionIsAnNxConnectionAndGivesTheNexusDatabase()
        {
            // With no connection set, GetDatabase makes one of the mapper's connection type, which
            // this asserts is NxConnection.
            PersistenceMapperNexusDB fresh = new PersistenceMapperNexusDB();
            Assert.IsType<NxIDatabaseImpl>(fresh.GetDatabase());
            Assert.IsType<NxConnection>(fresh.Connection);
            fresh.DbConnection = new SqliteConnection();
            // Connection gives null when DbConnection holds a connection of another type.
            Assert.Null(fresh.Connection);
            PropertyDescriptor property = TypeDescriptor.GetProperties(typeof(PersistenceMapperNexusDB))["Connection"];
            Assert.Equal(PersistenceStringRes.sCategoryPersistence, property.Category);
            Assert.Equal(PersistenceStringRes.sPropertyConnection, property.Description);
            // This lookup prefixes the name with the type's namespace, so the embedded bitmap must
            // be named under it.
            Assert.NotNull(typeof(PersistenceMapperNexusDB).Assembly.GetManifestResourceStream(typeof(PersistenceMapperNexusDB), "Eco.Persistence.PersistenceMapperNexusDb.bmp"));
        }

        [Fact]
        public void AllTableNamesListsUserTablesByPattern()
        {
            this.Run("CREATE TABLE Person (Id AUTOINC, Name VARCHAR(40))");
            this.Run("CREATE TABLE Pet (Name VARCHAR(40))");
            Assert.Equal(new[] { "Person", "Pet" }, this.database.AllTableNames(""));
            // % matches any run of characters, as in LIKE; the AUTOINC column in the first table
            // also shows the keyword is accepted in CREATE TABLE.
            Assert.Equal(new[] { "Person" }, this.database.AllTableNames("Pers%"));
        }

        [Fact]
        public void IndexDefsGiveOneRowPerIndexColumn()
        {
            this.Run("CREATE TABLE Person (Name VARCHAR(40), Age BIGINT)");
            this.Run("CREATE INDEX IX_Person ON Person (Name, Age)");
            DataTable defs = this.database.GetIndexDefsForTable("Person");
            // The columns come in the index's own order, Name then Age, not alphabetically, which
            // would put Age first.
            Assert.Equal(new[] { "IX_Person:Name", "IX_Person:Age" }, defs.Rows.Cast<DataRow>().Select(r => r["IndexName"] + ":" + r["ColumnName"]));
        }

        [Fact]
        public void CommandsRunWithPositionalParametersAndReadsInATransaction()
        {
            this.Run("CREATE TABLE Person (Id AUTOINC, Name VARCHAR(40), Age BIGINT)");
            DbCommand insert = this.Command("INSERT INTO Person (Age, Name) VALUES (:Age, :Name)");
            // :Unused does not appear in the text, and the parameters are added in an order unlike
            // the text's.
            foreach (string name in new[] { ":Name", ":Unused", ":Age" })
            {
                DbParameter parameter = insert.CreateParameter();
                parameter.ParameterName = name;
                parameter.Value = name == ":Age" ? 30L : "Ann";
                insert.Parameters.Add(parameter);
            }
            Assert.Equal(1, this.database.ExecuteNonQuery(insert));
            // Running the command changed it in place: both names became ?, :Age comes first
            // because it stands first in the text, and :Unused was dropped.
            Assert.Equal("INSERT INTO Person (Age, Name) VALUES (?, ?)", insert.CommandText);
            Assert.Equal(new[] { ":Age", ":Name" }, insert.Parameters.Cast<DbParameter>().Select(p => p.ParameterName));
            DbCommand select = this.Command("SELECT Id, Name, Age FROM Person");
            DataRow row = this.database.ExecuteQuery(select).Rows.Cast<DataRow>().Single();
            // Id is 1 as the first auto-incremented key, and SQLite hands integers back as Int64.
            Assert.Equal(new object[] { 1L, "Ann", 30L }, row.ItemArray);
            // ExecuteQuery sets the command's Transaction only when AlwaysReadInTransactions is
            // true, so this shows that reads run in a transaction.
            Assert.NotNull(select.Transaction);
        }
    }
}
