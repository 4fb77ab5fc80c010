/*
 * Command with a single required ProductInstanceId. Its result interfaces name Unit, and it also
 * implements IMayDependOnInputCommand parameterized with ProductInstanceCreateResult.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ClearProductInstanceSalesPriceCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.Unit>, Qualara.Core.Contract.Api.Batching.IMayDependOnInputCommand<ProductInstanceCreateResult>
{
    public required int ProductInstanceId { get; set; }
}
