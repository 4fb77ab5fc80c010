/*
 * A request with no members, so its type alone says what is asked for.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients;

public class GetSchedulingCustomFieldTypesRequest : IRequest
{
}
