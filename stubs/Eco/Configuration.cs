// Stand-in for the host framework's Eco.Persistence.Configuration namespace: only what the
// NexusDB mapper calls, written from its callers.
namespace Eco.Persistence.Configuration
{
    using System;
    using System.Collections.Generic;

    public enum DataBaseEngine
    {
        NexusDB
    }

    public class SqlDatabaseConfig
    {
        private readonly Dictionary<string, Type> pMappers = new Dictionary<string, Type>();

        public int MaxDbIdentifierLength { get; set; }

        public int MaxIndexNameLength { get; set; }

        public string LengthFunctionName { get; set; }

        public bool AllowMetadataChangesInTransaction { get; set; }

        public string ReservedWords { get; set; }

        /// <summary>The mapper type bound to each key, as SetPMapper left it.</summary>
        public IReadOnlyDictionary<string, Type> PMappers
        {
            get { return this.pMappers; }
        }

        public void SetPMapper(string key, Type mapper)
        {
            this.pMappers[key] = mapper;
        }
    }

    public static class DatabaseEngineInitializer
    {
        /// <summary>Plain generic defaults; an engine's own settings override them afterwards.</summary>
        public static void InitializeDbEngineSettings(DataBaseEngine engine, SqlDatabaseConfig config)
        {
            config.MaxDbIdentifierLength = 30;
            config.MaxIndexNameLength = 30;
            config.LengthFunctionName = "LENGTH";
            config.AllowMetadataChangesInTransaction = true;
            config.ReservedWords = "";
        }
    }
}
