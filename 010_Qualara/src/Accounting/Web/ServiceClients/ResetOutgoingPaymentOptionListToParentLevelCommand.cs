/*
 * Names the organizational unit whose outgoing payment option list is reset to the parent level;
 * its reply type is Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class ResetOutgoingPaymentOptionListToParentLevelCommand : ICommandWithResult<Unit>
{
    public required int OrganizationalUnitId { get; set; }
}
