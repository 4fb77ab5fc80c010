/*
 * Looks up journal numbers through the economic API facade once, with retries, and keeps them in a
 * list. A static helper reads a journal number out of a voucher link.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Qualara.EconomicClient.Facade;
using Qualara.EconomicClient.Models;
using Qualara.SyncTool.Actions.EconomicExportAction;

internal sealed class JournalResolver
{
    private readonly EconomicApiFacade _api;
    private readonly List<int> _journalNumbers = [];
    private readonly Dictionary<(string yearName, string journalName), int?> _cache = [];

    public JournalResolver(EconomicApiFacade api) => _api = api;

    public void EnsureInitialized()
    {
        // An empty API result leaves the list empty, so the next call fetches the journals again.
        if (_journalNumbers.Count > 0)
            return; // already initialized; skip API call

        var journalsFromSource = EconomicExportAction.RunSyncWithRetry(
            () => _api.GetJournalsAsync(), maxRetries: 6, initialDelayMs: 500) ;
        _journalNumbers.AddRange(journalsFromSource.Select(j => j.JournalNumber));
    }

    public static int? TryParseJournalFromVoucherHref(string href)
    {
        if (string.IsNullOrWhiteSpace(href))
            return null;

        var marker = "/journals/";
        var index = href.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
        if (index < 0)
            return null;

        index += marker.Length;

        // The number must be followed by another slash: ".../journals/7/vouchers/1" yields "7" and
        // so 7, while ".../journals/7" returns null.
        var end = href.IndexOf('/', index);
        if (end < 0)
            return null;

        var s = href[index..end];
        return int.TryParse(s, out var number) ? number : (int?)null;
    }
}
