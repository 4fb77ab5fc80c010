/*
 * Pairs a required ProductInstanceFilter with Optional SelectedIds for counting product instances.
 * SelectedIds also appears on the page request.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstancesCountRequest : IRequest
    {
        public required ProductInstanceFilter Filter { get; set; }

        public Optional<SelectedIds> SelectedIds { get; set; }
    }
}
