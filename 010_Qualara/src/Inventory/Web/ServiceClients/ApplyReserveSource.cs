/*
 * Describes one reserve to apply: its appendix, stock item, quantity and sales price, with an
 * optional external reference and optional dates.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

public class ApplyReserveSource
{
    public int AppendixId { get; set; }
    public Optional<ExternalStockEntryReference> ExternalReference { get; set; }
    /// <summary>
    /// FinancialDate wraps a nullable date, while StockDate wraps a non-nullable one.
    /// </summary>
    public Optional<DateTimeOffset?> FinancialDate { get; set; }
    public decimal Quantity { get; set; }
    public decimal SalesPrice { get; set; }
    public Optional<DateTimeOffset> StockDate { get; set; }
    public StockItem StockItem { get; set; }
}
