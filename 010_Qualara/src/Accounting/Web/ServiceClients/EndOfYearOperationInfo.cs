namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Aggregated information about an end of year operation.
/// </summary>
public class EndOfYearOperationInfo
{
    /// <summary>
    /// Gets or sets the number of booked financial entries that are still not merged for the metadata record and financial period.
    /// </summary>
    public int EntriesCount { get; set; }

    /// <summary>
    /// Gets or sets the metadata record display name. 
    /// Contains display name of all entities that have the same metadata record.
    /// </summary>
    public string MetadataRecordDisplayName { get; set; }

    /// <summary>
    /// Gets or sets the count of accounting entries that are not being, or have not been booked.
    /// </summary>
    public int NotBookedDraftEntriesCount { get; set; }

    /// <summary>
    /// Gets or sets the operation itself, which is being represented.
    /// Contains information about the end of year financial period and the creation info.
    /// </summary>
    public EndOfYearOperation Operation { get; set; }
}
