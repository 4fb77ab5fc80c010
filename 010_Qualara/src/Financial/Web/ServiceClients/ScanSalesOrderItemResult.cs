/*
 * Returns the sales order item added by a scan; Item is nullable, so a result may carry no item.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

[Description("The result of scanning a barcode for a sales order.")]
public class ScanSalesOrderItemResult
{
    [Description("""
    Defines the actually added sales order item.
    """)]
    public SalesOrderItem? Item
    {
        get;
        set;
    }
}
