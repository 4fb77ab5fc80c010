/*
 * Describes one page of booking operations to fetch. It has a required Count and Offset, a list of
 * sort criteria, and optional filters on amount, appendix number, booking date, export status,
 * organizational unit and user.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetBookingOperationsPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public required int Offset { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        public IList<BookingOperationSortInfo> SortInfo { get; set; }
        public Optional<Range<decimal?>> AmountFilter { get; set; }
        /// <summary>
        /// The appendix number limits are two separate Optional ints instead of one Range, so
        /// either limit can be given alone.
        /// </summary>
        public Optional<int> AppendixNoMaxFilter { get; set; }
        public Optional<int> AppendixNoMinFilter { get; set; }
        public Optional<Range<DateTimeOffset?>> BookedDateFilter { get; set; }
        public Optional<int> CountFilter { get; set; }
        public Optional<int[]> DraftIdsFilter { get; set; }
        public Optional<string> ExportToEconomicErrorMessagePattern { get; set; }
        public Optional<string> ExportToInventioItMessagePattern { get; set; }
        public Optional<BoolFilterOptions> IsExportedToEconomic { get; set; }
        public Optional<BoolFilterOptions> IsExportedToInventioIt { get; set; }
        public Optional<int> OperationNumberFilter { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
        public Optional<int> UserIdFilter { get; set; }

        public GetBookingOperationsPageRequest()
        {
            // SortInfo starts empty rather than null, so callers can add criteria straight away.
            SortInfo = new List<BookingOperationSortInfo>();
        }
    }
}
