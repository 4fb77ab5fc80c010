/*
 * Update for an invoice modification context that lists the ids of invoice items to delete.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial class DeleteInvoiceItemsModelUpdate : IModelUpdateContract<InvoiceModificationContext>
    {
        public required IReadOnlyList<int> IdsToDelete { get; set; }
    }
}
