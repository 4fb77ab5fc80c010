/*
 * Describes one page of deleted entry settlement relations, with a required Count and Offset and
 * an optional actor filter.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetDeletedEntrySettlementRelationsPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public required int Offset { get; set; }
        public Optional<int> ActorId { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
    }
}
