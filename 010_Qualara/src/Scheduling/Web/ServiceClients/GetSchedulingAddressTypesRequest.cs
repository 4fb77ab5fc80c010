/*
 * Filters scheduling address types by Optional id lists to include and to exclude. Either list may
 * be left absent.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients;

public class GetSchedulingAddressTypesRequest : IRequest
{
    public Optional<IList<int>> Ids { get; set; }

    public Optional<IList<int>> IdsToExclude { get; set; }
}
