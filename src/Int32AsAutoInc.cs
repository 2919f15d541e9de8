/*
 * Maps int attributes to a NexusDB AUTOINC column; the parameter methods come from AbstractAutoInc
 * and throw, so this class declares the type and reads values.
 */
using System;

namespace Eco.Persistence.Nexus
{
    public sealed class Int32AsAutoInc : AbstractAutoInc, IAutoIncAttributemapping, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        public string ColumnType(int length)
        {
            return "AUTOINC";
        }

        public override object ColumnToValue(object columnValue)
        {
            if (Convert.IsDBNull(columnValue) || (columnValue == null))
            {
                return null;
            }
            // Convert.ToInt32 accepts any numeric column value and throws OverflowException
            // outside the int range.
            return Convert.ToInt32(columnValue);
        }

        public Type ValueType()
        {
            return typeof(int);
        }
    }
}
