/*
 * Tests each NexusDB column mapping on its own, with parameters from an unopened NxConnection and
 * no database. One theory runs the shared contract over nine mappings: column type, value type,
 * writing a value or its text, null as DBNull, and reading back, with wrong types refused. The
 * facts cover what differs: the blob, the AutoInc key, boolean text, decimal precision, the
 * empty-string marker, GUID text and the CLOB parameter type.
 */
namespace Eco.Persistence.Tests
{
    using Eco.Persistence.Nexus;
    using NexusDB.ADOProvider;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using Xunit;

    public class MappingTests
    {
        /// <summary>
        /// A fixed GUID keeps its text form the same on every run.
        /// </summary>
        private static readonly Guid SomeGuid = new Guid("0f8fad5b-d9cb-469f-a165-70867728950e");

        private static IDataParameter Parameter()
        {
            // Making a command needs no open connection, and the command yields an NxParameter,
            // which later tests cast to.
            return new NxConnection().CreateCommand().CreateParameter();
        }

        /// <summary>
        /// Each row holds the mapping, its column type for length 10, a sample value, that value as
        /// text, and the DbType it must set.
        /// </summary>
        public static IEnumerable<object[]> Mappings()
        {
            yield return new object[] { new BooleanAsBool(), "BOOL", true, "true", DbType.Boolean };
            yield return new object[] { new DecimalAsDecimal(), "DECIMAL(10,2)", 12.34m, "12.34", DbType.Decimal };
            yield return new object[] { new DoubleAsDouble(), "DOUBLE PRECISION", 2.5, "2.5", DbType.Double };
            yield return new object[] { new GuidAsGuid(), "GUID", SomeGuid, SomeGuid.ToString(), DbType.Guid };
            yield return new object[] { new Int64AsBigInt(), "BIGINT", 42L, "42", DbType.Int64 };
            // The float mapping sets DbType.Double but keeps the float value; 1.5 is exact in
            // binary, so the text parses to an equal float.
            yield return new object[] { new SingleAsFloat(), "FLOAT", 1.5f, "1.5", DbType.Double };
            yield return new object[] { new StringAsVarChar(), "VARCHAR(10)", "abc", "abc", DbType.String };
            yield return new object[] { new StringAsNexusDBClob(), "CLOB", "abc", "abc", DbType.String };
            yield return new object[] { new StringAsNexusDBNClob(), "NCLOB", "abc", "abc", DbType.String };
        }

        [Theory]
        [MemberData(nameof(Mappings))]
        public void MappingWritesAndReadsItsType(ISingleColumnAttributemapping mapping, string columnType, object value, string text, DbType dbType)
        {
            // Only the varchar and decimal types use the length, the decimal as its precision with
            // scale 2.
            Assert.Equal(columnType, mapping.ColumnType(10));
            Assert.Equal(value.GetType(), mapping.ValueType());
            IDataParameter parameter = Parameter();
            mapping.ValueToParameter(value, parameter);
            Assert.Equal((dbType, value), (parameter.DbType, parameter.Value));
            parameter = Parameter();
            mapping.StringToParameter(text, parameter);
            Assert.Equal((dbType, value), (parameter.DbType, parameter.Value));
            // Reusing the parameter shows that null overwrites an earlier value with DBNull.Value.
            mapping.ValueToParameter(null, parameter);
            Assert.Equal(DBNull.Value, parameter.Value);
            Assert.Equal(value, mapping.ColumnToValue(value));
            Assert.Null(mapping.ColumnToValue(DBNull.Value));
            Assert.Throws<ArgumentException>(() => mapping.ValueToParameter(new object(), Parameter()));
            Assert.Throws<ArgumentException>(() => mapping.ColumnToValue(new object()));
        }

        [Fact]
        public void ByteArrayAsBlobWritesBytesAndRefusesStrings()
        {
            ByteArrayAsNexusDBBlob mapping = new ByteArrayAsNexusDBBlob();
            byte[] bytes = { 1, 2, 3 };
            IDataParameter parameter = Parameter();
            Assert.Equal("BLOB", mapping.ColumnType(0));
            mapping.ValueToParameter(bytes, parameter);
            Assert.Equal((DbType.Binary, (object)bytes), (parameter.DbType, parameter.Value));
            mapping.ValueToParameter(null, parameter);
            Assert.Equal(DBNull.Value, parameter.Value);
            // Same, not Equal: the mapping gives back the very array it was given.
            Assert.Same(bytes, mapping.ColumnToValue(bytes));
            Assert.Null(mapping.ColumnToValue(DBNull.Value));
            // A byte array has no text form here, so writing one from a string throws.
            Assert.Throws<InvalidOperationException>(() => mapping.StringToParameter("AQID", parameter));
            Assert.Throws<ArgumentException>(() => mapping.ValueToParameter("AQID", parameter));
            Assert.Throws<ArgumentException>(() => mapping.ColumnToValue("AQID"));
        }

        [Fact]
        public void AutoIncRefusesWritesAndReadsAnyNumberAsInt()
        {
            Int32AsAutoInc mapping = new Int32AsAutoInc();
            Assert.Equal("AUTOINC", mapping.ColumnType(0));
            // Assert.Throws matches the exact type, so the mapping must throw a plain Exception,
            // not a subclass.
            Assert.Throws<Exception>(() => mapping.ValueToParameter(1, Parameter()));
            Assert.Throws<Exception>(() => mapping.StringToParameter("1", Parameter()));
            // Both a long and a short read back as the int 7.
            Assert.Equal(7, mapping.ColumnToValue(7L));
            Assert.Equal(7, mapping.ColumnToValue((short)7));
            Assert.Null(mapping.ColumnToValue(DBNull.Value));
            // long.MaxValue does not fit in an int, so the read throws instead of wrapping.
            Assert.Throws<OverflowException>(() => mapping.ColumnToValue(long.MaxValue));
        }

        [Fact]
        public void BooleanStringsAndDefault()
        {
            BooleanAsBool mapping = new BooleanAsBool();
            IDataParameter parameter = Parameter();
            mapping.StringToParameter("TRUE", parameter);
            Assert.Equal(true, parameter.Value);
            // The text is read without regard to case, and "yes" gives false instead of throwing.
            mapping.StringToParameter("yes", parameter);
            Assert.Equal(false, parameter.Value);
            // An empty modeled default becomes "false", and a given one passes through.
            Assert.Equal("false", mapping.DefaultDbValue("", null));
            Assert.Equal("true", mapping.DefaultDbValue("true", null));
        }

        [Fact]
        public void DecimalPrecisionIsCappedAt38()
        {
            DecimalAsDecimal mapping = new DecimalAsDecimal();
            Assert.Equal("DECIMAL(38,2)", mapping.ColumnType(50));
            // The two-argument form takes the scale, and the precision is still capped.
            Assert.Equal("DECIMAL(38,4)", mapping.ColumnType(50, 4));
        }

        [Fact]
        public void VarCharLengthAndEmptyStringMarker()
        {
            StringAsVarChar mapping = new StringAsVarChar();
            // With length 0 the type has no size in parentheses.
            Assert.Equal("VARCHAR", mapping.ColumnType(0));
            IDataParameter parameter = Parameter();
            mapping.ValueToParameter("", parameter);
            // A fresh parameter is not nullable, so an empty string is stored as the marker; once
            // IsNullable is set, the empty string itself is stored, and reading the marker gives
            // an empty string.
            Assert.Equal(StringAsVarChar.EmptyStringMarker, parameter.Value);
            ((NxParameter)parameter).IsNullable = true;
            mapping.ValueToParameter("", parameter);
            Assert.Equal("", parameter.Value);
            Assert.Equal("", mapping.ColumnToValue(StringAsVarChar.EmptyStringMarker));
            Assert.Throws<ArgumentNullException>(() => mapping.ValueToParameter("abc", null));
        }

        [Fact]
        public void GuidRefusesMalformedStringsAndHasNoDefault()
        {
            GuidAsGuid mapping = new GuidAsGuid();
            Assert.Throws<FormatException>(() => mapping.StringToParameter("not a guid", Parameter()));
            Assert.Null(mapping.DefaultDbValue("x", null));
        }

        [Fact]
        public void ClobParameterGetsTheLargeObjectType()
        {
            NxParameter parameter = (NxParameter)Parameter();
            new StringAsNexusDBClob().ValueToParameter("abc", parameter);
            // The CLOB mapping also marks the provider parameter as a character large object.
            Assert.Equal(NxDataTypes.ntCharacterLargeObject, parameter.NXType);
        }
    }
}
