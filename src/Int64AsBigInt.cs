/*
 * Maps long attributes to a NexusDB BIGINT column, binding them as DbType.Int64 and returning
 * database NULL as null on read.
 */
namespace Eco.Persistence.Nexus
{
    using Eco.Persistence.Default;
    using System;
    using System.Data;

    public sealed class Int64AsBigInt : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        public string ColumnType(int length)
        {
            // Length plays no part in the column type.
            return "BIGINT";
        }

        public void ValueToParameter(object value, IDataParameter parameter)
        {
            base.EnsureType(value, typeof(long));
            parameter.DbType = DbType.Int64;
            if (value == null)
            {
                // A null value goes out as DBNull.Value.
                parameter.Value = DBNull.Value;
            }
            else
            {
                parameter.Value = value;
            }
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            // Text is parsed to a 64-bit integer by the shared helper, then bound like a typed
            // value.
            this.ValueToParameter(MappingUtils.ConvertStringToInt64(value), parameter);
        }

        public override object ColumnToValue(object columnValue)
        {
            base.EnsureType(columnValue, typeof(long));
            if (Convert.IsDBNull(columnValue) || (columnValue == null))
            {
                return null;
            }
            return columnValue;
        }

        public Type ValueType()
        {
            return typeof(long);
        }
    }
}
