// In the root namespace, so every file of the SyncTool finds it without a using.
namespace Qualara.SyncTool
{
    public static class EnumerableExtensions
    {
        /// <summary>The distinct values, in first-seen order.</summary>
        public static List<T> ToDistinctList<T>(this IEnumerable<T> source) => source.Distinct().ToList();

        /// <summary>The values joined with <paramref name="separator"/>: <c>names.AsJoinedString(", ")</c>.</summary>
        public static string AsJoinedString<T>(this IEnumerable<T> source, string separator) => string.Join(separator, source);
    }
}
