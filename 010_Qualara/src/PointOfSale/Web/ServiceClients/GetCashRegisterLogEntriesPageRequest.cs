/*
 * Requests one page of cash register log entries, optionally for a single register; Offset and
 * Count are required to bound the page, and IncludeOverallEntryCount asks for the total.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetCashRegisterLogEntriesPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public Optional<int> CashRegisterId { get; set; }

        public required int Count { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }
    }
}
