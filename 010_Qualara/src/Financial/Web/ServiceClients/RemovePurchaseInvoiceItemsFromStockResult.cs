// Generated
#nullable disable

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Reports the outcome kind of removing invoice items from stock.
/// </summary>
public class RemovePurchaseInvoiceItemsFromStockResult
{
    public RemovePurchaseInvoiceItemsFromStockResultKind Kind { get; set; }
}
