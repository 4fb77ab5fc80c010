/*
 * Push payload pairing an agent profile id with a SaleLocalAgentOverview.
 * SaleReservedMessagePayload has the identical shape.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleLentOutMessagePayload : IPushMessagePayload, IPolymorphicModel {
    public int AgentProfileId { get; set; }
    public SaleLocalAgentOverview SaleOverview { get; set; }

    public SaleLentOutMessagePayload() { }

}
