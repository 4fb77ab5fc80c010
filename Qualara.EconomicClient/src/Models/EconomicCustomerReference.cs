/*
 * Identifies a customer and reports its customer number as the generic actor identifier.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicCustomerReference : EconomicEntity, IEconomicActorReference
{
    public int CustomerNumber { get; set; }

    public int GetNumericIdentifier()
    {
        return CustomerNumber;
    }
}
