/*
 * Request for the attachments of one required dispatch id, with an Optional IsPdf filter of
 * BoolFilterOptions.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetSalesOrderAttachmentsByDispatchRequest:IRequest
	{
		public required int DispatchId { get; set; }

		public Optional<BoolFilterOptions> IsPdf { get; set; }
	}
}
