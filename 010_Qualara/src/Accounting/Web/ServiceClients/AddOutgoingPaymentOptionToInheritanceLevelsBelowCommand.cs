/*
 * Command typed with Unit, so it yields no value. It carries a required entity id and
 * organizational unit id for adding an outgoing payment option to the inheritance levels below.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;
public class AddOutgoingPaymentOptionToInheritanceLevelsBelowCommand : ICommandWithResult<Unit> {
    public required int EntityId { get; set; }
    public required int OrganizationalUnitId { get; set; }
}
