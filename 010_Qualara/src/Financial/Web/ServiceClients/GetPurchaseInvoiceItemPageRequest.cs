/*
 * Paged query for purchase invoice items. Its Optional filters cover a purchase order item
 * reference flag, organizational units, products and invoice states, and it declares no sort list.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseInvoiceItemPageRequest : IRequest, IGetEntryPageRequestBase
{
    public required int Count { get; set; }
    public Optional<BoolFilterOptions> HasPurchaseOrderItemReferenceOptions { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public required int Offset { get; set; }
    public Optional<IList<int>> OrganizationalUnitIds { get; set; }
    public Optional<IList<int>> ProductIds { get; set; }
    public Optional<IList<PurchaseInvoiceState>> PurchaseInvoiceStates { get; set; }
}
