using System.Collections.Concurrent;
using System.Text;
using System.Text.Json;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Merkt sich die letzte erfolgreiche Prüfung einer Datei. Solange weder die Datei
/// noch das Team geändert wurden, antwortet <see cref="Fresh"/> sofort aus dem Speicher – ohne
/// eine neue Prüfung, die zufällig anders ausfallen und Mappings vergessen könnte.
/// </summary>
public static class ImportVerificationCache
{
    public const string FileName = "conversion_verifications.json";
    private static readonly TimeSpan MaxAge = TimeSpan.FromHours(24);

    private static readonly JsonSerializerOptions JsonOptions =
        new(JsonSerializerDefaults.Web) { WriteIndented = true };

    /// <summary>Wann ein Tenant zuletzt geändert wurde.</summary>
    private static readonly ConcurrentDictionary<string, DateTime> LastChanges =
        new(StringComparer.OrdinalIgnoreCase);

    public static void Store(string folder, string tenant, string stepLabel, DateTime startedAt, ImportVerification verification)
    {
        try
        {
            // Replaces any entry with the same file, step and tenant, so each key keeps at most
            // one entry, and the new one goes last, where Fresh looks.
            var entries = Read(folder)
                .Where(it => !Same(it, verification.File, stepLabel, tenant))
                .Append(new CachedVerification(startedAt, tenant, verification.File, stepLabel, verification))
                .ToList();

            File.WriteAllText(Path.Combine(folder, FileName), JsonSerializer.Serialize(entries, JsonOptions), new UTF8Encoding(false));
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            // Der Speicher ist nur eine Abkürzung, PAMDA kann eine Datei auch ohne ihn prüfen.
        }
    }

    public static void SaperaChanged(string tenant) => LastChanges[tenant] = DateTime.Now;

    public static (ImportVerification Verification, DateTime CheckedAt)? Fresh(string folder, string tenant, string file, string stepLabel)
    {
        var cached = Read(folder).LastOrDefault(it => Same(it, file, stepLabel, tenant));
        // Entries older than MaxAge are ignored but stay in the file until Store replaces them.
        if (cached == null || DateTime.Now - cached.At > MaxAge)
            return null;

        // A tenant change at or after the check time invalidates it; the change times live only in
        // memory, so they are lost on restart and do not stop a reuse after it.
        if (LastChanges.TryGetValue(tenant, out var changed) && changed >= cached.At)
            return null;

        var runs = ConversionStatus.ReadLog(folder).Where(it => string.Equals(it.Tenant, tenant, StringComparison.OrdinalIgnoreCase)).ToList();
        var action = runs.LastOrDefault(it => string.Equals(it.File, file, StringComparison.OrdinalIgnoreCase))?.Action;
        // Any later run of this tenant invalidates the entry when the file has no logged action;
        // otherwise only runs whose action shares a prefix with the file's last action do.
        if (runs.Any(it => it.At >= cached.At && (action == null || Related(it.Action, action))))
            return null;

        var fullPath = Path.Combine(folder, file);
        // A missing file or one written at or after the check time forces a new check; ">=" also
        // rejects a write in the same tick.
        if (!File.Exists(fullPath) || File.GetLastWriteTime(fullPath) >= cached.At)
            return null;

        return (cached.Verification, cached.At);
    }

    /// <summary>
    /// Erfolgreiches Konvertieren und Prüfen derselben Datei berichtet denselben
    /// Ablauf.
    /// </summary>
    private static bool Related(string action, string other) => action.StartsWith(other, StringComparison.OrdinalIgnoreCase) ||
                                                                other.StartsWith(action, StringComparison.OrdinalIgnoreCase);

    private static bool Same(CachedVerification entry, string file, string stepLabel, string tenant) =>
        string.Equals(entry.File, file, StringComparison.OrdinalIgnoreCase) &&
        string.Equals(entry.StepLabel ?? "", stepLabel ?? "", StringComparison.OrdinalIgnoreCase) &&
        string.Equals(entry.Tenant, tenant, StringComparison.OrdinalIgnoreCase);

    private static IReadOnlyList<CachedVerification> Read(string folder)
    {
        var path = Path.Combine(folder, FileName);
        if (!File.Exists(path))
            return Array.Empty<CachedVerification>();

        try
        {
            // A file holding the JSON literal null yields an empty list instead of null.
            return JsonSerializer.Deserialize<List<CachedVerification>>(File.ReadAllText(path), JsonOptions) ?? new List<CachedVerification>();
        }
        catch (Exception ex) when (ex is JsonException or IOException or NotSupportedException)
        {
            // Eine defekte Datei verwirft nur den Speicher, nicht die Prüfung.
            return Array.Empty<CachedVerification>();
        }
    }
}

public sealed record CachedVerification(DateTime At, string Tenant, string File, string? StepLabel, ImportVerification Verification);
