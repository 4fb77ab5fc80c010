/*
 * Request and response shapes for allocating return reserves against a sale. The command names a
 * sale and lists sources, each tied to a stock item with a quantity and prices. The result carries
 * an optional allocation outcome plus a result code. A widget data class holding a nullable notes
 * kind sits in the same file.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class AllocateSaleReturnReservesCommand : ICommand, IRequest, IPolymorphicModel
{
    public required int SaleId { get; set; }

    /// <summary>
    /// This is required, so an initializer must set it, but an empty list still satisfies that.
    /// </summary>
    public required IList<AllocateSaleReturnReserveSource> Sources { get; set; }
}

public class AllocateSaleReturnReserveSource
{
    public decimal? CostPrice { get; set; }
    /// <summary>
    /// Organizational unit, location and VAT rate are wrapped in Optional, while CostPrice above is
    /// a plain nullable decimal.
    /// </summary>
    public Optional<int> OrganizationalUnitId { get; set; }
    public Optional<int> ProductLocationId { get; set; }
    public decimal Quantity { get; set; }
    public decimal SalesPrice { get; set; }
    public Optional<decimal> SalesPriceVatRate { get; set; }
    public required StockItem StockItem { get; set; }
}

public class AllocateSaleReturnReservesResult
{
    public AllocateReturnReservesResult? AllocationResult { get; set; }
    public SaleReservationResultCode ResultCode { get; set; }
}

public class ApplicationNotesUiWidgetData
{
    public ApplicationNotesKind? ApplicationNotesKind { get; set; }
}
