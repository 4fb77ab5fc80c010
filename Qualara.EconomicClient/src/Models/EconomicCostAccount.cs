/*
 * Identifies a cost account; its number is a required string, unlike the int account numbers
 * elsewhere.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicCostAccount : EconomicEntity
{
    public required string AccountNumber { get; set; }
}
