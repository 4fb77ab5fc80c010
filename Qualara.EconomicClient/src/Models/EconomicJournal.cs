/*
 * Models a journal with its settings, templates and entry URLs, and reduces to a reference of
 * number and self URL.
 */
using Newtonsoft.Json;

namespace Qualara.EconomicClient.Models;

public class EconomicJournal : EconomicEntity
{
    [JsonProperty("Entries")]
    public string? EntriesUrl { get; set; }

    public int JournalNumber { get; set; }

    public string? Name { get; set; }

    public EconomicJournalSettings? Settings { get; set; }

    public EconomicTemplates? Templates { get; set; }

    public string? VouchersUrl { get; set; }

    public EconomicJournalReference ToReference() 
        => new()
        {
            JournalNumber = JournalNumber,
            SelfUrl = base.SelfUrl
        };

    /// <summary>
    /// Number and name joined by a dash, e.g. 5 and Sales give "5-Sales".
    /// </summary>
    public string DisplayValue => $"{JournalNumber}-{Name}";
}
