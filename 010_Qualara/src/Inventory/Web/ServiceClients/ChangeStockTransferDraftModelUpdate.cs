/*
 * Model-update contract for StockTransferDraft with each member wrapped in Optional.
 * BookAccounting wraps plain bool, while the organizational unit ids and actor ids wrap int? and
 * may carry null.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeStockTransferDraftModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<StockTransferDraft>, Qualara.Core.Contract.Api.Commands.IModelUpdate, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Qualara.Core.Contract.Api.Optional<bool> BookAccounting { get; set; }
    public Qualara.Core.Contract.Api.Optional<int?> CustomerActorId { get; set; }
    public Qualara.Core.Contract.Api.Optional<int?> DestinationOrganizationalUnitId { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> DisplayName { get; set; }
    /// <summary>
    /// SalesPriceKind here wraps the nullable form of StockTransferEntrySalesPriceKind, unlike the
    /// entry-level update, which wraps the plain form.
    /// </summary>
    public Qualara.Core.Contract.Api.Optional<StockTransferEntrySalesPriceKind?> SalesPriceKind { get; set; }
    public Qualara.Core.Contract.Api.Optional<int?> SourceOrganizationalUnitId { get; set; }
    public Qualara.Core.Contract.Api.Optional<int?> SupplierActorId { get; set; }
}
