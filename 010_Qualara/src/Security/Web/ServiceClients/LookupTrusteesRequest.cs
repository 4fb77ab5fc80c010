/*
 * Same shape as LookupGroupsRequest plus NamesToExclude, an Optional read-only list of strings
 * next to the Optional integer IdsToExclude; Pattern and MaxOptions stay required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class LookupTrusteesRequest
        : ILookupRequest
    {
        public Optional<List<int>> IdsToExclude { get; set; }
        public required int MaxOptions { get; set; }
        public Optional<IReadOnlyList<string>> NamesToExclude { get; set; }
        public required string Pattern { get; set; }
    }
}
