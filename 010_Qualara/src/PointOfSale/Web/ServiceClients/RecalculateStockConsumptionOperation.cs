/*
 * One stock consumption recalculation run over a stock date range and scope. It holds a progress
 * flag and state, counts of invoices, purchase invoices and POS settlements, invoice and
 * accounting draft identifiers that may be null, and created and updated info.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("RecalculateStockConsumptionOperation Id={Id}")]
public class RecalculateStockConsumptionOperation
{
    public string? AccountingDraftIdentifier { get; set; }

    public ModificationInfo CreatedInfo { get; set; }

    public int Id { get; set; }

    public string? InvoiceIdentifier { get; set; }

    public int InvoicesCount { get; set; }

    public bool IsInProgress { get; set; }

    public int PosSettlementsCount { get; set; }

    public int PurchaseInvoicesCount { get; set; }

    public RecalculateStockConsumptionOperationScopeOption Scope { get; set; }

    public RecalculateStockConsumptionOperationState State { get; set; }

    /// <summary>
    /// StockDateFrom and StockDateTo bound the stock dates the run covers.
    /// </summary>
    public DateTimeOffset StockDateFrom { get; set; }

    public DateTimeOffset StockDateTo { get; set; }

    public ModificationInfo UpdatedInfo { get; set; }
}
