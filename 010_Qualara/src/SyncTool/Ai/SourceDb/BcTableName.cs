/*
 * Splits a BC SQL table name into a company, a table and an optional app id. Parse first strips a
 * trailing "$" followed by a GUID as the app id. It then removes a company prefix, preferring
 * known company names over the first '$'. NDO names are kept whole, with no company and no app.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Ai.SourceDb;

public sealed record BcTableName(string SqlName, string? Company, string Table, string? AppId)
{
    public const string BaseAppId = "437dbf0e-84ff-417a-965d-ed2bb9650972";
    public const string SystemAppId = "63ca2fa4-4f03-4f2b-a480-172fef340d3f";
    /// <summary>
    /// ToSqlName replaces each of these characters with '_'.
    /// </summary>
    private const string ReplacedChars = ".\"\\/'%][";

    /// <summary>
    /// The greedy rest group and the $ anchor take only the final GUID. Example: "X$Item$" followed
    /// by a GUID yields the rest "X$Item".
    /// </summary>
    private static readonly Regex AppSuffix = new(
        @"^(?<rest>.+)\$(?<app>[0-9a-fA-F]{8}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{12})$",
        RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// Classify treats every company-less name as System.
    /// </summary>
    public bool IsGlobal => Company is null;
    public bool IsNdoTable => SqlName.StartsWith("$ndo$", StringComparison.OrdinalIgnoreCase);

    public static BcTableName Parse(string sqlName, IReadOnlyCollection<string>? companySqlNames = null)
    {
        if (string.IsNullOrEmpty(sqlName)) throw new ArgumentException("A table name is required.", nameof(sqlName));
        if (sqlName.StartsWith("$ndo$", StringComparison.OrdinalIgnoreCase))
            return new BcTableName(sqlName, null, sqlName, null);

        string rest = sqlName;
        string? appId = null;
        Match match = AppSuffix.Match(sqlName);
        if (match.Success)
        {
            rest = match.Groups["rest"].Value;
            // Lowercased so that it compares equal to the lowercase constants.
            appId = match.Groups["app"].Value.ToLowerInvariant();
        }

        // Company and app are joined with '$' too, so several split points are valid;
        // the longest known company name that prefixes the rest wins.
        string? company = companySqlNames?
            .Where(it => rest.Length > it.Length + 1 && rest.StartsWith(it + "$", StringComparison.OrdinalIgnoreCase))
            .OrderByDescending(it => it.Length)
            .FirstOrDefault();
        if (company is not null)
            return new BcTableName(sqlName, company, rest[(company.Length + 1)..], appId);

        // Without a matching company the first '$' splits company from table.
        int split = rest.IndexOf('$');
        // A name with no '$', or with '$' only at the start or the end, is kept whole and treated
        // as global.
        if (split <= 0 || split >= rest.Length - 1)
            return new BcTableName(sqlName, null, rest, appId);
        return new BcTableName(sqlName, rest[..split], rest[(split + 1)..], appId);
    }

    public static string ToSqlName(string name)
    {
        StringBuilder sb = new(name.Length);
        // Example: "G/L Account" becomes "G_L Account".
        foreach (char c in name) sb.Append(ReplacedChars.Contains(c) ? '_' : c);
        return sb.ToString();
    }
}
