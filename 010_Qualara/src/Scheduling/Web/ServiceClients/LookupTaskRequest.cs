/*
 * Lookup contract implementing ILookupRequest. It needs a Pattern and a MaxOptions count and takes
 * an Optional List of ids to exclude.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class LookupTaskRequest : ILookupRequest
    {
        public Optional<List<int>> IdsToExclude { get; set; }
        public required int MaxOptions { get; set; }
        public required string Pattern { get; set; }
    }
}
