using System.IO.Compression;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Qualara.Core.Contract.Extensions;

namespace Qualara.SyncTool.Actions.PowerBiExportAction;

/// <summary>
/// A Power BI report definition in the PBIR (Power BI enhanced report format) layout: the
/// report pages, each with its title and the visuals placed on it. A <c>.pbix</c> carries this
/// as the <c>Report/definition/</c> folder.
/// </summary>
public sealed class PbirReportDefinition
{
    private const string DefinitionPrefix = "Report/definition/";

    public PbirReportDefinition(JObject? report, IReadOnlyList<PbirPage> pages)
    {
        Report = report;
        Pages = pages;
    }

    /// <summary>
    /// The <c>report.json</c> of the definition, or <c>null</c> when there is none.
    /// </summary>
    public JObject? Report { get; }

    public IReadOnlyList<PbirPage> Pages { get; }

    /// <summary>
    /// Reads the definition out of a <c>.pbix</c> archive. Throws when the file carries none —
    /// either a report saved by an older Power BI Desktop (no <c>Report/definition/</c> folder)
    /// or a path that is not a <c>.pbix</c> at all.
    /// </summary>
    public static PbirReportDefinition LoadFromPbix(string pbixPath)
    {
        using ZipArchive archive = ZipFile.OpenRead(pbixPath);

        // Keys are relative to Report/definition/ and compared ignoring case, so two entries that
        // differ only in case make ToDictionary throw.
        Dictionary<string, JObject> files = archive.Entries
            .Where(it => it.FullName.StartsWith(DefinitionPrefix, StringComparison.OrdinalIgnoreCase)
                         && it.FullName.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
            .ToDictionary(
                it => it.FullName.Substring(DefinitionPrefix.Length),
                ReadJson,
                StringComparer.OrdinalIgnoreCase);

        // Any JSON under the prefix passes this check, so a definition with no pages still loads
        // with an empty Pages list.
        if (files.IsEmpty())
            throw new InvalidOperationException(
                $"No PBIR report definition found in '{Path.GetFileName(pbixPath)}' — the .pbix is not in the expected Report/definition layout.");

        return FromFiles(files);
    }

    /// <summary>
    /// Builds the definition from <c>Report/definition</c>-relative paths to their parsed
    /// content.
    /// </summary>
    public static PbirReportDefinition FromFiles(IReadOnlyDictionary<string, JObject> files)
    {
        List<PbirPage> pages = new List<PbirPage>();

        foreach ((string path, JObject content) in files.Where(it => IsPagePath(it.Key)))
        {
            // The folder keeps its trailing slash, so "pages/abc/page.json" becomes "pages/abc/"
            // and visual keys are matched as "pages/abc/visuals/...".
            string folder = path[..^"page.json".Length];
            // A visual may sit at any depth under the page's visuals/ folder, as long as the file
            // is named visual.json.
            List<JObject> visuals = files
                .Where(it => it.Key.StartsWith(folder + "visuals/", StringComparison.OrdinalIgnoreCase)
                             && it.Key.EndsWith("/visual.json", StringComparison.OrdinalIgnoreCase))
                .Select(it => it.Value)
                .ToList();

            pages.Add(new PbirPage(content, visuals));
        }

        // Report stays null when report.json is absent.
        files.TryGetValue("report.json", out JObject? report);
        return new PbirReportDefinition(report, pages);
    }

    /// <summary>
    /// The page whose display name (or, failing that, internal name) matches, case-insensitively.
    /// Throws when there is no such page, listing the ones that exist — a typo'd title must not
    /// silently export the wrong page or an empty one.
    /// </summary>
    public PbirPage FindPage(string title)
    {
        // Only the search title is trimmed, and when two pages share a title the first one in
        // Pages wins.
        PbirPage? page = Pages.FirstOrDefault(it =>
            string.Equals(it.DisplayName, title.Trim(), StringComparison.OrdinalIgnoreCase));

        // The list shows DisplayName, so a page without a display name is listed by its internal
        // name.
        return page ?? throw new InvalidOperationException(
            $"No report page is titled '{title}'. Available page titles: " +
            $"{Pages.Select(it => it.DisplayName).OrderBy(it => it).AsJoinedString()}.");
    }

    /// <summary>
    /// Only a file exactly at pages/&lt;name&gt;/page.json counts as a page; deeper page.json files
    /// are ignored.
    /// </summary>
    private static bool IsPagePath(string path)
    {
        string[] parts = path.Split('/');
        return parts.Length == 3
            && string.Equals(parts[0], "pages", StringComparison.OrdinalIgnoreCase)
            && string.Equals(parts[2], "page.json", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Malformed JSON in any entry makes Parse throw, which aborts the whole load.
    /// </summary>
    private static JObject ReadJson(ZipArchiveEntry entry)
    {
        using Stream stream = entry.Open();
        using StreamReader reader = new StreamReader(stream);
        return JObject.Parse(reader.ReadToEnd());
    }
}

/// <summary>One report page and the visuals placed on it.</summary>
public sealed class PbirPage
{
    public PbirPage(JObject page, IReadOnlyList<JObject> visuals)
    {
        Page = page;
        Visuals = visuals;
    }

    public JObject Page { get; }

    public IReadOnlyList<JObject> Visuals { get; }

    /// <summary>The internal page name.</summary>
    public string Name => Page.Value<string>("name") ?? "";

    /// <summary>The title shown in the report; falls back to <see cref="Name"/> when unset.</summary>
    public string DisplayName => Page.Value<string>("displayName") ?? Name;
}
