/*
 * Paging request for the product instance addresses of one owner actor; OwnerActorId, Offset and
 * Count must all be set, and the overall-count flag is nullable.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceAddressPageRequest: IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        public required int Offset { get; set; }
        public required int OwnerActorId { get; set; }
    }
}
