/*
 * Command taking a required HtmlInput string. Both of its result interfaces are parameterized with
 * XssCheckResult, so the two must stay in step.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckHtmlInputCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<XssCheckResult>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<XssCheckResult>
{
    public required string HtmlInput { get; set; }
}
