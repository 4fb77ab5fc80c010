/*
 * User lookup request shaped like LookupGroupsRequest with two extra Optional booleans,
 * IncludeDisabled and IncludeSystem; only Pattern and MaxOptions are required, and the other
 * members may be left unset.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Security.Web.ServiceClients
{
    public class LookupUsersRequest
        : ILookupRequest
    {
        public Optional<List<int>> IdsToExclude { get; set; }
        public Optional<bool> IncludeDisabled { get; set; }
        public Optional<bool> IncludeSystem { get; set; }
        public required int MaxOptions { get; set; }
        public required string Pattern { get; set; }
    }
}
