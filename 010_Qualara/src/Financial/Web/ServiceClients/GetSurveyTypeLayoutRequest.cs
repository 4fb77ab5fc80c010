/*
 * Request for the layout of the survey type given by SurveyTypeId.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSurveyTypeLayoutRequest : IRequest
{
	public required int SurveyTypeId { get; set; }
}
