/*
 * Pages availability rows for the required ProductId, with Offset and Count required; the Optional
 * Filter carries the narrower criteria defined by GetProductAvailabilityPageRequestFilter.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductAvailabilityPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }

        public Optional<GetProductAvailabilityPageRequestFilter> Filter { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }

        public required int ProductId { get; set; }
    }
}
