/*
 * Concrete byte-array-to-BLOB mapping that supplies parameter binding: arrays go out as
 * DbType.Binary, and null is sent as DBNull.Value.
 */
namespace Eco.Persistence.Nexus
{
    using System;
    using System.Data;

    public sealed class ByteArrayAsNexusDBBlob : AbstractByteArrayAsNexusDBBlob, ISingleColumnAttributemapping, IDefaultReverseMapping
    {
        public void ValueToParameter(object value, IDataParameter parameter)
        {
            base.EnsureType(value, typeof(byte[]));
            // DbType is set before the null check, so even a NULL parameter is typed as binary.
            parameter.DbType = DbType.Binary;
            if (value == null)
            {
                parameter.Value = DBNull.Value;
            }
            else
            {
                parameter.Value = value;
            }
        }
    }
}
