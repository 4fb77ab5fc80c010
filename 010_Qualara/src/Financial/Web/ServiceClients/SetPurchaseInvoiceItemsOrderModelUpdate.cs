/*
 * Reorders purchase invoice items with a required list of ItemIdToOrder entries.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class SetPurchaseInvoiceItemsOrderModelUpdate : IModelUpdateContract<PurchaseInvoice>
{
    public required IList<ItemIdToOrder> Orders
    {
        get;
        set;
    }
}
