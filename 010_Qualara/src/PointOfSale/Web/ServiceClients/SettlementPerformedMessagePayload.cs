/*
 * Push message payload carrying a SettlementInfo describing one settlement.
 */
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class SettlementPerformedMessagePayload : IPushMessagePayload
    {
        public SettlementInfo Settlement { get; set; } = null!;
    }
}
