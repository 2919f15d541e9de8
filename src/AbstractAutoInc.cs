/*
 * Base for auto-increment integer mappings; both parameter-writing methods throw on every call, so
 * these columns cannot be bound as command parameters through this type.
 */
using Eco.Persistence.Default;
using System;
using System.Data;

namespace Eco.Persistence.Nexus
{
    public abstract class AbstractAutoInc : AbstractNumericSingleColumnAttribute
    {
        public void ValueToParameter(object value, IDataParameter parameter)
        {
            throw new Exception("Dont Call Int32AsAutoInc.ValueToParameter");
        }

        public void StringToParameter(string value, IDataParameter parameter)
        {
            throw new Exception("Dont Call Int32AsAutoInc.StringToParameter");
        }

        /// <summary>
        /// The body is empty; Int32AsAutoInc already declares the column type itself as AUTOINC.
        /// </summary>
        public void MakeColumnAutoInc(string tableName, string columnName, Connection.IDatabase database)
        {
        }

    }
}
