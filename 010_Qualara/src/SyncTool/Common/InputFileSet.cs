namespace Qualara.SyncTool.Common
{
    /// <summary>
    /// An input file name may be a mask ("orders_*.csv"): the step then reads every matching file
    /// of the folder, in name order.
    /// </summary>
    public static class InputFileSet
    {
        public static bool IsMask(string fileName) => fileName != null && fileName.IndexOfAny(new[] { '*', '?' }) >= 0;

        public static IReadOnlyList<string> Resolve(string directory, string mask)
        {
            if (string.IsNullOrWhiteSpace(directory) || !Directory.Exists(directory))
            {
                return Array.Empty<string>();
            }
            return Directory.GetFiles(directory, Path.GetFileName(mask)).OrderBy(it => it, StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>For a mask, the first matching file (or the path itself when none matches); else the path.</summary>
        public static string FirstMatchOrSelf(string fullPath)
        {
            if (!IsMask(Path.GetFileName(fullPath)))
            {
                return fullPath;
            }
            return Resolve(Path.GetDirectoryName(fullPath), Path.GetFileName(fullPath)).FirstOrDefault() ?? fullPath;
        }

        /// <summary>Moves the file into the folder (created when missing) and returns its new path.</summary>
        public static string MoveToFolder(string file, string folder)
        {
            Directory.CreateDirectory(folder);
            var target = Path.Combine(folder, Path.GetFileName(file));
            if (File.Exists(target))
            {
                target = Path.Combine(folder, $"{Path.GetFileNameWithoutExtension(file)}_{DateTime.Now:yyyyMMddHHmmss}{Path.GetExtension(file)}");
            }
            File.Move(file, target);
            return target;
        }
    }

    /// <summary>
    /// The local files of a ";"-separated list of names or masks, and the entries that matched nothing.
    /// </summary>
    public static class LocalFileSet
    {
        public sealed record Resolution(IReadOnlyList<string> Files, IReadOnlyList<string> UnmatchedEntries);

        public static Resolution Resolve(string directory, string fileMask)
        {
            var files = new List<string>();
            var unmatched = new List<string>();
            foreach (var entry in (fileMask ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                var folder = Path.Combine(directory ?? "", Path.GetDirectoryName(entry) ?? "");
                var matches = InputFileSet.IsMask(entry)
                    ? InputFileSet.Resolve(folder, Path.GetFileName(entry))
                    : File.Exists(Path.Combine(directory ?? "", entry)) ? new[] { Path.Combine(directory ?? "", entry) } : Array.Empty<string>();
                if (matches.Count == 0)
                {
                    unmatched.Add(entry);
                }
                files.AddRange(matches.Where(it => !files.Contains(it)));
            }
            return new Resolution(files, unmatched);
        }
    }
}
