/*
 * Command with a required ProductId and SalesPriceTypeId and an OrganizationalUnitId wrapped in
 * Optional. Its result interfaces name ClearSalesPriceResult, and IMayDependOnInputCommand is
 * parameterized with ProductUpdateResult.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ClearProductSalesPriceCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<ClearSalesPriceResult>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<ClearSalesPriceResult>, Qualara.Core.Contract.Api.Batching.IMayDependOnInputCommand<ProductUpdateResult>
{
    public Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }
    public required int ProductId { get; set; }
    public required int SalesPriceTypeId { get; set; }
}
