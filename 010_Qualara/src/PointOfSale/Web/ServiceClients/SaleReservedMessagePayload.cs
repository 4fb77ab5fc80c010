/*
 * Push payload pairing an agent profile id with a SaleLocalAgentOverview, the same shape as
 * SaleLentOutMessagePayload.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleReservedMessagePayload : IPushMessagePayload, IPolymorphicModel {
    public int AgentProfileId { get; set; }
    public SaleLocalAgentOverview SaleOverview { get; set; }

    public SaleReservedMessagePayload() { }

}
