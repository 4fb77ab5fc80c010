/*
 * A request with no members, so no filter can be given.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients;

public class GetSchedulingCustomFieldsRequest : IRequest
{
}
