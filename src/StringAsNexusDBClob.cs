/*
 * Concrete string-to-CLOB mapping: it binds strings as DbType.String while also setting the
 * NexusDB-specific type to character large object, and reads database NULL back as null.
 */
namespace Eco.Persistence.Nexus
{
    using NexusDB.ADOProvider;
    using System;
    using System.Data;

    public sealed class StringAsNexusDBClob : AbstractStringAsNexusDBClob, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        public override void ValueToParameter(object value, IDataParameter parameter)
        {
            base.EnsureType(value, typeof(string));
            // The next step casts to NxParameter, so a parameter from any other provider throws
            // InvalidCastException.
            parameter.DbType = DbType.String;
            ((NxParameter)parameter).NXType = NxDataTypes.ntCharacterLargeObject;
            if (value == null)
            {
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
