/*
 * Request for one tag by its required numeric id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetTagRequest : IRequest
	{
		public required int Id { get; set; }
	}
}
