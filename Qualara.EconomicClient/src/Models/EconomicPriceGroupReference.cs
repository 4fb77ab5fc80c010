/*
 * Declares a price group reference that adds no members to the base entity.
 */
using Newtonsoft.Json;

namespace Qualara.EconomicClient.Models
{
    public class EconomicPriceGroupReference : EconomicEntity
    {
    }
}
