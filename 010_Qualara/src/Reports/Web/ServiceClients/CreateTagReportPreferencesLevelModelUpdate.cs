/*
 * Tag model update that names only the organizational unit for a new preferences level.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Reports.Web.ServiceClients
{
	public class CreateTagReportPreferencesLevelModelUpdate : IModelUpdateContract<Tag>
	{
		public required int OrganizationalUnitId { get; set; }
	}
}
