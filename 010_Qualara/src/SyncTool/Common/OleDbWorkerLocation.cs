/*
 * Finds OleDbWorker.exe in the application base directory, checking an OleDbWorker subfolder first
 * and the base directory itself second.
 */
using System;
using System.IO;

namespace Qualara.SyncTool.Common;

public static class OleDbWorkerLocation
{
    public static string PreferredPath => Path.Combine(AppContext.BaseDirectory, "OleDbWorker", "OleDbWorker.exe");

    public static string LegacyFlatPath => Path.Combine(AppContext.BaseDirectory, "OleDbWorker.exe");

    /// <summary>
    /// When neither file exists this still gives the flat path, so check IsAvailable first.
    /// </summary>
    public static string ResolvedPath => File.Exists(PreferredPath) ? PreferredPath : LegacyFlatPath;

    public static bool IsAvailable => File.Exists(PreferredPath) || File.Exists(LegacyFlatPath);

    public static string NotAvailableMessage => string.Format(Properties.Resource.ErrOleDbNotAvailable, PreferredPath);
}
