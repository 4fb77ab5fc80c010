/*
 * Wraps an entry with a nullable running amount and related actor id.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class FinancialEntryPageEntry
{
    public int? AppendixRelatedActorId { get; set; }
    /// <summary>
    /// null! leaves Entry null until it is assigned.
    /// </summary>
    public FinancialEntry Entry { get; set; } = null!;
    public decimal? RunningAmount { get; set; }
}
