using System.Text;
using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// Lets only reading SQL through to the source database: one SELECT (or WITH … SELECT) statement, or a fragment
/// (filter, order) that holds no statement of its own. The connection is read-only as well (ApplicationIntent);
/// this is the check the assistant's SQL meets first, with a reason it can act on.
/// </summary>
public static class SqlSelectGuard
{
    /// <summary>Words that change data or the server, run code, or read outside the database.</summary>
    private static readonly string[] Forbidden =
    [
        "INSERT", "UPDATE", "DELETE", "MERGE", "TRUNCATE", "DROP", "ALTER", "CREATE", "GRANT", "REVOKE", "DENY", "EXEC", "EXECUTE",
        "INTO", "BACKUP", "RESTORE", "DBCC", "SHUTDOWN", "KILL", "RECONFIGURE", "OPENROWSET", "OPENQUERY", "OPENDATASOURCE", "OPENXML",
        "BULK", "WAITFOR", "USE", "SET", "DECLARE", "GO",
    ];

    private static readonly Regex Words = new(@"[A-Za-z_@#][A-Za-z0-9_@#$]*", RegexOptions.Compiled);

    /// <summary>Null when <paramref name="sql"/> is one reading statement; otherwise why it is refused.</summary>
    public static string? Check(string? sql)
    {
        if (string.IsNullOrWhiteSpace(sql)) return "the query is empty.";
        var (code, error) = CodeOnly(sql);
        if (error != null) return error;
        var trimmed = code.Trim().TrimEnd(';').Trim();
        if (trimmed.Contains(';')) return "only one statement is allowed.";
        var first = Words.Match(trimmed);
        if (!first.Success || !(first.Value.Equals("SELECT", StringComparison.OrdinalIgnoreCase) || first.Value.Equals("WITH", StringComparison.OrdinalIgnoreCase)))
            return "only a SELECT (or WITH … SELECT) may be run.";
        return ForbiddenWord(trimmed);
    }

    /// <summary>Null when <paramref name="fragment"/> (a WHERE condition or ORDER BY list; null or blank is fine) reads only.</summary>
    public static string? CheckFragment(string? fragment)
    {
        if (string.IsNullOrWhiteSpace(fragment)) return null;
        var (code, error) = CodeOnly(fragment);
        if (error != null) return error;
        if (code.Contains(';')) return "a fragment may not end or start a statement (';').";
        var depth = 0;
        foreach (var ch in code)
        {
            depth += ch == '(' ? 1 : ch == ')' ? -1 : 0;
            if (depth < 0) return "the fragment closes a parenthesis it did not open.";
        }
        if (depth != 0) return "the fragment leaves a parenthesis open.";
        return ForbiddenWord(code);
    }

    private static string? ForbiddenWord(string code)
    {
        foreach (Match word in Words.Matches(code))
        {
            var value = word.Value;
            if (Forbidden.Any(it => it.Equals(value, StringComparison.OrdinalIgnoreCase)))
                return $"'{value.ToUpperInvariant()}' is not allowed: only reading SQL may be run against the source.";
            if (value.StartsWith("xp_", StringComparison.OrdinalIgnoreCase) || value.StartsWith("sp_", StringComparison.OrdinalIgnoreCase))
                return $"'{value}' is not allowed: stored procedures are not run against the source.";
        }
        return null;
    }

    /// <summary>
    /// The SQL with its comments removed and the contents of string literals and quoted names blanked, so only code
    /// is checked; an unterminated literal, name or comment is an error.
    /// </summary>
    private static (string Code, string? Error) CodeOnly(string sql)
    {
        var code = new StringBuilder(sql.Length);
        for (var i = 0; i < sql.Length; i++)
        {
            var ch = sql[i];
            if (ch == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
            {
                while (i < sql.Length && sql[i] != '\n') i++;
                code.Append(' ');
            }
            else if (ch == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
            {
                var end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                if (end < 0) return ("", "a /* comment is not closed.");
                i = end + 1;
                code.Append(' ');
            }
            else if (ch == '{' && i + 1 < sql.Length && sql[i + 1] == '{')
            {
                // A {{Table}} placeholder of the extract builder names a table; it is not code.
                var end = sql.IndexOf("}}", i + 2, StringComparison.Ordinal);
                if (end < 0) return ("", "a {{table}} placeholder is not closed.");
                code.Append(" quoted_name ");
                i = end + 1;
            }
            else if (ch is '\'' or '[' or '"')
            {
                var close = ch == '[' ? ']' : ch;
                var j = i + 1;
                for (; j < sql.Length; j++)
                {
                    if (sql[j] != close) continue;
                    if (j + 1 < sql.Length && sql[j + 1] == close) { j++; continue; } // '' or ]] or "" inside
                    break;
                }
                if (j >= sql.Length) return ("", ch == '\'' ? "a string literal is not closed." : "a quoted name is not closed.");
                // Literals become an empty literal and names a placeholder word, so their contents are never read as code.
                code.Append(ch == '\'' ? "''" : " quoted_name ");
                i = j;
            }
            else
            {
                code.Append(ch);
            }
        }
        return (code.ToString(), null);
    }
}
