/*
 * Page of purchase deliveries: a list of entries, empty by default, and a nullable overall count.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseDeliveriesPageResult : IPageResult<PurchaseDelivery>
{
    public IList<PurchaseDelivery> Entries { get; set; } = [];
    public int? OverallEntryCount { get; set; }
}
