/*
 * Base for mapping strings to a NexusDB NCLOB column: it fixes the column type, passes defaults
 * through unchanged, routes text input to the subclass's ValueToParameter and turns database NULL
 * into null on read.
 */
namespace Eco.Persistence.Nexus
{
    using Eco.Persistence.Configuration;
    using Eco.Persistence.Default;
    using System;
    using System.Data;

    public abstract class AbstractStringAsNexusDBNClob : AbstractSingleColumnAttribute
    {

        protected AbstractStringAsNexusDBNClob()
        {
        }

        /// <summary>
        /// Length is ignored; the column is always NCLOB.
        /// </summary>
        public string ColumnType(int length)
        {
            return "NCLOB";
        }

        public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
        {
            return modeledValue;
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            // Text needs no conversion, so it goes straight to the typed binding.
            this.ValueToParameter(value, parameter);
        }

        public override object ColumnToValue(object columnValue)
        {
            base.EnsureType(columnValue, typeof(string));
            if (Convert.IsDBNull(columnValue) || (columnValue == null))
            {
                return null;
            }
            return columnValue;
        }

        public Type ValueType()
        {
            return typeof(string);
        }

        public abstract void ValueToParameter(object value, IDataParameter parameter);
    }
}
