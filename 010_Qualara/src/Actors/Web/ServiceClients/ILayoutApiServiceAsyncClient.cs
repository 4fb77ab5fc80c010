/*
 * Async counterpart of the layout client, inheriting its synchronous methods. Create returns an
 * int, and the read by system name returns a GetResult. The list read returns an IList, and update
 * returns Unit.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface ILayoutApiServiceAsyncClient : ILayoutApiServiceClient
{
	[MustUseReturnValue]
	Task<Response<int>> CreateLayoutAsync(CreateLayoutCommand command);

	[MustUseReturnValue]
	Task<Response<GetResult<Layout>>> GetLayoutBySystemNameAsync(GetLayoutBySystemNameRequest request);

	[MustUseReturnValue]
	Task<Response<IList<Layout>>> GetLayoutsAsync(GetLayoutsRequest request);

	/// <summary>
	/// Returns a bool for a system name, which a caller can check before CreateLayoutAsync or
	/// UpdateLayoutAsync.
	/// </summary>
	[MustUseReturnValue]
	Task<Response<bool>> IsLayoutSystemNameUniqueAsync(IsLayoutSystemNameUniqueRequest request);

	[MustUseReturnValue]
	Task<Response<Unit>> UpdateLayoutAsync(UpdateLayoutCommand command);
}
