/*
 * Maps Guid attributes to the NexusDB GUID column type, binding them as DbType.Guid, parsing text
 * with the Guid constructor and returning database NULL as null.
 */
namespace Eco.Persistence.Nexus
{
    using Eco.Persistence.Configuration;
    using Eco.Persistence.Default;
    using System;
    using System.Data;

    public sealed class GuidAsGuid : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        public override object ColumnToValue(object columnValue)
        {
            base.EnsureType(columnValue, typeof(Guid));
            if (Convert.IsDBNull(columnValue) || (columnValue == null))
            {
                return null;
            }
            return columnValue;
        }

        public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
        {
            // Always null, whatever the model states, so these columns get no database default.
            return null;
        }

        public string ColumnType(int length)
        {
            return "GUID";
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            // new Guid throws FormatException for text that is not a GUID and
            // ArgumentNullException for null.
            this.ValueToParameter(new Guid(value), parameter);
        }

        public void ValueToParameter(object value, IDataParameter parameter)
        {
            base.EnsureType(value, typeof(Guid));
            parameter.DbType = DbType.Guid;
            if (value == null)
            {
                parameter.Value = DBNull.Value;
            }
            else
            {
                // Unboxing to Guid requires the object to be a boxed Guid.
                parameter.Value = (Guid)value;
            }
        }

        public Type ValueType()
        {
            return typeof(Guid);
        }
    }
}
