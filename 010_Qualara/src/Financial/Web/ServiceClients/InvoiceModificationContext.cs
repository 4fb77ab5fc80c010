/*
 * Bundles an invoice being changed with its currency, the sales orders it affects and records of
 * overridden sales order item allocations.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class InvoiceModificationContext
{
    public IList<SalesOrder> AffectedSalesOrders { get; set; }
    public CurrencyInfo Currency { get; set; }
    public Invoice Invoice { get; set; }
    public IList<SalesOrderItemOverridenAllocationRecord> SalesOrderItemOverridenAllocations { get; set; }

    /// <summary>
    /// Both lists start empty, so callers can append without null checks.
    /// </summary>
    public InvoiceModificationContext()
    {
        AffectedSalesOrders = [];
        SalesOrderItemOverridenAllocations = [];
    }
}
