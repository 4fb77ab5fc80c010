using System.Text.Json;
using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Common.Session;

/// <summary>
/// Saved step setups for one scope, each stored as a definition file plus a JSON metadata file
/// sharing the id.
/// </summary>
public sealed class SetupLibrary
{
    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        WriteIndented = true
    };

    private readonly string _folder;

    public SetupLibrary(string root, params string[] scope)
    {
        // Every scope value passes through SafeSegment, so the folder always stays under root.
        _folder = Path.Combine([root, .. scope.Select(SafeSegment)]);
    }

    public IReadOnlyList<SavedSetup> List()
    {
        if (!Directory.Exists(_folder))
        {
            return [];
        }

        List<SavedSetup> setups = [];
        foreach (string path in Directory.EnumerateFiles(_folder, "*.json"))
        {
            try
            {
                SavedSetup? setup = JsonSerializer.Deserialize<SavedSetup>(File.ReadAllText(path));
                // Metadata whose definition file is gone is left out, so a half-deleted setup
                // never lists.
                if (setup is not null && File.Exists(DefinitionPath(setup.Id)))
                {
                    setups.Add(setup);
                }
            }
            catch (JsonException)
            {
                // A different format that happens to be json; not ours.
            }
        }

        // Newest first.
        return setups.OrderByDescending(it => it.SavedAt).ToList();
    }

    public SavedSetup Save(string? id, string? name, string actionName, string savedBy, string definitionFile)
    {
        Directory.CreateDirectory(_folder);
        SavedSetup setup = new(
            string.IsNullOrWhiteSpace(id) || !IsValidId(id) ? Guid.NewGuid().ToString("N") : id,
            string.IsNullOrWhiteSpace(name) ? actionName : name.Trim(),
            actionName,
            DateTimeOffset.Now,
            savedBy);

        // The definition is copied before the metadata is written, so List never shows a setup
        // without its definition.
        File.Copy(definitionFile, DefinitionPath(setup.Id), overwrite: true);
        File.WriteAllText(MetaPath(setup.Id), JsonSerializer.Serialize(setup, JsonOptions));
        return setup;
    }

    public string? DefinitionFile(string id)
    {
        return IsValidId(id) && File.Exists(DefinitionPath(id)) ? DefinitionPath(id) : null;
    }

    public void Delete(string id)
    {
        if (!IsValidId(id))
        {
            return;
        }

        // File.Delete does nothing for a missing file, so deleting twice is harmless.
        File.Delete(DefinitionPath(id));
        File.Delete(MetaPath(id));
    }

    // The id comes off the request, so it only ever names a path we generated ourselves.
    private static bool IsValidId(string id) => Regex.IsMatch(id, "^[0-9a-f]{32}$");

    private string DefinitionPath(string id) => Path.Combine(_folder, id + ".ssd");

    private string MetaPath(string id) => Path.Combine(_folder, id + ".json");

    // Scope values come off the request as well. Reduce them to a path segment that
    // cannot walk out of the library, so the scope itself can serve as the label.
    internal static string SafeSegment(string value)
    {
        // Example: " ../Acme Ltd" becomes ".._acme_ltd"; only letters, digits, dot, underscore and
        // dash survive.
        string safe = Regex.Replace(value.Trim().ToLowerInvariant(), "[^a-z0-9._-]", "_");
        // A result made only of dots, such as "..", would name the parent folder, so it becomes
        // "_".
        return string.IsNullOrWhiteSpace(safe) || safe.Trim('.').Length == 0 ? "_" : safe;
    }
}
