/*
 * Unit-result command that sets the active flag of the menu layout with MenuLayoutId; IsActive,
 * MenuLayoutId and ServiceName are all required.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class UpdateMenuLayoutIsActiveCommand : ICommandWithResult<Unit>, IMayDependOnInputCommand<int>
{
    public required bool IsActive { get; set; }
    public required int MenuLayoutId { get; set; }
    public required string ServiceName { get; set; }
}
