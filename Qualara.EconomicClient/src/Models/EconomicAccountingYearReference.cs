/*
 * Identifies an accounting year by its year label and self URL.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicAccountingYearReference : EconomicEntity
{
    public string? Year { get; set; }
}
