/*
 * Requires the product ids whose product locations are looked up, with an Optional
 * MetadataRecordId alongside.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductLocationsByProductIdsRequest : IRequest
    {
        public Optional<int> MetadataRecordId { get; set; }
        public required IList<int> ProductIds { get; set; }
    }
}
