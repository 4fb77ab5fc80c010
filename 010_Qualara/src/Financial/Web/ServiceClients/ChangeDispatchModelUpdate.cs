/*
 * Dispatch update carrying only an Optional organizational unit id, whose inner int cannot be
 * null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeDispatchModelUpdate : IModelUpdateContract<Dispatch>
{
    public Optional<int> OrganizationalUnitId { get; set; }
}
