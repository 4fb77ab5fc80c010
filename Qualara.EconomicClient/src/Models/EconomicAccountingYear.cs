/*
 * Models an accounting year with its date range and URLs to its entries, periods, totals and
 * vouchers, and can reduce itself to a reference holding only its self URL and year label.
 */
using Newtonsoft.Json;

namespace Qualara.EconomicClient.Models;

public class EconomicAccountingYear : EconomicEntity
{
    public DateTime FromDate { get; set; }
    public DateTime ToDate { get; set; }
    public string? Year { get; set; }
    public bool? Closed { get; set; }

    [JsonProperty("Entries")]
    public string? EntriesUrl { get; set; }

    [JsonProperty("Periods")]
    public string? PeriodsUrl { get; set; }

    [JsonProperty("Totals")]
    public string? TotalsUrl { get; set; }

    [JsonProperty("Vouchers")]
    public string? VouchersUrl { get; set; }

    public EconomicAccountingYearReference ToReference() 
        => new()
        {
            SelfUrl = SelfUrl,
            Year = Year
        };
}
