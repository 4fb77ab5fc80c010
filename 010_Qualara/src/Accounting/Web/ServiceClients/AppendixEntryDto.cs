/*
 * Entry counts per appendix number. Each AppendixEntryCountItem pairs a number with a count, and
 * AppendixEntryCountResult holds the items as a read-only list.
 */
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;
public class AppendixEntryCountItem {
    public int AppendixNo { get; set; }
    public int EntryCount { get; set; }
}

public class AppendixEntryCountResult {
    public IReadOnlyList<AppendixEntryCountItem> EntryCounts { get; set; }
}
