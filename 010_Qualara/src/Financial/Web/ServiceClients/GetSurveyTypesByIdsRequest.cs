/*
 * Request for several survey types; the Ids list must be set on creation.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSurveyTypesByIdsRequest : IRequest
{
	public required IReadOnlyList<int> Ids { get; set; }
}
