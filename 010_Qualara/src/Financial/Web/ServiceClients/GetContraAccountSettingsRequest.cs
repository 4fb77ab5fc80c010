/*
 * Request for contra account settings of an action code, organizational unit and product;
 * ProductInstanceId must be set but may be null.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetContraAccountSettingsRequest : IRequest
	{
		public required int ActionCodeId { get; set; }

		public required int OrganizationalUnitId { get; set; }

		public required int ProductId { get; set; }

		public required int? ProductInstanceId { get; set; }
	}
}
