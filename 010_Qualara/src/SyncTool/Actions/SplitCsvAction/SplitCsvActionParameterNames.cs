namespace Qualara.SyncTool.Actions.SplitCsvAction
{
    /// <summary>
    /// Parameter names consumed by the split CSV step.
    /// </summary>
    public static class SplitCsvActionParameterNames
    {
        /// <summary>Maximum data rows per output file.</summary>
        public const string RowsPerFile = "RowsPerFile";

        /// <summary>"true" → the first line is a header, repeated in every chunk; "false" → plain row split.</summary>
        public const string HasHeaderRow = "HasHeaderRow";
    }
}
