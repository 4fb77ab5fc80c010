/*
 * Declares the synchronous client contract for stock transfers, covering transfers, their entries
 * and their operations. Each method takes one request (for reads and checks) or command (for
 * changes) and returns a Response wrapper; there are no out parameters, so the returned Response
 * is the only way a caller learns the outcome. Every member carries [MustUseReturnValue]. Reads
 * come in three shapes: single GetResult lookups, paged results, and plain lists.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IStockTransferApiServiceClient
{
    [MustUseReturnValue]
    Response<StockTransferPreconditionsResult> CheckStockTransferPreconditions(CheckStockTransferPreconditionsRequest request);

    [MustUseReturnValue]
    Response<CreateResult> CopyStockTransferEntry(CopyStockTransferEntryCommand command);

    /// <summary>
    /// Creating a whole transfer returns its own CreateStockTransferResult, while creating or
    /// copying a single entry returns the shared CreateResult type.
    /// </summary>
    [MustUseReturnValue]
    Response<CreateStockTransferResult> CreateStockTransfer(CreateStockTransferCommand command);

    [MustUseReturnValue]
    Response<CreateResult> CreateStockTransferEntry(CreateStockTransferEntryCommand command);

    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteStockTransferEntry(DeleteStockTransferEntryCommand command);

    [MustUseReturnValue]
    Response<GetListResult<OutOfStockTransferEntry>> GetStockTransferEntriesOutOfStock(GetStockTransferEntriesOutOfStockRequest request);

    [MustUseReturnValue]
    Response<GetResult<StockTransferEntry>> GetStockTransferEntry(GetStockTransferEntryRequest request);

    [MustUseReturnValue]
    Response<GetStockTransferEntryPagedResult> GetStockTransferEntryPage(GetStockTransferEntryPageRequest request);

    [MustUseReturnValue]
    Response<GetResult<StockTransferOperation>> GetStockTransferOperation(GetStockTransferOperationRequest request);

    /// <summary>
    /// Finds an operation from a stock appendix instead of from its own id, and returns the same
    /// GetResult&lt;StockTransferOperation&gt; shape as GetStockTransferOperation.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<StockTransferOperation>> GetStockTransferOperationByStockAppendix(GetStockTransferOperationByStockAppendixRequest request);

    /// <summary>
    /// Returns a plain IList that pairs stock draft entries with transfer operations, not a paged
    /// or GetResult wrapper.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<StockDraftEntryToTransferOperation>> GetStockTransferOperationIdsByStockDraftEntries(GetStockTransferOperationIdsByStockDraftEntriesRequest request);

    [MustUseReturnValue]
    Response<GetStockTransferOperationPagedResult> GetStockTransferOperationPage(GetStockTransferOperationPageRequest request);

    /// <summary>
    /// Rebook, reject and update return Response&lt;Unit&gt;, which carries no payload, so only the
    /// Response itself reports how the call went.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> RebookStockTransfer(RebookStockTransferCommand command);

    [MustUseReturnValue]
    Response<Unit> RejectStockTransfer(RejectStockTransferCommand command);

    /// <summary>
    /// The plural and single reject forms each return their own result type, so changing one does
    /// not change the other.
    /// </summary>
    [MustUseReturnValue]
    Response<RejectStockTransferEntriesForStockDraftEntriesResult> RejectStockTransferEntriesForStockDraftEntries(RejectStockTransferEntriesForStockDraftEntriesCommand command);

    [MustUseReturnValue]
    Response<RejectStockTransferEntryForStockDraftEntryResult> RejectStockTransferEntryForStockDraftEntry(RejectStockTransferEntryForStockDraftEntryCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateStockTransferEntry(UpdateStockTransferEntryCommand command);
}
