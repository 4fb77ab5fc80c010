/*
 * Model-update contract for StockTransferEntry in which every member is wrapped in Optional, so a
 * caller sends only the fields it changes.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeStockTransferEntryModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<StockTransferEntry>, Qualara.Core.Contract.Api.Commands.IModelUpdate, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Qualara.Core.Contract.Api.Optional<decimal> CostPrice { get; set; }
    public Qualara.Core.Contract.Api.Optional<decimal> Count { get; set; }
    /// <summary>
    /// CustomerActorId and SupplierActorId wrap int?, so null is a valid value for them, unlike the
    /// location and unit ids.
    /// </summary>
    public Qualara.Core.Contract.Api.Optional<int?> CustomerActorId { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> Description { get; set; }
    /// <summary>
    /// The source and destination location ids and organizational unit ids wrap non-nullable int,
    /// so once set they always hold a number. This class does not check that source and destination
    /// differ.
    /// </summary>
    public Qualara.Core.Contract.Api.Optional<int> DestinationLocationId { get; set; }
    public Qualara.Core.Contract.Api.Optional<int> DestinationOrganizationalUnitId { get; set; }
    /// <summary>
    /// IsSalesPriceChangedManually is separate from SalesPrice and SalesPriceKind; setting
    /// SalesPrice in this object does not set the flag.
    /// </summary>
    public Qualara.Core.Contract.Api.Optional<bool> IsSalesPriceChangedManually { get; set; }
    public Qualara.Core.Contract.Api.Optional<decimal> SalesPrice { get; set; }
    public Qualara.Core.Contract.Api.Optional<StockTransferEntrySalesPriceKind> SalesPriceKind { get; set; }
    public Qualara.Core.Contract.Api.Optional<int> SourceLocationId { get; set; }
    public Qualara.Core.Contract.Api.Optional<int> SourceOrganizationalUnitId { get; set; }
    public Qualara.Core.Contract.Api.Optional<System.DateTimeOffset> StockDate { get; set; }
    public Qualara.Core.Contract.Api.Optional<StockItem> StockItem { get; set; }
    public Qualara.Core.Contract.Api.Optional<int?> SupplierActorId { get; set; }
}
