/*
 * Concrete string-to-NCLOB mapping that binds strings as DbType.String and reads database NULL as
 * null, supplying the binding the abstract base calls.
 */
namespace Eco.Persistence.Nexus
{
    using System;
    using System.Data;

    public sealed class StringAsNexusDBNClob : AbstractStringAsNexusDBNClob, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        public override void ValueToParameter(object value, IDataParameter parameter)
        {
            base.EnsureType(value, typeof(string));
            // Only the generic DbType is set here; no NexusDB-specific type is assigned to the
            // parameter.
            parameter.DbType = DbType.String;
            if (value == null)
            {
                // Null goes out as DBNull.Value.
                parameter.Value = DBNull.Value;
            }
            else
            {
                parameter.Value = value;
            }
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
    }
}
