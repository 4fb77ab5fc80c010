/*
 * Update for a PurchaseOrder that lists the ids of the items to delete.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial class DeletePurchaseOrderItemsModelUpdate : IModelUpdateContract<PurchaseOrder>
    {
        public required IReadOnlyList<int> IdsToDelete { get; set; }
    }
}
