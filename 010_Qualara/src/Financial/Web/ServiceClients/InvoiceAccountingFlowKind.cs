namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Describes the type of accounting flow that should be executed for an invoice.
/// </summary>
public enum InvoiceAccountingFlowKind
{
    /// <summary>
    /// Explicit values; keep them stable, since they form the contract value.
    /// </summary>
    Main = 1,
    StockConsumption = 2,
}
