/*
 * Request for one logical printer by its required numeric id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetLogicalPrinterRequest : IRequest
	{
		public required int Id { get; set; }
	}
}
