using System.Collections.Generic;

namespace Qualara.SyncTool.Actions.UnzipAction
{
    /// <summary>
    /// Each key is optional; when it is absent the action keeps its configured value.
    /// </summary>
    public static class UnzipActionParameterNames
    {
        /// <summary>Optional override of the folder the action reads zip files from.</summary>
        public const string SourceFolder = "SourceFolder";

        /// <summary>Optional wildcard override.</summary>
        public const string SourceFileMask = "SourceFileMask";

        /// <summary>Optional override of the folder files are extracted into.</summary>
        public const string DestinationFolder = "DestinationFolder";

        /// <summary>Optional "true" to re-extract entries that already exist at the destination.</summary>
        public const string OverwriteExisting = "OverwriteExisting";

        /// <summary>Optional "true" to delete each archive once it has been extracted.</summary>
        public const string DeleteZipAfterExtract = "DeleteZipAfterExtract";
    }
}
