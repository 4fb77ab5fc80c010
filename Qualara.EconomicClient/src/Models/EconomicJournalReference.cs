/*
 * Identifies a journal by number and self URL.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicJournalReference : EconomicEntity
{
    public int JournalNumber { get; set; }
}
