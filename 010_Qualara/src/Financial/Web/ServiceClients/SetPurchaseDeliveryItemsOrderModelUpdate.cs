/*
 * Reorders purchase delivery items with a required list of ItemIdToOrder entries, matching the
 * invoice and purchase order variants.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

[Description("Provides mapping for sales initiation data set by a CRM system or whatever.")]
public class SetPurchaseDeliveryItemsOrderModelUpdate : IModelUpdateContract<PurchaseDelivery>
{
    public required IList<ItemIdToOrder> Orders
    {
        get;
        set;
    }
}
