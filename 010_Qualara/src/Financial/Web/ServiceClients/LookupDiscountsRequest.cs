/*
 * Lookup of discounts matching Pattern, with MaxOptions as the option limit and optional
 * organizational unit and excluded ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class LookupDiscountsRequest : ILookupRequest
{
    public Optional<List<int>> IdsToExclude { get; set; }
    public required int MaxOptions { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    public required string Pattern { get; set; }
}
