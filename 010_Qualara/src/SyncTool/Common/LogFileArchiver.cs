using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Qualara.Core.Config;
using Qualara.Core.Contract.Logging;

namespace Qualara.SyncTool.Common
{
  /// <summary>
  /// Compresses older log files into .zip archives at startup. Runs once, best-effort:
  /// a failure never stops SyncTool.
  ///
  /// Where it acts: the log subfolders of the application base directory.
  /// How long files are kept: the retention window is LogArchiveRetentionDays in the
  /// KeyValues configuration; when that key is missing or invalid it defaults to 14 days.
  ///
  /// A log file is compressed into <filename>.zip next to it only once its last write falls outside
  /// the retention window and it is not one of the active log files (synctool_all.log, performance.log,
  /// diagnostic.log). The original file is deleted (its content is preserved in the archive) and an
  /// existing archive of the same name is overwritten. Zipped files older than the purge window are deleted.
  /// </summary>
  public static class LogFileArchiver
  {
    /// <summary>Archive log files whose last write is older than this many days (used when
    /// LogArchiveRetentionDays is absent from the configuration).</summary>
    public const int DefaultRetentionDays = 14;

    /// <summary>Delete zipped log files from the archive folder once their last write is older than this many days (LogArchivePurgeDays).</summary>
    public const int DefaultPurgeDays = 180;

    /// <summary>Key in the <c>KeyValues</c> configuration holding the retention window in days.</summary>
    private const string RetentionConfigKey = "LogArchiveRetentionDays";

    /// <summary>Key in the configuration for the delete-zips age, in days.</summary>
    private const string PurgeConfigKey = "LogArchivePurgeDays";

    /// <summary>Log folders, relative to the application base directory.</summary>
    private static readonly string[] LogSubDirectories = { "logs", "logs_archive" };

    /// <summary>Active log file names. The whole set is skipped
    /// so this run never touches a log file something is still writing.</summary>
    private static readonly string[] ActiveLogFileNames = { "synctool_all.log", "performance.log", "diagnostic.log" };

    /// <summary>File extensions treated as log files (the extension is not matched case-sensitively).</summary>
    private static readonly string[] LogExtensions = { ".log", ".txt" };

    /// <summary>
    /// Archives older log files. Called once at SyncTool startup.
    /// </summary>
    /// <param name="logger">Logger; receives a summary line when files were archived.</param>
    /// <param name="retentionDaysOverride">Archive retention window override. When null the LogArchiveRetentionDays config value applies.</param>
    /// <param name="purgeDaysOverride">Delete zipped log files older than this many days; when null the LogArchivePurgeDays config value applies.</param>
    public static void ArchiveOldLogs(ILog logger, int? retentionDaysOverride = null, int? purgeDaysOverride = null)
    {
      try
      {
        // An override always wins, even zero or a negative number; those skip the pass that uses
        // them.
        int window = retentionDaysOverride ?? ResolveDays(RetentionConfigKey, DefaultRetentionDays);
        int purgeWindow = purgeDaysOverride ?? ResolveDays(PurgeConfigKey, DefaultPurgeDays);
        // Log folders resolve against the application base directory, not the working directory,
        // so the result does not depend on where the process was started.
        string baseDir = AppDomain.CurrentDomain.BaseDirectory;
        int archived = 0;
        int purged = 0;

        foreach (string subDir in LogSubDirectories)
        {
          string logDir = Path.Combine(baseDir, subDir);
          if (!Directory.Exists(logDir))
          {
            continue;
          }

          // Pass 1 - compress raw log files older than the retention window.
          // Snapshot the cutoff once per run (now - retention) before enumerating.
          if (window > 0)
          {
            // Local time is used to match File.GetLastWriteTime, which also returns local time.
            // With 14 days and now = day 30 12:00, files last written before day 16 12:00 get
            // zipped.
            DateTime cutoff = DateTime.Now.AddDays(-window);
            // The zips created here show up in this same folder, but TryArchiveFile rejects them
            // because .zip is not a log extension.
            foreach (string file in Directory.EnumerateFiles(logDir))
            {
              if (TryArchiveFile(file, cutoff, logger))
              {
                archived++;
              }
            }
          }

          // Pass 2 - delete zipped archives once their last write is older than the purge window.
          if (purgeWindow > 0)
          {
            // Zips made just above have a current write time, so this pass never deletes them in
            // the same run.
            DateTime cutoff = DateTime.Now.AddDays(-purgeWindow);
            foreach (string zip in Directory.EnumerateFiles(logDir, "*.zip"))
            {
              if (TryPurgeZip(zip, cutoff, logger))
              {
                purged++;
              }
            }
          }
        }

        if (archived > 0)
        {
          logger.Info($"[LogFileArchiver] Zipped {archived} log file(s) older than {window} day(s).", LoggingBehaviour.IncludeAll);
        }
        if (purged > 0)
        {
          logger.Info($"[LogFileArchiver] Deleted {purged} zipped log file(s) older than {purgeWindow} day(s).", LoggingBehaviour.IncludeAll);
        }
      }
      catch (Exception ex)
      {
        // Any unexpected failure ends the run with a warning only, so startup continues whatever
        // state the folders are in.
        logger.Warn("[LogFileArchiver] Log archiving skipped: " + ex.Message);
      }
    }

    /// <summary>
    /// Deletes a zipped log file once its last write is older
    /// than the cutoff. Best-effort: a delete failure is logged and 
    /// reported as "not purged" without failing the run. Returns true when the zip was deleted.
    /// </summary>
    private static bool TryPurgeZip(string zip, DateTime cutoff, ILog logger)
    {
      try
      {
        // Files written exactly at the cutoff are kept; only strictly older ones are deleted.
        if (File.GetLastWriteTime(zip) >= cutoff)
        {
          return false;
        }
        File.Delete(zip);
        return true;
      }
      catch (Exception ex)
      {
        logger.Warn($"[LogFileArchiver] Could not delete '{zip}': {ex.Message}");
        return false;
      }
    }

    /// <summary>
    /// Compresses one file into &lt;file&gt;.zip and removes the original, when it is an older log file
    /// and not currently active. Best-effort: any failure is logged and reported as "not archived"
    /// without failing the whole run. Returns true when the file was archived.
    /// </summary>
    private static bool TryArchiveFile(string file, DateTime cutoff, ILog logger)
    {
      string fileName = Path.GetFileName(file);

      // Only .log and .txt files qualify. Existing .zip files and anything else are never
      // re-archived.
      if (!LogExtensions.Contains(Path.GetExtension(file), StringComparer.OrdinalIgnoreCase))
      {
        return false;
      }

      // Never touch the log files this run keeps open and writes to.
      if (ActiveLogFileNames.Contains(fileName, StringComparer.OrdinalIgnoreCase))
      {
        return false;
      }

      // Only compress log files whose last write falls outside the retention window.
      if (File.GetLastWriteTime(file) >= cutoff)
      {
        return false;
      }

      // The archive keeps the full original name plus .zip, for example app.log.zip, so archives
      // from different source files never collide.
      string zipPath = file + ".zip";
      try
      {
        // Overwrite an existing archive of the same name (e.g. from a prior run).
        if (File.Exists(zipPath))
        {
          // ZipArchiveMode.Create needs a file that does not exist yet, so any stale archive must
          // be removed first.
          File.Delete(zipPath);
        }

        // The archive is disposed before the original is deleted, so the zip is completely written
        // and closed at that point.
        using (ZipArchive archive = ZipFile.Open(zipPath, ZipArchiveMode.Create))
        {
          // Store the entry under its original base name (no directory component).
          archive.CreateEntryFromFile(file, fileName, CompressionLevel.Optimal);
        }

        // Compressed OK - remove the original; its content lives on in the archive.
        File.Delete(file);
        return true;
      }
      catch (Exception ex)
      {
        logger.Warn($"[LogFileArchiver] Could not zip '{file}': {ex.Message}");
        // Don't leave a half-written archive behind; the original file is still intact.
        try
        {
          if (File.Exists(zipPath))
          {
            // The failure may have come from the original's delete after the zip was written. In
            // that case both files would otherwise stay and the zip would be rebuilt on the next
            // run anyway.
            File.Delete(zipPath);
          }
        }
        catch
        {
          /* best-effort cleanup */
        }
        return false;
      }
    }

    /// <summary>Reads an int day count from the KeyValues config section, falling back to <paramref name="defaultDays"/> when missing or invalid.</summary>
    private static int ResolveDays(string configKey, int defaultDays)
    {
      try
      {
        // Any exception while reading the configuration falls back to the default instead of
        // aborting the run.
        var section = KeyValueConfiguration.Instance;
        // rely on User defined KeyValues section.
        if (section.Dictionary.TryGetValue(configKey, out string rawValue)
            && int.TryParse(rawValue, out int parsed))
        {
          // A parsed value is returned unchecked, so zero or a negative number from settings
          // disables the matching pass.
          return parsed;
        }
      }
      catch
      {
        /* fall back to the default */
      }
      return defaultDays;
    }
  }
}
