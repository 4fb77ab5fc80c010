/*
 * Push payload asking an agent profile to run a cash register operation of the given type,
 * identified by integer ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class CashRegisterOperationRequestMessagePayload : IPushMessagePayload, IPolymorphicModel
{
    public int AgentProfileId { get; set; }
    public int OperationId { get; set; }
    public CashRegisterOperationType Type { get; set; }
}
