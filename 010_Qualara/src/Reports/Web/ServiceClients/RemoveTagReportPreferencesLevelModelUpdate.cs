/*
 * Tag model update that removes the preferences level of one organizational unit.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Reports.Web.ServiceClients
{
	public class RemoveTagReportPreferencesLevelModelUpdate : IModelUpdateContract<Tag>
	{
		public required int OrganizationalUnitId { get; set; }
	}
}
