/*
 * Turns a source SELECT into candidate Count(*) queries, ordered by which is expected to count
 * correctly. The wrapped form puts the whole query in a derived table; the legacy form replaces
 * everything before the first FROM with SELECT Count(*). IsLegacyCountUnreliable decides which of
 * the two comes first.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Common
{
    public static class SourceCountQueryBuilder
    {
        private const string CountAlias = "__sync_source_count";
        /// <summary>
        /// Needs a non-word character on both sides, so FROM at the very start of the text or
        /// inside a name such as FROMDATE does not match; Match.Index points at the character
        /// before FROM.
        /// </summary>
        private static readonly Regex FromRegex = new Regex("\\WFROM\\W", RegexOptions.IgnoreCase);
        private static readonly Regex DistinctOrTopRegex = new Regex("\\b(DISTINCT|TOP)\\b", RegexOptions.IgnoreCase);
        private static readonly Regex SetOperatorRegex = new Regex("\\b(UNION|EXCEPT|INTERSECT)\\b", RegexOptions.IgnoreCase);
        private static readonly Regex GroupingRegex = new Regex("\\b(GROUP\\s+BY|HAVING)\\b", RegexOptions.IgnoreCase);
        private static readonly Regex LeadingCteRegex = new Regex(@"^\s*;?\s*WITH\b", RegexOptions.IgnoreCase);

        public static IReadOnlyList<string> Build(string query)
        {
            if (string.IsNullOrWhiteSpace(query))
            {
                return System.Array.Empty<string>();
            }

            var wrappedQuery = BuildWrapped(query);
            var legacyQuery = BuildLegacy(query);
            var results = new List<string>();

            // A reliable legacy query gives [legacy, wrapped], an unreliable one [wrapped,
            // legacy]; the Contains check keeps the wrapped query from appearing twice.
            if (wrappedQuery != null && IsLegacyCountUnreliable(query))
            {
                results.Add(wrappedQuery);
            }
            if (legacyQuery != null)
            {
                results.Add(legacyQuery);
            }
            if (wrappedQuery != null && !results.Contains(wrappedQuery))
            {
                results.Add(wrappedQuery);
            }

            return results;
        }

        public static bool IsLegacyCountUnreliable(string query)
        {
            var fromMatch = FromRegex.Match(query);
            if (!fromMatch.Success)
            {
                return true;
            }

            // DISTINCT or TOP before FROM, an open parenthesis showing that the first FROM sits in
            // a select-list subquery, or any UNION, EXCEPT, INTERSECT, GROUP BY or HAVING would
            // make swapping the select list change the count.
            var beforeFrom = query.Substring(0, fromMatch.Index);
            return DistinctOrTopRegex.IsMatch(beforeFrom)
                || CountUnclosedParentheses(beforeFrom) > 0
                || SetOperatorRegex.IsMatch(query)
                || GroupingRegex.IsMatch(query);
        }

        private static string BuildWrapped(string query)
        {
            // A query starting with WITH is not wrapped, since its WITH clause would end up inside
            // the subquery.
            if (LeadingCteRegex.IsMatch(query) || !FromRegex.IsMatch(query))
            {
                return null;
            }
            var source = StripTrailingOrderBy(query);
            return $"SELECT Count(*) FROM ({source}{System.Environment.NewLine}) AS {CountAlias}";
        }

        private static string BuildLegacy(string query)
        {
            var fromMatch = FromRegex.Match(query);
            if (!fromMatch.Success)
            {
                return null;
            }

            // The +5 skips the character before FROM and the four letters, so 'SELECT a, b FROM t
            // ORDER BY a' becomes 'SELECT Count(*) FROM  t ' once the ORDER BY is cut below.
            var countQuery = "SELECT Count(*) FROM " + query.Substring(fromMatch.Index + 5);
            var sortIndex = countQuery.LastIndexOf("order by", System.StringComparison.InvariantCultureIgnoreCase);
            var closeIndex = countQuery.LastIndexOf(")", System.StringComparison.InvariantCultureIgnoreCase);
            // An ORDER BY before the last ')' belongs to a subquery or function and is kept.
            if (sortIndex < closeIndex)
            {
                sortIndex = -1;
            }
            if (sortIndex > 0)
            {
                countQuery = countQuery.Substring(0, sortIndex);
            }
            return countQuery;
        }

        private static string StripTrailingOrderBy(string query)
        {
            var trimmed = query.TrimEnd().TrimEnd(';').TrimEnd();
            var sortIndex = trimmed.LastIndexOf("order by", System.StringComparison.InvariantCultureIgnoreCase);
            if (sortIndex < 0)
            {
                return trimmed;
            }
            var lastCloseParen = trimmed.LastIndexOf(')');
            // An ORDER BY inside parentheses is kept, and so is one followed by OFFSET, because
            // OFFSET limits the rows and so changes the count.
            if (sortIndex < lastCloseParen || trimmed.IndexOf("OFFSET", sortIndex, System.StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return trimmed;
            }
            return trimmed.Substring(0, sortIndex).TrimEnd();
        }

        private static int CountUnclosedParentheses(string text)
        {
            var count = 0;
            foreach (var character in text)
            {
                if (character == '(')
                {
                    count++;
                }
                else if (character == ')' && count > 0)
                {
                    count--;
                }
            }
            return count;
        }
    }
}
