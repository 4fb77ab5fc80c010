/*
 * Request for one user's summary over a required DateTimeOffset range.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetMyDaySummaryRequest : IRequest
{
    public required Range<DateTimeOffset> Period { get; set; }
    public required int UserId { get; set; }
}
