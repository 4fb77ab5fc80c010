/*
 * Declares the stock transfer draft client contracts in two forms: a synchronous interface and an
 * asynchronous one that extends it. Each async method wraps in a Task the same Response<T> that
 * its synchronous twin returns, so the seven operations match one to one and differ only by the
 * Async suffix. Reads return a single GetResult, a paged result, or the full draft list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Because this interface extends the synchronous one, an implementation has to supply all fourteen
/// methods, both forms of every operation.
/// </summary>
public interface IStockTransferDraftApiServiceAsyncClient : IStockTransferDraftApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateStockTransferDraftAsync(CreateStockTransferDraftCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteStockTransferDraftResult>> DeleteStockTransferDraftAsync(DeleteStockTransferDraftCommand command);

    /// <summary>
    /// Returns every matching draft as an IList of info items; GetStockTransferDraftPageAsync is
    /// the paged alternative.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<StockTransferDraftInfo>>> GetAllStockTransferDraftsAsync(GetAllStockTransferDraftsRequest request);

    [MustUseReturnValue]
    Task<Response<ResolvedSalesPriceKindResult>> GetSalesPriceKindForInstanceAsync(GetSalesPriceKindForInstanceRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<StockTransferDraft>>> GetStockTransferDraftAsync(GetStockTransferDraftRequest request);

    [MustUseReturnValue]
    Task<Response<StockTransferDraftPageResult>> GetStockTransferDraftPageAsync(GetStockTransferDraftPageRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateStockTransferDraftAsync(UpdateStockTransferDraftCommand command);
}

/// <summary>
/// A caller that has only this type cannot reach the async methods, which exist only on the derived
/// interface.
/// </summary>
public interface IStockTransferDraftApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateStockTransferDraft(CreateStockTransferDraftCommand command);

    [MustUseReturnValue]
    Response<DeleteStockTransferDraftResult> DeleteStockTransferDraft(DeleteStockTransferDraftCommand command);

    [MustUseReturnValue]
    Response<IList<StockTransferDraftInfo>> GetAllStockTransferDrafts(GetAllStockTransferDraftsRequest request);

    [MustUseReturnValue]
    Response<ResolvedSalesPriceKindResult> GetSalesPriceKindForInstance(GetSalesPriceKindForInstanceRequest request);

    [MustUseReturnValue]
    Response<GetResult<StockTransferDraft>> GetStockTransferDraft(GetStockTransferDraftRequest request);

    [MustUseReturnValue]
    Response<StockTransferDraftPageResult> GetStockTransferDraftPage(GetStockTransferDraftPageRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateStockTransferDraft(UpdateStockTransferDraftCommand command);
}
