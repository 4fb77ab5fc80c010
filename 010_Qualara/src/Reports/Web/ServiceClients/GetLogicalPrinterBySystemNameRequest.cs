/*
 * Request for one logical printer, looked up by its system name.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetLogicalPrinterBySystemNameRequest : IRequest
	{
		public required string SystemName { get; set; }
	}
}
