using System;
using System.IO;
using System.Text.Json;

namespace Qualara.SyncTool.UI.Avalonia;

/// <summary>
/// Small JSON persistence for SyncTool.UI.Avalonia. Currently only stores
/// the selected culture.
/// </summary>
internal static class UiSettings
{
    private sealed class Data
    {
        public string? Culture { get; set; }
    }

    /// <summary>
    /// The path is rebuilt on each access, under the per-user local application data folder.
    /// </summary>
    private static string FilePath => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        "QualaraSyncTool", "ui-settings.json");

    /// <summary>Returns the saved culture name (e.g. "en"), or null when none has been saved.</summary>
    public static string? LoadCulture()
    {
        try
        {
            if (!File.Exists(FilePath))
            {
                return null;
            }

            var json = File.ReadAllText(FilePath);
            var data = JsonSerializer.Deserialize<Data>(json);
            // A culture that is empty or only whitespace counts as unsaved.
            return string.IsNullOrWhiteSpace(data?.Culture) ? null : data!.Culture;
        }
        catch
        {
            // An unreadable or malformed file counts as no saved culture, so the caller keeps its
            // default.
            return null;
        }
    }

    public static void SaveCulture(string cultureName)
    {
        try
        {
            // The folder is missing on first save. The call does nothing if the folder already
            // exists.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            var json = JsonSerializer.Serialize(new Data { Culture = cultureName });
            File.WriteAllText(FilePath, json);
        }
        catch
        {
            /* best-effort */
        }
    }
}
