/*
 * Wraps a required ProductLocationFilter for counting product locations, and it has no paging
 * members.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductLocationsCountRequest : IRequest
    {
        public required ProductLocationFilter Filter { get; set; }
    }
}
