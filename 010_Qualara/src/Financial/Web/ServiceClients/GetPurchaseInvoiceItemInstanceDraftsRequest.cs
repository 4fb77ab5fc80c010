/*
 * Request that names the purchase invoice item whose instance drafts are wanted.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoiceItemInstanceDraftsRequest : IRequest
{
    public required int PurchaseInvoiceItemId { get; set; }
}
