/*
 * Request that identifies one purchase invoice attachment by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoiceAttachmentRequest : IRequest
{
    public required int Id { get; set; }
}
