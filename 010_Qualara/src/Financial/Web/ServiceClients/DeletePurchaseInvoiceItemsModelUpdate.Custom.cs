/*
 * Update for a PurchaseInvoice that lists the ids of invoice items to delete.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial class DeletePurchaseInvoiceItemsModelUpdate : IModelUpdateContract<PurchaseInvoice>
    {
        public required IReadOnlyList<int> IdsToDelete { get; set; }
    }
}
