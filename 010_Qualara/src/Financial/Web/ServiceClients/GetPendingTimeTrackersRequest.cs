/*
 * An IRequest with no members, so it is built without setting any value.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPendingTimeTrackersRequest : IRequest
{
}
