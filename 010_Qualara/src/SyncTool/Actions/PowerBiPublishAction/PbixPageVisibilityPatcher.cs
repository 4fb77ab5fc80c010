using System.IO.Compression;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Qualara.SyncTool.Actions.PowerBiPublishAction
{
    /// <summary>
    /// Hides PBIR pages by patching the <c>.pbix</c> artifact itself before it is imported.
    ///
    /// PBIR packs the whole report — pages and visuals — into the <c>.pbix</c> zip. Hiding is a
    /// <c>"visibility": "HiddenInViewMode"</c> property in a page's <c>page.json</c>. Because it is an
    /// ordinary ZIP write it also works from the Linux SyncTool host.
    ///
    /// Drill-through targets stay in the Pages navigator and remain callable: "hidden" is a curation signal,
    /// not a security boundary.
    /// </summary>
    internal static class PbixPageVisibilityPatcher
    {
        private const string HiddenInViewMode = "HiddenInViewMode";
        private const string PagesPrefix = "Report/definition/pages/";

        /// <param name="hiddenPageTitles">Comma-separated page titles, as in the PDF export's HiddenPages</param>
        /// <returns>Path of a temporary copy of <paramref name="sourcePbixPath"/> with the pages hidden; caller deletes it</returns>
        public static string CreatePatchedCopy(string sourcePbixPath, string hiddenPageTitles, Action<string> log)
        {
            var wanted = SplitTitles(hiddenPageTitles);
            // Returns null when no titles are given; the caller then uploads the original file,
            // and TryDelete ignores a null path.
            if (wanted.Count == 0) return null;

            // Each call gets a new GUID name, so concurrent runs never share a copy and the source
            // file is never changed.
            var copyPath = Path.Combine(Path.GetTempPath(), $"MisaviaBI_{Guid.NewGuid():N}.pbix");
            File.Copy(sourcePbixPath, copyPath, overwrite: true);
            try
            {
                HidePages(copyPath, wanted, log);
                return copyPath;
            }
            catch
            {
                TryDelete(copyPath);
                throw;
            }
        }

        public static void TryDelete(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return;
            try
            {
                File.Delete(path);
            }
            catch (IOException)
            {
                // The temp file cleans itself up eventually; a leftover copy there is harmless.
            }
        }

        private static HashSet<string> SplitTitles(string value)
        {
            // Titles are trimmed, empty items dropped and duplicates merged without regard to
            // case, e.g. "Sales, ,sales" gives one title.
            return string.IsNullOrWhiteSpace(value)
                ? new HashSet<string>(StringComparer.OrdinalIgnoreCase)
                : value.Split(',').Select(it => it.Trim()).Where(it => it.Length > 0).ToHashSet(StringComparer.OrdinalIgnoreCase);
        }

        private static void HidePages(string pbixPath, HashSet<string> wanted, Action<string> log)
        {
            // Update mode holds every entry in memory, and changes are written back when the
            // archive is disposed at the end of this method.
            using var zip = ZipFile.Open(pbixPath, ZipArchiveMode.Update);
            var pageFiles = zip.Entries
                .Where(it => it.FullName.StartsWith(PagesPrefix, StringComparison.OrdinalIgnoreCase) &&
                             it.FullName.EndsWith("/page.json", StringComparison.OrdinalIgnoreCase))
                .ToList();
            // Throws instead of skipping, so a report in another layout is never uploaded with its
            // pages still showing.
            if (pageFiles.IsEmpty())
            {
                throw new InvalidOperationException($"No PBIR pages found in '{Path.GetFileName(pbixPath)}' — the artifact is not in the expected Report/definition/pages layout, so page visibility cannot be patched.");
            }

            var titleToPageName = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var hiddenPageNames = new HashSet<string>(StringComparer.Ordinal);
            var hidden = new List<string>();

            foreach (var entry in pageFiles)
            {
                var pageJson = ReadJson(entry);
                var pageName = pageJson.Value<string>("name") ?? "";
                var title = pageJson.Value<string>("displayName") ?? "";
                // Maps every page, not only hidden ones, so unknown titles can be reported along
                // with the list of available titles.
                if (title.Length > 0) titleToPageName[title] = pageName;

                if (!wanted.Contains(title))
                {
                    // Other pages may already carry the flag from an authored state; the hidden set still counts them.
                    if (string.Equals(pageJson.Value<string>("visibility"), HiddenInViewMode, StringComparison.OrdinalIgnoreCase))
                    {
                        hiddenPageNames.Add(pageName);
                    }
                    continue;
                }

                pageJson["visibility"] = HiddenInViewMode;
                WriteJson(entry, pageJson);
                hiddenPageNames.Add(pageName);
                hidden.Add(title);
            }

            // The check runs after the loop; pages edited in the loop are not written to the file
            // because the archive is disposed without saving when this throws.
            var missing = wanted.Where(it => !titleToPageName.ContainsKey(it)).OrderBy(it => it).ToList();
            if (!missing.IsEmpty())
            {
                throw new InvalidOperationException($"{"HiddenPages"}: no report page is titled {missing.Select(it => $"'{it}'").AsJoinedString()}. Available page titles: {titleToPageName.Keys.OrderBy(it => it).AsJoinedString()}.");
            }

            // Called after all flags are set, because it needs the complete hidden set, including
            // pages hidden in the authored report.
            EnsureVisibleActivePage(zip, hiddenPageNames, log);
            log($"Hid {hidden.Count} page(s) for this customer: {hidden.OrderBy(it => it).AsJoinedString()}. Drill-through into them still works.");
        }

        /// <summary>
        /// A hidden active page makes Desktop and the viewer fall back to the first visible page themselves,
        /// but the service's export rejects the mismatch — persist the correct choice here.
        /// </summary>
        private static void EnsureVisibleActivePage(ZipArchive zip, HashSet<string> hiddenPageNames, Action<string> log)
        {
            var pagesEntry = zip.GetEntry("Report/definition/pages/pages.json");
            if (pagesEntry == null) return;

            var pages = ReadJson(pagesEntry);
            var activePage = pages.Value<string>("activePageName");
            // Nothing to change when no active page is set or it is still visible.
            if (activePage == null || !hiddenPageNames.Contains(activePage)) return;

            // Takes the first visible page in pageOrder; if every page is hidden, or pageOrder is
            // missing, no page is found and this throws.
            var firstVisible = pages["pageOrder"]?.Values<string>().FirstOrDefault(it => it != null && !hiddenPageNames.Contains(it));
            if (firstVisible == null)
            {
                throw new InvalidOperationException($"{"HiddenPages"} hides every page in the report — at least one page must stay visible.");
            }

            pages["activePageName"] = firstVisible;
            WriteJson(pagesEntry, pages);
            log($"Start page was hidden — the report now opens on '{firstVisible}'.");
        }

        private static JObject ReadJson(ZipArchiveEntry entry)
        {
            using var stream = entry.Open();
            using var reader = new StreamReader(stream);
            return JObject.Parse(reader.ReadToEnd());
        }

        private static void WriteJson(ZipArchiveEntry entry, JObject json)
        {
            using var stream = entry.Open();
            // Truncates first, because the new JSON may be shorter than the old content and would
            // otherwise leave old bytes at the end.
            stream.SetLength(0);
            using var writer = new StreamWriter(stream);
            writer.Write(json.ToString(Formatting.Indented));
        }
    }
}
