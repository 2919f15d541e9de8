/*
 * Maps double attributes to a NexusDB DOUBLE PRECISION column, binding them as DbType.Double and
 * returning database NULL as null when read.
 */
namespace Eco.Persistence.Nexus
{
    using Eco.Persistence.Default;
    using System;
    using System.Data;

    public sealed class DoubleAsDouble : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        public override object ColumnToValue(object columnValue)
        {
            base.EnsureType(columnValue, typeof(double));
            if (Convert.IsDBNull(columnValue) || (columnValue == null))
            {
                return null;
            }
            return columnValue;
        }

        public string ColumnType(int length)
        {
            // The length argument plays no part; every double column has the same type.
            return "DOUBLE PRECISION";
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            // Text is parsed into a double by the shared helper before taking the same binding
            // path as typed values.
            this.ValueToParameter(MappingUtils.ConvertStringToDouble(value), parameter);
        }

        public void ValueToParameter(object value, IDataParameter parameter)
        {
            base.EnsureType(value, typeof(double));
            parameter.DbType = DbType.Double;
            if (value == null)
            {
                // A null value is sent as DBNull.Value.
                parameter.Value = DBNull.Value;
            }
            else
            {
                parameter.Value = value;
            }
        }

        public Type ValueType()
        {
            return typeof(double);
        }
    }
}
