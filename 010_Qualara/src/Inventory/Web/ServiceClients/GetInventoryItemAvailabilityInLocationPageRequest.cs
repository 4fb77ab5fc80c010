/*
 * Pages item availability in a location, with Offset and Count required and Optional decimal
 * ranges for available, reserved and stock counts; IncludeOverallEntryCount is null when unset.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetInventoryItemAvailabilityInLocationPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public Optional<Range<decimal?>> AvailableCount { get; set; }

        public required int Count { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }

        public Optional<Range<decimal?>> ReservedCount { get; set; }

        public Optional<Range<decimal?>> StockCount { get; set; }
    }
}
