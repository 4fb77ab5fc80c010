/*
 * Request for the take-over status of the session with the given GUID key.
 */
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Financial.Web.ServiceClients
{
	public class GetBillwerkTakeOverStatusRequest : IRequest
	{
		public required Guid SessionKey { get; set; }
	}
}
