/*
 * Carries paging and sorting parameters for the rentals of one product instance. InstanceId is
 * required alongside Offset and Count.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceRentalPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public required int InstanceId { get; set; }

        public required int Offset { get; set; }

        public IList<ProductInstanceRentalSortInfo> SortInfo { get; set; }

        /// <summary>
        /// Here Source is Optional, unlike the required Source of the by-source rental request.
        /// </summary>
        public Optional<ProductInstanceRentalSource> Source { get; set; }

        public GetProductInstanceRentalPageRequest()
        {
            // Starts SortInfo as an empty list, so it stays non-null unless an initializer
            // replaces it.
            SortInfo = new List<ProductInstanceRentalSortInfo>();
        }
    }
}
