/*
 * Request for actor address types, optionally limited to Ids and optionally leaving out
 * IdsToExclude.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorAddressTypesRequest : IRequest
    {
        public Optional<IList<int>> Ids { get; set; }

        public Optional<IList<int>> IdsToExclude { get; set; }
    }
}
