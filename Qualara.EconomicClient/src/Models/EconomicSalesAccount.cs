/*
 * Wraps the full account used as a sales account.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicSalesAccount : EconomicEntity
{
    public EconomicAccount? SalesAccount { get; set; }
}
