/*
 * Lookup of sales orders matching Pattern, with MaxOptions as the option limit, plus optional
 * customer, order states and excluded ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class LookupSalesOrdersRequest : ILookupRequest
{
    public Optional<int> CustomerId { get; set; }
    public Optional<List<int>> IdsToExclude { get; set; }
    public required int MaxOptions { get; set; }
    public required string Pattern { get; set; }
    public Optional<IList<SalesOrderState>> States { get; set; }
}
