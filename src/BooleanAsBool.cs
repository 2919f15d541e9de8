/*
 * Maps Boolean attributes to a NexusDB BOOL column, binding values as DbType.Boolean and turning
 * database NULL into null when reading.
 */
namespace Eco.Persistence.Nexus
{
    using Eco.Persistence.Configuration;
    using Eco.Persistence.Default;
    using System;
    using System.Data;

    public sealed class BooleanAsBool : AbstractSingleColumnAttribute, ISingleColumnAttributemapping, INonBooleanBooleanMapping, IDefaultReverseMapping
    {
        public override object ColumnToValue(object columnValue)
        {
            base.EnsureType(columnValue, typeof(bool));
            if (Convert.IsDBNull(columnValue) || (columnValue == null))
            {
                return null;
            }
            return (bool)columnValue;
        }

        public string ColumnType(int length)
        {
            return "BOOL";
        }

        public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
        {
            // A null or empty modeled default becomes the literal false; any other text is
            // returned unchanged.
            if ((modeledValue != null) && (modeledValue.Length != 0))
            {
                return modeledValue;
            }
            return "false";
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            // The comparison ignores case, so "TRUE" maps to true; any other text, including "1",
            // maps to false, and a null string throws NullReferenceException from ToLower.
            if (value.ToLower() == "true")
            {
                this.ValueToParameter(true, parameter);
            }
            else
            {
                this.ValueToParameter(false, parameter);
            }
        }

        public void ValueToParameter(object value, IDataParameter parameter)
        {
            base.EnsureType(value, typeof(bool));
            parameter.DbType = DbType.Boolean;
            // Null becomes DBNull.Value so the parameter sends SQL NULL.
            if (value == null)
            {
                parameter.Value = DBNull.Value;
            }
            else
            {
                parameter.Value = value;
            }
        }

        /// <summary>
        /// Reports "1" as the true text, separate from the "true" test in StringToParameter.
        /// </summary>
        public string TrueString
        {
            get { return "1"; }
        }

        public Type ValueType()
        {
            return typeof(bool);
        }
    }
}
