/*
 * Push payload carrying only an agent profile id and a sale id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleMovedToCompositionMessagePayload : IPushMessagePayload, IPolymorphicModel {
    public int AgentProfileId { get; set; }
    public int SaleId { get; set; }
}
