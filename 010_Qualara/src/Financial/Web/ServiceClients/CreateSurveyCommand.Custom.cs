/*
 * Request for creating a survey in an organizational unit, returning a CreateResult.
 * OrganizationalUnitId and SurveyTypeId are required, and Subject is Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
	public partial class CreateSurveyCommand : ICommandWithResult<CreateResult>
	{
		public List<IModelUpdateContract<Survey>> ModelUpdates { get; set; }

		public required int OrganizationalUnitId { get; set; }

		public Optional<SurveySubject> Subject { get; set; }

		public required int SurveyTypeId { get; set; }

		public CreateSurveyCommand()
		{
			// ModelUpdates starts empty, so callers need no null check.
			ModelUpdates = new List<IModelUpdateContract<Survey>>();
		}
	}
}
