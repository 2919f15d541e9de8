// Stand-in for the host framework's Eco.Persistence namespace: the mapping interfaces, the
// strings and the ADO.NET mapper base class that the NexusDB mapper uses, written from its callers.
namespace Eco.Persistence
{
    using Eco.Persistence.Configuration;
    using Eco.Persistence.Connection;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Common;

    public interface ISingleColumnAttributemapping
    {
        string ColumnType(int length);

        string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig);

        void ValueToParameter(object value, IDataParameter parameter);

        void StringToParameter(string value, IDataParameter parameter);

        object ColumnToValue(object columnValue);

        Type ValueType();
    }

    public interface INumericAttributeMapping
    {
        string ColumnType(int precision, int scale);
    }

    public interface INonBooleanBooleanMapping
    {
        string TrueString { get; }
    }

    public interface IAutoIncAttributemapping
    {
        void MakeColumnAutoInc(string tableName, string columnName, IDatabase database);
    }

    public interface IDefaultReverseMapping
    {
    }

    public interface IAutoHookable
    {
    }

    public static class PersistenceStringRes
    {
        public const string sCategoryPersistence = "Persistence";
        public const string sPropertyConnection = "The connection to the database";
    }

    public abstract class PersistenceMapperAdo2 : Component
    {
        // Made here, so it exists before a subclass constructor fills it in.
        private readonly SqlDatabaseConfig sqlDatabaseConfig = new SqlDatabaseConfig();

        public SqlDatabaseConfig SqlDatabaseConfig
        {
            get { return this.sqlDatabaseConfig; }
        }

        public DbConnection DbConnection { get; set; }

        protected abstract Type ConnectionType();

        protected abstract IDatabase InternalCreateIDatabase(DbConnection connection, SqlDatabaseConfig config);

        /// <summary>The host's way to the database of the current connection; with none set, one of ConnectionType() is made.</summary>
        public IDatabase GetDatabase()
        {
            if (this.DbConnection == null)
            {
                this.DbConnection = (DbConnection)Activator.CreateInstance(this.ConnectionType());
            }
            return this.InternalCreateIDatabase(this.DbConnection, this.SqlDatabaseConfig);
        }
    }
}
