/*
 * Shared behaviour for mapping byte arrays to a NexusDB BLOB column: it fixes the column and value
 * types, passes modeled defaults through unchanged and converts read values, while a subclass
 * supplies the parameter binding.
 */
namespace Eco.Persistence.Nexus
{
    using Eco.Persistence.Configuration;
    using Eco.Persistence.Default;
    using System;
    using System.Data;

    public abstract class AbstractByteArrayAsNexusDBBlob : AbstractSingleColumnAttribute
    {

        protected AbstractByteArrayAsNexusDBBlob()
        {
        }

        /// <summary>
        /// The length argument is ignored; every byte-array column becomes BLOB.
        /// </summary>
        public string ColumnType(int length)
        {
            return "BLOB";
        }

        public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
        {
            return modeledValue;
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            // There is no text-to-bytes conversion, so every call fails.
            throw new InvalidOperationException("AbstractByteArrayAsNexusDBBlob.StringToParameter: Cannot Convert String To ByteArray");
        }

        public override object ColumnToValue(object columnValue)
        {
            base.EnsureType(columnValue, typeof(byte[]));
            // Database NULL and a null reference both read back as null.
            if (Convert.IsDBNull(columnValue) || (columnValue == null))
            {
                return null;
            }
            return columnValue;
        }

        public Type ValueType()
        {
            return typeof(byte[]);
        }
    }
}
