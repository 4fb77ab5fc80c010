/*
 * Tag model update that removes the tag resource with the given id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Reports.Web.ServiceClients
{
	public class RemoveTagResourceModelUpdate : IModelUpdateContract<Tag>
	{
		public required int Id { get; set; }
	}
}
