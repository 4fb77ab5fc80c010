/*
 * Lists the blocking menu layout operations, each taking a single argument and returning a
 * Response wrapper. Create, delete and the three updates take command objects. The reads and the
 * uniqueness check take request objects.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public interface IMenuLayoutApiServiceClient
{
    [MustUseReturnValue]
    Response<int> CreateMenuLayout(CreateMenuLayoutCommand command);

    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteMenuLayout(DeleteMenuLayoutCommand command);

    [MustUseReturnValue]
    Response<GetResult<MenuLayout>> GetActiveMenuLayout(GetActiveMenuLayoutRequest request);

    [MustUseReturnValue]
    Response<GetResult<MenuLayout>> GetMenuLayout(GetMenuLayoutRequest request);

    /// <summary>
    /// Unlike the single-item reads, which return a Response of a GetResult, the list read returns
    /// a ResponseList.
    /// </summary>
    [MustUseReturnValue]
    ResponseList<MenuLayout> GetMenuLayouts(GetMenuLayoutsRequest request);

    [MustUseReturnValue]
    Response<bool> IsMenuLayoutUnique(IsMenuLayoutUniqueRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateMenuLayout(UpdateMenuLayoutCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateMenuLayoutIsActive(UpdateMenuLayoutIsActiveCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateMenuLayoutItems(UpdateMenuLayoutItemsCommand command);
}
