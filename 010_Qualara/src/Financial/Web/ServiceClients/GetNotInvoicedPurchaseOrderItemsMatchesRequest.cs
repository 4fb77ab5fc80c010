/*
 * Request that matches purchase order keys for one supplier; both the key list and the supplier id
 * are required.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetNotInvoicedPurchaseOrderItemsMatchesRequest : IRequest
{
    public required IReadOnlyList<PurchaseOrderMatchKey> MatchKeys { get; set; }
    public required int SupplierActorId { get; set; }
}
