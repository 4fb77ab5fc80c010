using System;

namespace Qualara.SyncTool.Sync.BaseClasses
{
    /// <summary>
    /// Sentinel column names for values that are computed in code rather than read from a source-file column.
    ///
    /// To add a new calculated field:
    ///   1. Add a constant here whose value matches the exact string that EF entries will store in
    ///      DestinationSourceMapping.SourceColumn.
    ///   2. In the sync class's InitializeSupportedColumns (or InitializeImportOptions), add a DSM with
    ///      that SourceColumn + the correct DestinationColumn.
    ///   3. In the GetData index loop, emit columnsData["NameOfFieldCorrespondingToSourceColumn"][idx] so
    ///      the array key exists even when no real SourceFileIndex is assigned.
    ///   4. In ApplyChanges, branch on this constant and compute the value before calling AddModificationInfo.
    /// </summary>
    public static class CalculatedSourceColumns
    {
        // ── Gross cost price calculations based on discount codes ────────────────────────────────────
        public const string CostPriceFromDiscountCodes = "CalculatedCostPriceBasedOnDiscountCodes";

        /// <summary>
        /// Matching ignores case, so mapping entries may store the sentinel in any casing.
        /// </summary>
        public static bool IsCalculated(string sourceColumn) =>
            string.Equals(sourceColumn, CostPriceFromDiscountCodes, StringComparison.OrdinalIgnoreCase);
    }
}
