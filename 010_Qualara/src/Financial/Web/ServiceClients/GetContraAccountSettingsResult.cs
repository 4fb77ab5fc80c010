/*
 * Result with a success flag, a result code and the contra account settings found.
 */
namespace Qualara.Financial.Web.ServiceClients
{
	public class GetContraAccountSettingsResult
	{
		public GetContraAccountSettingsResultCode Code { get; set; }

		public SaleContraAccountSettings ContraAccountSettings { get; set; }

		public bool IsSuccess { get; set; }
	}
}
