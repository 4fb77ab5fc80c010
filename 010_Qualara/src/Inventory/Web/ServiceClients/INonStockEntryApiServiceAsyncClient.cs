/*
 * Adds eight Task-returning calls to the INonStockEntryApiServiceClient it extends. Three creation
 * commands return result objects. Converted appendices yield
 * CreateConvertedNonStockAppendicesResult, while both the converted and the plain
 * appendix-with-entries commands yield CreateNonStockAppendixResult. Delete, register and update
 * return Unit, and only the two reads take request objects.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;

	public interface INonStockEntryApiServiceAsyncClient : INonStockEntryApiServiceClient
	{
		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<CreateConvertedNonStockAppendicesResult>> CreateConvertedNonStockAppendicesAsync(CreateConvertedNonStockAppendicesCommand command);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<CreateNonStockAppendixResult>> CreateConvertedNonStockAppendixWithEntriesAsync(CreateConvertedNonStockAppendixWithEntriesCommand command);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<CreateNonStockAppendixResult>> CreateNonStockAppendixWithEntriesAsync(CreateNonStockAppendixWithEntriesCommand command);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<Unit>> DeleteNonStockEntryAsync(DeleteNonStockEntryCommand command);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<GetResult<NonStockEntry>>> GetNonStockEntryAsync(GetNonStockEntryRequest request);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<NonStockEntryPagedResult>> GetNonStockEntryPageAsync(GetNonStockEntryPageRequest request);

		/// <summary>
		/// Although it takes a command for several entries, this returns Unit, so no data value
		/// comes back from registration.
		/// </summary>
		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<Unit>> RegisterNonStockEntriesAsync(RegisterNonStockEntriesCommand command);

		[MustUseReturnValue]
		System.Threading.Tasks.Task<Response<Unit>> UpdateNonStockEntryAsync(UpdateNonStockEntryCommand command);
	}
}
