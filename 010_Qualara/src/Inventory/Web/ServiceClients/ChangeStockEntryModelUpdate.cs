/*
 * Model-update contract for StockEntry with every field wrapped in Optional, so a caller sets only
 * the fields it changes. StockDate, ProductLocationId, Count, CostPrice and SalesPrice wrap
 * non-nullable types, so a set value cannot be null. FinancialDate, CustomerActorId and
 * SupplierActorId wrap nullable types and may carry null.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeStockEntryModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<StockEntry>, Qualara.Core.Contract.Api.Commands.IModelUpdate, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Qualara.Core.Contract.Api.Optional<decimal> CostPrice { get; set; }
    public Qualara.Core.Contract.Api.Optional<decimal> Count { get; set; }
    public Qualara.Core.Contract.Api.Optional<int?> CustomerActorId { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> Description { get; set; }
    public Qualara.Core.Contract.Api.Optional<System.DateTimeOffset?> FinancialDate { get; set; }
    public Qualara.Core.Contract.Api.Optional<int> ProductLocationId { get; set; }
    public Qualara.Core.Contract.Api.Optional<decimal> SalesPrice { get; set; }
    public Qualara.Core.Contract.Api.Optional<System.DateTimeOffset> StockDate { get; set; }
    public Qualara.Core.Contract.Api.Optional<int?> SupplierActorId { get; set; }
}
