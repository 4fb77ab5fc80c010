/*
 * Reorders invoice items with a required list of ItemIdToOrder entries; the purchase delivery,
 * invoice and order variants use the same shape.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

[Description("Provides mapping for sales initiation data set by a CRM system or whatever.")]
public class SetInvoiceItemsOrderModelUpdate : IModelUpdateContract<InvoiceModificationContext>
{
    public required IList<ItemIdToOrder> Orders
    {
        get;
        set;
    }
}
