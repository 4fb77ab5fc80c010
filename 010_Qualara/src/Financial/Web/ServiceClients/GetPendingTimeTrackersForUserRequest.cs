/*
 * Request that names the user whose pending time trackers are asked for.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPendingTimeTrackersForUserRequest : IRequest
{
    public required int UserId { get; set; }
}
