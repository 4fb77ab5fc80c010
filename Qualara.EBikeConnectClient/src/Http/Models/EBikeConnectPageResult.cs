/*
 * Base for one page of a paged reply: the server's pagination block plus the page's entries.
 * Subclasses expose the entries through Entries, so the paging loop can collect them without
 * knowing the JSON field name.
 */
using Newtonsoft.Json;

namespace Qualara.EBikeConnectClient.Http.Models;

public abstract class EBikeConnectPageResult<TEntry>
{
    [JsonProperty("paginationOut")]
    public required EBikeConnectPagination Pagination { get; set; }

    public abstract IReadOnlyList<TEntry> Entries { get; }
}
