/*
 * Lookup request for exchange labels matching a pattern, capped at a maximum number of options and
 * optionally excluding ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class LookupExchangeLabelsRequest : ILookupRequest
{
    public Optional<List<int>> IdsToExclude { get; set; }

    public required int MaxOptions { get; set; }

    public required string Pattern { get; set; }
}
