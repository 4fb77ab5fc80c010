/*
 * Request contract that pairs a required Range of DateTimeOffset period with a required list of
 * user ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class GetUsersWorklogsDailySummaryRequest : IRequest
    {
        public required Range<DateTimeOffset> Period { get; set; }
        public required IList<int> UserIds { get; set; }
    }
}
