/*
 * Extends the search tag type client with awaitable create, delete, list, get and update calls,
 * each a Task around its blocking counterpart's Response. Delete reports a
 * DeleteSearchTagTypeResult instead of the DeleteResultCode used for search tags.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface ISearchTagTypeApiServiceAsyncClient : ISearchTagTypeApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<int>> CreateSearchTagTypeAsync(CreateSearchTagTypeCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteSearchTagTypeResult>> DeleteSearchTagTypeAsync(DeleteSearchTagTypeCommand command);

    [MustUseReturnValue]
    Task<Response<IList<SearchTagType>>> GetAllSearchTagTypesAsync(GetAllSearchTagTypesRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<SearchTagType>>> GetSearchTagTypeAsync(GetSearchTagTypeRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateSearchTagTypeAsync(UpdateSearchTagTypeCommand command);
}
