using System.Collections.Generic;

namespace Qualara.SyncTool.Actions.UnzipAction;

/// <summary>
/// Extracts zip archives to disk. Abstracted so the action can be unit tested
/// without touching the file system.
/// </summary>
public interface IZipExtractor
{
    /// <summary>
    /// Extracts all the zip files matching <paramref name="fileMask"/> found in
    /// <paramref name="sourceFolder"/> into <paramref name="destinationFolder"/>.
    /// </summary>
    /// <returns>One log line per extracted archive (and per deleted archive).</returns>
    IEnumerable<string> ExtractAll(string sourceFolder,
        string fileMask,
        string destinationFolder,
        bool overwriteExisting,
        bool deleteZipAfterExtract);
}
