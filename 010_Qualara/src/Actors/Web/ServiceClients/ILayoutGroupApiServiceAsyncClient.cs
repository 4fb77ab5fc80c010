/*
 * Async counterpart of the layout group client, extending it so implementers supply both forms.
 * Besides create, read, list, uniqueness and update, it offers a lookup and an ordering command.
 * Each method keeps its synchronous twin's request type and wraps the same result in a Task.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public interface ILayoutGroupApiServiceAsyncClient : ILayoutGroupApiServiceClient
{
	[MustUseReturnValue]
	Task<Response<int>> CreateLayoutGroupAsync(CreateLayoutGroupCommand command);

	[MustUseReturnValue]
	Task<Response<GetResult<LayoutGroup>>> GetLayoutGroupBySystemNameAsync(GetLayoutGroupBySystemNameRequest request);

	[MustUseReturnValue]
	Task<Response<IList<LayoutGroup>>> GetLayoutGroupsAsync(GetLayoutGroupsRequest request);

	[MustUseReturnValue]
	Task<Response<bool>> IsLayoutGroupSystemNameUniqueAsync(IsLayoutGroupSystemNameUniqueRequest request);

	/// <summary>
	/// Returns a List of EntityDescriptor rather than full LayoutGroup objects.
	/// </summary>
	[MustUseReturnValue]
	Task<Response<List<EntityDescriptor>>> LookupLayoutGroupsAsync(LookupLayoutGroupsRequest request);

	[MustUseReturnValue]
	Task<Response<Unit>> OrderLayoutGroupsAsync(OrderLayoutGroupsCommand command);

	[MustUseReturnValue]
	Task<Response<Unit>> UpdateLayoutGroupAsync(UpdateLayoutGroupCommand command);
}
