/*
 * Requests a thumbnail stream for the required Id at a required ThumbnailSize from the Media
 * service client types, with InShadow left Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Media.Web.ServiceClients;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetInventoryThumbnailStreamRequest : IRequest
    {
        public required int Id { get; set; }

        public Optional<bool> InShadow { get; set; }

        public required ThumbnailSize Size { get; set; }
    }
}
