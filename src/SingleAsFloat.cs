/*
 * Maps float attributes to a NexusDB FLOAT column, parsing text with the shared helper and
 * returning database NULL as null when read.
 */
namespace Eco.Persistence.Nexus
{
    using Eco.Persistence.Default;
    using System;
    using System.Data;

    public sealed class SingleAsFloat : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        public string ColumnType(int length)
        {
            // The length argument has no effect.
            return "FLOAT";
        }

        public void ValueToParameter(object value, IDataParameter parameter)
        {
            base.EnsureType(value, typeof(float));
            // The parameter is typed as Double although the value stays a boxed float.
            parameter.DbType = DbType.Double;
            if (value == null)
            {
                parameter.Value = DBNull.Value;
            }
            else
            {
                parameter.Value = value;
            }
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            this.ValueToParameter(MappingUtils.ConvertStringToSingle(value), parameter);
        }

        public override object ColumnToValue(object columnValue)
        {
            base.EnsureType(columnValue, typeof(float));
            if (Convert.IsDBNull(columnValue) || (columnValue == null))
            {
                return null;
            }
            // The cast unboxes, so the column value must arrive as a boxed float.
            return (float)columnValue;
        }

        public Type ValueType()
        {
            return typeof(float);
        }
    }
}
