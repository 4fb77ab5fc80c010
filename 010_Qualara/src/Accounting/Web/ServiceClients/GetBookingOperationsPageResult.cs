/*
 * Holds one page of booking operations with totals and an optional overall count, and Entries
 * starts as an empty list rather than null.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetBookingOperationsPageResult : IPageResult<BookingOperationWithTotals>
    {
        public int? OverallEntryCount { get; set; }
        public IList<BookingOperationWithTotals> Entries { get; set; }
        
        public GetBookingOperationsPageResult()
        {
            Entries = new List<BookingOperationWithTotals>();
        }
    }
}
