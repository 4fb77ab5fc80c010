/*
 * Declares a paged query for revertible stock entries and a command that reverts stock draft
 * entries. The async interface extends the sync one, so implementers supply all four methods.
 */
#nullable disable
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IRevertSettlementApiServiceClient
{
    [MustUseReturnValue]
    Response<GetRevertibleStockEntriesPageResult> GetRevertibleStockEntriesPage(GetRevertibleStockEntriesPageRequest request);

    /// <summary>
    /// Yields Unit, so no payload comes back beyond the Response.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> RevertStockDraftEntries(RevertStockDraftEntriesCommand command);
}

public interface IRevertSettlementApiServiceAsyncClient : IRevertSettlementApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<GetRevertibleStockEntriesPageResult>> GetRevertibleStockEntriesPageAsync(GetRevertibleStockEntriesPageRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> RevertStockDraftEntriesAsync(RevertStockDraftEntriesCommand command);
}
