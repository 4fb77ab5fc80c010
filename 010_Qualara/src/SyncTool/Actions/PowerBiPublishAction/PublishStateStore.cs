using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Qualara.SyncTool.Actions.PowerBiPublishAction
{
    /// <summary>
    /// Remembers, per workspace/dataset/hidden-pages key, the write time of the last .pbix published successfully, so an
    /// unchanged file is not published again. Kept in a JSON file under the user's local application data.
    /// </summary>
    public static class PublishStateStore
    {
        private static readonly object Gate = new();

        /// <summary>The state file; tests point it elsewhere.</summary>
        internal static string FilePath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QualaraSyncTool", "powerbi-publish-state.json");

        public static bool IsUnchanged(string key, DateTime pbixWriteTimeUtc)
        {
            lock (Gate)
            {
                return Load().TryGetValue(key, out var recorded) && recorded == pbixWriteTimeUtc;
            }
        }

        public static void Record(string key, DateTime pbixWriteTimeUtc)
        {
            lock (Gate)
            {
                var state = Load();
                state[key] = pbixWriteTimeUtc;
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
                File.WriteAllText(FilePath, JsonSerializer.Serialize(state));
            }
        }

        private static Dictionary<string, DateTime> Load()
        {
            try
            {
                return File.Exists(FilePath)
                    ? JsonSerializer.Deserialize<Dictionary<string, DateTime>>(File.ReadAllText(FilePath)) ?? new()
                    : new();
            }
            catch (JsonException)
            {
                // A damaged file only means the next publish is not skipped.
                return new();
            }
        }
    }
}
