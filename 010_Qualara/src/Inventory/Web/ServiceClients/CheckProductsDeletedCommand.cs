/*
 * Command taking a required list of product ids. Both of its result interfaces declare
 * CheckProductsDeletedResult as the result type.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckProductsDeletedCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<CheckProductsDeletedResult>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<CheckProductsDeletedResult>
{
    public required System.Collections.Generic.List<int> ProductIds { get; set; }
}
