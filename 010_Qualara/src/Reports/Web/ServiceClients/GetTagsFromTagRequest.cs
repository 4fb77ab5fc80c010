/*
 * Request for tags, based on the tag named by SystemName.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetTagsFromTagRequest : IRequest
	{
		public required string SystemName { get; set; }
	}
}
