/*
 * Maps decimal attributes to NexusDB DECIMAL columns, building the column type from either a
 * single length or a precision and scale, and binding and reading values as decimal.
 */
namespace Eco.Persistence.Nexus
{
    using Eco.Persistence.Default;
    using System;
    using System.Data;
    using System.Globalization;

    /// <summary>
    /// Maps decimal to DECIMAL with a precision capped at 38.
    /// </summary>
    public sealed class DecimalAsDecimal : AbstractNumericSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping, INumericAttributeMapping
    {
        public string ColumnType(int length)
        {
            // Scale is fixed at 2; for example length 12 gives DECIMAL(12,2) and length 50 gives
            // DECIMAL(38,2).
            return string.Format("DECIMAL({0:d},2)", Math.Min(length, 38));
        }

        public string ColumnType(int precision, int scale)
        {
            // Only precision is capped and scale passes through: precision 40 with scale 4 gives
            // DECIMAL(38,4).
            return string.Format(CultureInfo.InvariantCulture, "DECIMAL({0:d},{1})", Math.Min(precision, 38), scale);
        }

        public void ValueToParameter(object value, IDataParameter parameter)
        {
            base.EnsureType(value, typeof(decimal));
            parameter.DbType = DbType.Decimal;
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
            // The text is parsed by the shared helper and then bound like any decimal value.
            this.ValueToParameter(MappingUtils.ConvertStringToDecimal(value), parameter);
        }

        public override object ColumnToValue(object columnValue)
        {
            base.EnsureType(columnValue, typeof(decimal));
            if (Convert.IsDBNull(columnValue) || (columnValue == null))
            {
                return null;
            }
            return columnValue;
        }

        public Type ValueType()
        {
            return typeof(decimal);
        }
    }
}
