/*
 * Parameterless request for the time tracking overview.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetTimeTrackingOverviewRequest : IRequest
{
}
