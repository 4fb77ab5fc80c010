/*
 * Tag model update that removes one preferences entry by its TagReportPreferencesId.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Reports.Web.ServiceClients
{
	public class RemoveTagReportPreferencesModelUpdate : IModelUpdateContract<Tag>
	{
		public required int TagReportPreferencesId { get; set; }
	}
}
