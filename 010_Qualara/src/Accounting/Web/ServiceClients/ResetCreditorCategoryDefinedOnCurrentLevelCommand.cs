/*
 * Names, by a required id, the organizational unit whose creditor category is reset; it replies
 * with Unit rather than with a dedicated result class.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class ResetCreditorCategoryDefinedOnCurrentLevelCommand : ICommandWithResult<Unit>
{
    public required int OrganizationalUnitId { get; set; }
}
