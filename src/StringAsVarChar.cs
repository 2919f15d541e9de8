/*
 * Maps strings to NexusDB VARCHAR columns and keeps empty strings distinct from NULL: an empty
 * string bound to a non-nullable parameter is stored as a marker text, and that marker is turned
 * back into an empty string on read.
 */
namespace Eco.Persistence.Nexus
{
    using Eco.Persistence.Default;
    using System;
    using System.Data;
    using System.Globalization;

    public sealed class StringAsVarChar : AbstractStringSingleColumnAttribute, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        /// <summary>
        /// Public and static, so every instance uses the same marker for writing and reading.
        /// </summary>
        public static string EmptyStringMarker = "<<EMPTY_STRING>>";

        public Type ValueType()
        {
            return typeof(string);
        }

        public string ColumnType(int length)
        {
            // Length 40 gives VARCHAR(40); zero or a negative length gives plain VARCHAR.
            if (length > 0)
            {
                return string.Format(CultureInfo.InvariantCulture, "VARCHAR({0:d})", length);
            }
            return "VARCHAR";
        }

        public void ValueToParameter(object value, IDataParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }
            base.EnsureType(value, typeof(string));
            parameter.DbType = DbType.String;
            if (value == null)
            {
                parameter.Value = DBNull.Value;
            }
            else
            {
                // Only empty text on a parameter that is not nullable is replaced; on a nullable
                // parameter the empty string is sent as it is.
                if ((((string)value).Length == 0) && !parameter.IsNullable)
                {
                    parameter.Value = EmptyStringMarker;
                }
                else
                {
                    parameter.Value = value;
                }
            }
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            this.ValueToParameter(value, parameter);
        }

        public override object ColumnToValue(object columnValue)
        {
            base.EnsureType(columnValue, typeof(string));
            if (!Convert.IsDBNull(columnValue) && (columnValue != null))
            {
                // Any stored value equal to the marker reads as an empty string.
                if (columnValue.Equals(EmptyStringMarker))
                {
                    return string.Empty;
                }
                return columnValue;
            }
            return null;
        }
    }
}
