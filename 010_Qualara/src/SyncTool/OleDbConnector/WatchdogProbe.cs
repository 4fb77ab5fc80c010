/*
 * Appends timestamped checkpoint lines, tagged with process id, managed thread id and operation
 * id, to one UTF-8 file per operation id in a probes folder under the application's logs
 * directory. WriteLine builds the line before taking a single static lock, then opens the file for
 * append, retrying on IO or access errors. After the call that created a new file, it prunes the
 * folder. Every failure is swallowed, so the caller never sees an exception from here.
 */
using System.Linq;
using System.Text;
using Qualara.Core.Util;

namespace Qualara.SyncTool.OleDbConnector
{
    /// <summary>
    /// Writes deterministic checkpoint lines to a per‑operation probe log.
    /// These lines are written BEFORE the enriched log entry is emitted.  If a
    /// checkpoint appears in this file but never in the main log, the hang
    /// is inside the logging pipeline (NLog target or Qualara logger), which gives
    /// the hierarchical resolution needed to debug a cross‑thread hang.
    /// Thread‑safe, append‑only, one file per operation id, prunes old files.
    /// </summary>
    public static class WatchdogProbe
    {
        /// <summary>
        /// One lock for all operation ids serializes the appends and the pruning within this
        /// process; FileShare.ReadWrite still lets other readers or writers open the same file.
        /// </summary>
        private static readonly System.Threading.Lock _lock = new();
        private static readonly string _logDir = System.IO.Path.Combine(
            System.AppDomain.CurrentDomain.BaseDirectory, "logs");
        private static readonly string _probeDir = System.IO.Path.Combine(_logDir, "probes");
        private static readonly Encoding Utf8NoBom = new UTF8Encoding(false);
        private const int MaxFiles = 500;

        public static void WriteLine(string opId, string message)
        {
            try
            {
                System.IO.Directory.CreateDirectory(_logDir);
                System.IO.Directory.CreateDirectory(_probeDir);
                // A null opId gives the file name "noid", while the line itself shows "-" for the
                // id.
                string safeOpId = SanitizeForFileName(opId ?? "noid");
                string fileName = $"watchdog_probe_{safeOpId}.log";
                string fullPath = System.IO.Path.Combine(_probeDir, fileName);
                // Checked before the write, so it is true only for the call that creates the file,
                // and only that call triggers pruning.
                bool isNewFile = !System.IO.File.Exists(fullPath);
                string message2 = $"{System.DateTime.Now:yyyy-MM-dd HH:mm:ss.ffff zzz} " +
                    $"PID={System.Diagnostics.Process.GetCurrentProcess().Id} " +
                    $"TID={System.Environment.CurrentManagedThreadId} " +
                    $"OpId={opId ?? "-"} :: {message}" +
                    System.Environment.NewLine;
                lock (_lock)
                {
                    // Five attempts with sleeps of 10, 20, 40 and 80 ms between them (the cap of
                    // 100 is never reached); if the fifth attempt also fails, the exception falls
                    // through to the outer catch and is dropped.
                    int waitMs = 10;
                    for (int attempt = 1; attempt <= 5; attempt++)
                    {
                        try
                        {
                            using var fs = new System.IO.FileStream(
                                fullPath, System.IO.FileMode.Append,
                                System.IO.FileAccess.Write,
                                System.IO.FileShare.ReadWrite);
                            var bytes = Utf8NoBom.GetBytes(message2);
                            fs.Write(bytes, 0, bytes.Length);
                            fs.Flush();
                            break;
                        }
                        catch (System.IO.IOException) when (attempt < 5)
                        {
                            System.Threading.Thread.Sleep(waitMs);
                            waitMs = System.Math.Min(waitMs * 2, 100);
                        }
                        catch (System.UnauthorizedAccessException) when (attempt < 5)
                        {
                            System.Threading.Thread.Sleep(waitMs);
                            waitMs = System.Math.Min(waitMs * 2, 100);
                        }
                    }
                    if (isNewFile)
                    {
                        PruneOldFiles_NoThrow();
                    }
                }
            }
            catch
            {
                // Probe logger must NEVER break the caller.
            }
        }

        private static void PruneOldFiles_NoThrow()
        {
            try
            {
                var dir = new System.IO.DirectoryInfo(_probeDir);
                if (!dir.Exists) return;
                // Sorting newest first means Skip(MaxFiles) selects the oldest files, so with 503
                // probe files the three least recently written are deleted; a file that cannot be
                // deleted is skipped.
                var files = dir.GetFiles("watchdog_probe_*.log")
                    .OrderByDescending(f => f.LastWriteTimeUtc)
                    .ToList();
                if (files.Count <= MaxFiles) return;
                foreach (var f in files.Skip(MaxFiles))
                {
                    try { f.Delete(); }
                    catch { }
                }
            }
            catch { }
        }

        private static string SanitizeForFileName(string value)
        {
            // An empty id maps to "noid", the same as a null one.
            if (string.IsNullOrEmpty(value)) return "noid";
            return FileNames.ReplaceInvalidChars(value);
        }
    }
}
