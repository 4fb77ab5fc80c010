/*
 * ILookupRequest for groups: Pattern and MaxOptions must be set in every initializer, while
 * IdsToExclude is an Optional list of integer ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class LookupGroupsRequest
        : ILookupRequest
    {
        public Optional<List<int>> IdsToExclude { get; set; }
        public required int MaxOptions { get; set; }
        public required string Pattern { get; set; }
    }
}
