/*
 * Declares the awaitable form of the menu layout client. Each member takes one command or request
 * object and returns a Task around the same response type as the matching synchronous member, so
 * callers can await the call instead of blocking on it.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// This interface extends the synchronous one, so any implementation must supply both the blocking
/// and the awaitable form of every operation. A reference of this type exposes both.
/// </summary>
public interface IMenuLayoutApiServiceAsyncClient : IMenuLayoutApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<int>> CreateMenuLayoutAsync(CreateMenuLayoutCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteMenuLayoutAsync(DeleteMenuLayoutCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<MenuLayout>>> GetActiveMenuLayoutAsync(GetActiveMenuLayoutRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<MenuLayout>>> GetMenuLayoutAsync(GetMenuLayoutRequest request);

    [MustUseReturnValue]
    Task<ResponseList<MenuLayout>> GetMenuLayoutsAsync(GetMenuLayoutsRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> IsMenuLayoutUniqueAsync(IsMenuLayoutUniqueRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateMenuLayoutAsync(UpdateMenuLayoutCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateMenuLayoutIsActiveAsync(UpdateMenuLayoutIsActiveCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateMenuLayoutItemsAsync(UpdateMenuLayoutItemsCommand command);
}
