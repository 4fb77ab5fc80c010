/*
 * Update for a PurchaseDelivery that lists the ids of delivery items to delete.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial class DeletePurchaseDeliveryItemsModelUpdate : IModelUpdateContract<PurchaseDelivery>
    {
        public required IReadOnlyList<int> IdsToDelete { get; set; }
    }
}
