/*
 * Request with required match keys and a required list of purchase order ids to exclude.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetProductsOrderedPurchaseSummaryRequest : IRequest
{
    public required IList<PurchaseOrderMatchKey> MatchKeys { get; set; }
    public required IList<int> PurchaseOrderIdsToExclude { get; set; }
}
