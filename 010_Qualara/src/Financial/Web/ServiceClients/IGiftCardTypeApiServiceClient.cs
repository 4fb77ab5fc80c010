/*
 * Declares gift card type operations in two interfaces. The synchronous one has five operations.
 * The async one inherits it and adds a Task-returning twin for each of them, with the same
 * argument and Response type. A class implementing the async interface must therefore supply all
 * ten methods, and code holding it can call either form.
 */
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Qualara.Financial.Web.ServiceClients
{
	public interface IGiftCardTypeApiServiceClient
	{
		#region Client methods
		[MustUseReturnValue] Response<int> CreateGiftCardType(CreateGiftCardTypeCommand command);
		[MustUseReturnValue] Response<DeleteGiftCardTypeResult> DeleteGiftCardType(DeleteGiftCardTypeCommand command);
		[MustUseReturnValue] Response<GetResult<GiftCardType>> GetGiftCardType(GetGiftCardTypeRequest request);
		/// <summary>
		/// GetGiftCardTypes returns ResponseList rather than Response&lt;List&lt;...&gt;&gt;, and
		/// its async twin keeps that shape inside the Task.
		/// </summary>
		[MustUseReturnValue] ResponseList<GiftCardType> GetGiftCardTypes(GetGiftCardTypesRequest request);
		[MustUseReturnValue] Response<Unit> UpdateGiftCardType(UpdateGiftCardTypeCommand command);
		#endregion
	}

	public interface IGiftCardTypeApiServiceAsyncClient : IGiftCardTypeApiServiceClient
	{
		#region Client methods
		[MustUseReturnValue] Task<Response<int>> CreateGiftCardTypeAsync(CreateGiftCardTypeCommand command);
		[MustUseReturnValue] Task<Response<DeleteGiftCardTypeResult>> DeleteGiftCardTypeAsync(DeleteGiftCardTypeCommand command);
		[MustUseReturnValue] Task<Response<GetResult<GiftCardType>>> GetGiftCardTypeAsync(GetGiftCardTypeRequest request);
		[MustUseReturnValue] Task<ResponseList<GiftCardType>> GetGiftCardTypesAsync(GetGiftCardTypesRequest request);
		[MustUseReturnValue] Task<Response<Unit>> UpdateGiftCardTypeAsync(UpdateGiftCardTypeCommand command);
		#endregion
	}
}
