/*
 * Persistence mapper component that targets NexusDB through its ADO.NET provider: it names
 * NxConnection as the connection type, wraps connections in NxIDatabaseImpl and fills its SQL
 * configuration with NexusDB settings during construction. The static initializer first loads the
 * generic NexusDB engine defaults, then overwrites identifier limits, the length function,
 * transaction behaviour, reserved words and the table of type mappings. The Connection property is
 * a typed view over the base DbConnection.
 */
namespace Eco.Persistence
{
    using Eco.Globalization;
    using Eco.Persistence.Configuration;
    using Eco.Persistence.Connection;
    using Eco.Persistence.Default;
    using Eco.Persistence.Nexus;
    using NexusDB.ADOProvider;
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Data.Common;
    using System.Drawing;

    /// <summary>
    /// These attributes serve design-time support only: the toolbox bitmap, toolbox visibility and
    /// the designer type loaded by name.
    /// </summary>
    [ToolboxBitmap(typeof(PersistenceMapperNexusDB), "Eco.Persistence.PersistenceMapperNexusDb.bmp"), ToolboxItem(true), Designer("Eco.Persistence.Design.NexusDBPersistenceHandleDesigner, Eco.Persistence.NexusDB.Design, Version=5.0.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(IDesigner))]
    public class PersistenceMapperNexusDB : PersistenceMapperAdo2, IAutoHookable
    {
        protected override Type ConnectionType()
        {
            return typeof(NxConnection);
        }

        public void InitializeSqlDatabaseConfig()
        {
            // Applies the static setup to this mapper's own configuration object.
            InitializeSqlDatabaseConfig(base.SqlDatabaseConfig);
        }

        public PersistenceMapperNexusDB()
        {
            // Runs in the constructor, so the configuration is complete before any other member of
            // the mapper is used.
            this.InitializeSqlDatabaseConfig();
        }

        protected override IDatabase InternalCreateIDatabase(DbConnection connection, SqlDatabaseConfig config)
        {
            // Every database wrapper for this mapper is the NexusDB-specific implementation, which
            // adds schema queries and parameter rewriting.
            return new NxIDatabaseImpl(connection, config);
        }

        public static void InitializeSqlDatabaseConfig(SqlDatabaseConfig aConfig)
        {
            // Engine defaults are loaded first so that the assignments below override whatever
            // they set.
            DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.NexusDB, aConfig);
            // Identifiers and index names may be up to 128 characters long.
            aConfig.MaxDbIdentifierLength = 128;
            aConfig.MaxIndexNameLength = 128;
            // Sets CHAR_LENGTH as the string length function name.
            aConfig.LengthFunctionName = "CHAR_LENGTH";
            aConfig.AllowMetadataChangesInTransaction = false;
            // Comma-separated list of words the engine treats as reserved.
            aConfig.ReservedWords = "ABS,ACHAR,ADD,ALL,ALTER,AND,ANY,AS,ASC,ASSERT,ASTRING,AUTOINC,AVG,BETWEEN,BLOB,BLOCK,BLOCKSIZE,BOOL,BOOLEAN,BOTH,BY,BYTE,BYTEARRAY,CASCADE,CASE,CAST,CEILING,CHAR,CHARACTER,CHARACTER_LENGTH,CHAR_LENGTH,CHR,COALESCE,COLUMN,COUNT,CREATE,CROSS,CURRENT_DATE,CURRENT_TIME,CURRENT_TIMESTAMP,CURRENT_USER,DATE,DATETIME,DAY,DEFAULT,DELETE,DESC,DESCRIPTION,DISTINCT,DROP,DWORD,ELSE,EMPTY,END,ESCAPE,EXISTS,EXP,EXTRACT,FALSE,FLOOR,FOR,FROM,FULL,GROUP,GROW,GROWSIZE,HAVING,HOUR,IDENTITY,IGNORE,IMAGE,IN,INDEX,INITIAL,INITIALSIZE,INNER,INSERT,INT,INTEGER,INTERVAL,INTO,IS,JOIN,KANA,KEY,LARGEINT,LEADING,LEFT,LIKE,LIST,LOCALE,LOG,LOWER,MATCH,MAX,MIN,MINUTE,MONEY,MONTH,NATURAL,NCHAR,NOT,NULL,NULLIF,NULLSTRING,NVARCHAR,ON,OR,ORDER,OUTER,PARTIAL,PERCENT,POSITION,POWER,PRIMARY,RAND,REAL,RIGHT,ROUND,SECOND,SELECT,SESSION_USER,SET,SHORTINT,SIZE,SMALLINT,SOME,SORT,STRING,SUBSTRING,SUM,SYMBOLS,TABLE,TEXT,THEN,TIME,TIMESTAMP,TINYINT,TO,TOP,TRAILING,TRIM,TRUE,TYPE,UNION,UNIQUE,UNKNOWN,UPDATE,UPPER,USE,USER,USING,VALUES,VARCHAR,WHEN,WHERE,WIDTH,WORD,YEAR";
            // The first nine keys are full CLR type names, each tied to the mapping class for that
            // type.
            aConfig.SetPMapper("System.Byte[]", typeof(ByteArrayAsNexusDBBlob));
            aConfig.SetPMapper("System.Int64", typeof(Int64AsBigInt));
            aConfig.SetPMapper("System.Single", typeof(SingleAsFloat));
            aConfig.SetPMapper("System.Double", typeof(DoubleAsDouble));
            aConfig.SetPMapper("System.Decimal", typeof(DecimalAsDecimal));
            aConfig.SetPMapper("System.Guid", typeof(GuidAsGuid));
            aConfig.SetPMapper("System.TimeSpan", typeof(TimeSpanAsDateTime));
            aConfig.SetPMapper("System.Boolean", typeof(BooleanAsBool));
            aConfig.SetPMapper("System.String", typeof(StringAsVarChar));
            // The remaining keys are names rather than CLR types, such as AutoInc for
            // Int32AsAutoInc.
            aConfig.SetPMapper("AutoInc", typeof(Int32AsAutoInc));
            aConfig.SetPMapper("GuidAsVarChar32", typeof(GuidAsVarChar32));
            aConfig.SetPMapper("BooleanAsYN", typeof(BooleanAsYNChar));
            aConfig.SetPMapper("StringAsClob", typeof(StringAsNexusDBClob));
            aConfig.SetPMapper("StringAsNClob", typeof(StringAsNexusDBNClob));
        }

        [LocalizableCategory(typeof(PersistenceStringRes), "sCategoryPersistence"), DefaultValue((string)null), LocalizableDescription(typeof(PersistenceStringRes), "sPropertyConnection")]
        public NxConnection Connection
        {
            get
            {
                // The as cast yields null when the base connection is not an NxConnection.
                return (base.DbConnection as NxConnection);
            }
            set
            {
                // Stored in the base property, so the typed and untyped views always refer to the
                // same connection.
                base.DbConnection = value;
            }
        }
    }
}
