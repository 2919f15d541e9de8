/*
 * Base for mapping strings to a NexusDB CLOB column; text input and typed values share one binding
 * path through the abstract ValueToParameter, which each subclass supplies.
 */
namespace Eco.Persistence.Nexus
{
    using Eco.Persistence.Configuration;
    using Eco.Persistence.Default;
    using System;
    using System.Data;

    public abstract class AbstractStringAsNexusDBClob : AbstractSingleColumnAttribute
    {

        protected AbstractStringAsNexusDBClob()
        {
        }

        /// <summary>
        /// Length is ignored; the column is always CLOB.
        /// </summary>
        public string ColumnType(int length)
        {
            return "CLOB";
        }

        public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
        {
            return modeledValue;
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            this.ValueToParameter(value, parameter);
        }

        public Type ValueType()
        {
            return typeof(string);
        }

        public abstract void ValueToParameter(object value, IDataParameter parameter);
    }
}
