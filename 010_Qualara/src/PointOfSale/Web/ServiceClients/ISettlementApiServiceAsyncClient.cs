/*
 * Gives each blocking settlement call a Task-returning twin with the same argument and the same
 * result type. Because the interface inherits ISettlementApiServiceClient, anything that
 * implements it carries both forms. The two interfaces do not list their methods in the same
 * order, so pair the methods by name rather than by position.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Task-based Settlement calls, extending the blocking client; written from the operations of SettlementApiServiceClient.
/// </summary>
public interface ISettlementApiServiceAsyncClient : ISettlementApiServiceClient
{
    /// <summary>
    /// Resolves to a bare int inside the Response rather than a CreateResult.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<int>> CreateSettlementAsync(CreateSettlementCommand command);

    /// <summary>
    /// The DiscardSettlementResultCode sits directly in the Response, not inside a CommandResult as
    /// in the restart, retry and update calls below.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<DiscardSettlementResultCode>> DiscardSettlementAsync(DiscardSettlementCommand command);

    [MustUseReturnValue]
    Task<Response<bool>> GetIsUnsettledItemsExistsAsync(GetIsUnsettledItemsExistsRequest request);

    /// <summary>
    /// Awaits a ResponseList rather than a Response; each item pairs an int key with its
    /// Settlement.
    /// </summary>
    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, Settlement>>> GetProblemSettlementsAsync(GetProblemSettlementsRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<SettlementAccountingFlowRelation>>> GetSettlementAccountingFlowRelationAsync(GetSettlementAccountingFlowRelationRequest request);

    /// <summary>
    /// Both page calls resolve to their own page result types instead of a GetResult.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<SettlementAccountingFlowRelationPageResult>> GetSettlementAccountingFlowRelationPageAsync(GetSettlementAccountingFlowRelationPageRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<Settlement>>> GetSettlementAsync(GetSettlementRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<Settlement>>> GetSettlementByIdentifierAsync(GetSettlementByIdentifierRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<SettlementModel>>> GetSettlementModelAsync(GetSettlementModelRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<SettlementPrecondition>>> GetSettlementPreconditionAsync(GetSettlementPreconditionRequest request);

    [MustUseReturnValue]
    Task<Response<SettlementPagedResult>> GetSettlementsPageAsync(GetSettlementsPageRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> LinkSettlementItemsAsync(LinkSettlementItemsCommand command);

    /// <summary>
    /// Perform, rebook, reprint and the report email each resolve to a result type of their own.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<PerformSettlementResult>> PerformSettlementAsync(PerformSettlementCommand command);

    [MustUseReturnValue]
    Task<Response<RebookSettlementResult>> RebookSettlementAsync(RebookSettlementCommand command);

    [MustUseReturnValue]
    Task<Response<ReprintSettlementCardReaderStatusEntriesResult>> ReprintSettlementCardReaderStatusEntriesAsync(ReprintSettlementCardReaderStatusEntriesCommand command);

    /// <summary>
    /// Restart, both retries and update wrap their result codes in CommandResult, and each has its
    /// own code type.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<CommandResult<RestartSettlementProcessingResultCode>>> RestartSettlementProcessingAsync(RestartSettlementProcessingCommand command);

    [MustUseReturnValue]
    Task<Response<CommandResult<RetryMainSettlementAccountingFlowProcessingResultCode>>> RetryMainSettlementAccountingFlowProcessingAsync(RetryMainSettlementAccountingFlowProcessingCommand command);

    [MustUseReturnValue]
    Task<Response<CommandResult<RetrySettlementBookingResultCode>>> RetrySettlementBookingAsync(RetrySettlementBookingCommand command);

    [MustUseReturnValue]
    Task<Response<SendSettlementEmailResult>> SendSettlementReportEmailAsync(SendSettlementReportEmailCommand command);

    [MustUseReturnValue]
    Task<Response<CommandResult<UpdateSettlementResultCode>>> UpdateSettlementAsync(UpdateSettlementCommand command);
}
