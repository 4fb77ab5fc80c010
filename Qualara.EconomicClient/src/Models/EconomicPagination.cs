/*
 * Paging details of a list response: sizes, counts with and without filter, and the first and last
 * page URLs, mapped from FirstPage and LastPage.
 */
using Newtonsoft.Json;

namespace Qualara.EconomicClient.Models;

public class EconomicPagination
{
    public int MaxPageSizeAllowed { get; set; }

    public int SkipPages { get; set; }

    public int PageSize { get; set; }

    public int Results { get; set; }

    public int ResultsWithoutFilter { get; set; }

    [JsonProperty("FirstPage")]
    public string? FirstPageUrl { get; set; }

    [JsonProperty("LastPage")]
    public string? LastPageUrl { get; set; }
}
