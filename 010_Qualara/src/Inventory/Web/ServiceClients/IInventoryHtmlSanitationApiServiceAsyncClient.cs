/*
 * Adds a Task-returning form of the HTML check to the synchronous sanitation client it extends,
 * with the same command and XssCheckResult payload.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;

	public interface IInventoryHtmlSanitationApiServiceAsyncClient : IInventoryHtmlSanitationApiServiceClient
	{
		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<XssCheckResult>> CheckHtmlInputAsync(CheckHtmlInputCommand command);
	}
}
