/*
 * Command to propagate a creditor category to child levels for an entity within an organizational
 * unit; both ids are required, and it returns Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class PropagateCreditorCategoryToChildLevelsCommand : ICommandWithResult<Core.Contract.Api.Response.Result.Unit>,
        IRequest
    {
        public required int EntityId { get; set; }
        public required int OrganizationalUnitId { get; set; }
    }
}
