/*
 * Request for a customer import status, keyed by the import session's GUID.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetBillwerkCustomersImportStatusRequest : IRequest
	{
		public required Guid SessionKey { get; set; }
	}
}
