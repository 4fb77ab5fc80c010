/*
 * Submits HTML input as a command and gets back an XssCheckResult inside a Response.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;

	public interface IInventoryHtmlSanitationApiServiceClient
	{
		[MustUseReturnValue]
		Response<XssCheckResult> CheckHtmlInput(CheckHtmlInputCommand command);
	}
}
