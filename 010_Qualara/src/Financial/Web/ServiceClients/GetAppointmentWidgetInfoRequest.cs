/*
 * Request for appointment widget info, identified by a tenant token string.
 */
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Financial.Web.ServiceClients
{
	public class GetAppointmentWidgetInfoRequest : IRequest
	{
		public required string TenantToken { get; set; }
	}
}
