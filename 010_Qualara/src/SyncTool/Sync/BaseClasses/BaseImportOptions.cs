/*
 * Import settings: chunk size, create, update and delete switches, an optional query, and two
 * lookup tables of destination-to-source column mappings keyed by destination column.
 * InitializeSupportedColumns builds both tables from a mapping set and then adds extra columns
 * that map a name onto itself. The full table holds every mapping that has a destination column,
 * while SupportedColumns keeps only those mapped to a source. Both lookup methods return null for
 * an unknown column.
 */
using System.Collections.Generic;
using System.Linq;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Sync.BaseClasses
{
    public class BaseImportOptions
    {
        private Dictionary<string, DestinationSourceMapping> _destinationSourceMappings;
        public int ChunkSize { get; set; } = 100;
        public bool AllowCreate { get; set; } = true;
        public bool AllowUpdate { get; set; } = true;
        /// <summary>
        /// Stays null until InitializeSupportedColumns runs, so GetSupportedDataSourceMapping needs
        /// that call to have happened first.
        /// </summary>
        public Dictionary<string, DestinationSourceMapping> SupportedColumns;

        public BaseImportOptions()
        {
            _destinationSourceMappings = new Dictionary<string, DestinationSourceMapping>();
        }

        /// <summary>
        /// Sets only Query, taken from the active step settings when they exist and null otherwise;
        /// the mapping tables are filled by InitializeSupportedColumns.
        /// </summary>
        public BaseImportOptions(Model model)
        {
            Query = model.Settings.ActiveStepSettings?.Query;
        }

        public string Query { get; set; }

        /// <summary>
        /// By default we process data in chunks, but if this option is true, I process them all in one chunk.
        /// This is the case for xml files
        /// </summary>
        public bool ProcessAllInOneBatch { get; set; }

        public bool IsDelete { get; set; }

        /// <summary>
        /// <para>If set to true, SubCategory1 of product will be removed unless mentioned in sheet</para>
        /// <para>If set to false, SubCategory1 will not be removed if not mentioned in sheet</para>
        /// </summary>
        public bool AllowDeleteOthers { get; set; }

        public void InitializeSupportedColumns(HashSet<DestinationSourceMapping> mappings, IEnumerable<string> indirectlyMappedColumns = null)
        {
            // Mappings without a destination column are dropped, and two mappings sharing a
            // destination column make ToDictionary throw an ArgumentException.
            _destinationSourceMappings = mappings.Where(dsm => !string.IsNullOrEmpty(dsm.DestinationColumn)).ToDictionary(dsm => dsm.DestinationColumn, dsm => dsm);
            // Built from the filtered table, so every supported column is also a known column.
            SupportedColumns = _destinationSourceMappings.Values.Where(dsm => dsm.IsMappedToSource()).ToDictionary(dsm => dsm.DestinationColumn, dsm => dsm);
            // Runs last, so an indirect column replaces any mapping of the same name built above.
            AddIndirectlyMappedColumns(indirectlyMappedColumns);
        }

        private void AddIndirectlyMappedColumns(IEnumerable<string> indirectlyMappedColumns)
        {
            if (indirectlyMappedColumns == null)
            {
                return;
            }
            foreach (string param in indirectlyMappedColumns)
            {
                if (!string.IsNullOrEmpty(param))
                {
                    DestinationSourceMapping mapping = new DestinationSourceMapping()
                    {
                        DestinationColumn = param
                        , SourceColumn = param
                        , AllowUpdate = true
                        , SkipIfEmptyOrNull = true
                    };
                    // The indexer overwrites instead of throwing. The identity mapping allows
                    // update and skips empty or null source values, and it goes into both tables
                    // so known and supported lookups agree.
                    SupportedColumns[param] = mapping;
                    _destinationSourceMappings[param] = mapping;
                }
            }
        }

        public DestinationSourceMapping GetSupportedDataSourceMapping(string fieldName)
        {
            return !SupportedColumns.TryGetValue(fieldName, out var supportedDataSourceMapping)
                ? null
                : supportedDataSourceMapping;
        }

        /// <summary>
        /// Unlike the supported lookup, this also finds mappings that are not mapped to a source.
        /// </summary>
        public DestinationSourceMapping GetKnownDataSourceMapping(string fieldName)
        {
            return !_destinationSourceMappings.TryGetValue(fieldName, out var supportedDataSourceMapping)
                ? null
                : supportedDataSourceMapping;
        }
    }
}
