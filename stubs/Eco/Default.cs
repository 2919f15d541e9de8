// Stand-in for the host framework's Eco.Persistence.Default namespace: the base classes and
// helpers that the NexusDB mappings build on, written from their callers.
namespace Eco.Persistence.Default
{
    using Eco.Persistence.Configuration;
    using System;
    using System.Globalization;

    public abstract class AbstractSingleColumnAttribute
    {
        /// <summary>Null and DBNull pass; a value of any other type than the given one throws.</summary>
        protected void EnsureType(object value, Type type)
        {
            if ((value != null) && !Convert.IsDBNull(value) && !type.IsInstanceOfType(value))
            {
                throw new ArgumentException(string.Format("{0} expects a value of type {1}, not {2}", this.GetType().Name, type, value.GetType()));
            }
        }

        public abstract object ColumnToValue(object columnValue);
    }

    public abstract class AbstractNumericSingleColumnAttribute : AbstractSingleColumnAttribute
    {
        public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
        {
            return modeledValue;
        }
    }

    public abstract class AbstractStringSingleColumnAttribute : AbstractSingleColumnAttribute
    {
        public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
        {
            return modeledValue;
        }
    }

    public static class MappingUtils
    {
        public static decimal ConvertStringToDecimal(string value)
        {
            return decimal.Parse(value, CultureInfo.InvariantCulture);
        }

        public static double ConvertStringToDouble(string value)
        {
            return double.Parse(value, CultureInfo.InvariantCulture);
        }

        public static long ConvertStringToInt64(string value)
        {
            return long.Parse(value, CultureInfo.InvariantCulture);
        }

        public static float ConvertStringToSingle(string value)
        {
            return float.Parse(value, CultureInfo.InvariantCulture);
        }
    }

    // The mapper only binds these host mappings by type; they are plain stand-ins.
    public class TimeSpanAsDateTime
    {
    }

    public class GuidAsVarChar32
    {
    }

    public class BooleanAsYNChar
    {
    }
}
