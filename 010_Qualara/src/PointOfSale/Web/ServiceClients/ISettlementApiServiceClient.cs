/*
 * Declares the blocking settlement calls: create, discard, perform, rebook, link items, update,
 * restart or retry processing and booking, reprint card reader status entries and send report
 * emails, plus reads of settlements, preconditions, models, accounting flow relations and pages.
 * Changes take commands and reads take requests. Each result comes back in a Response, apart from
 * the problem settlements, which come back in a ResponseList, and each method is marked
 * MustUseReturnValue.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Blocking Settlement calls; written from the operations of SettlementApiServiceClient, which ModuleInit registers under this name.
/// </summary>
public interface ISettlementApiServiceClient
{
    [MustUseReturnValue]
    Response<int> CreateSettlement(CreateSettlementCommand command);

    [MustUseReturnValue]
    Response<DiscardSettlementResultCode> DiscardSettlement(DiscardSettlementCommand command);

    /// <summary>
    /// Answers with a plain bool in the Response, with no GetResult wrapper.
    /// </summary>
    [MustUseReturnValue]
    Response<bool> GetIsUnsettledItemsExists(GetIsUnsettledItemsExistsRequest request);

    [MustUseReturnValue]
    ResponseList<KeyedResult<int, Settlement>> GetProblemSettlements(GetProblemSettlementsRequest request);

    /// <summary>
    /// GetSettlement and GetSettlementByIdentifier take different requests but both return a
    /// GetResult of Settlement, so code that expects one settlement can take either result.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<Settlement>> GetSettlement(GetSettlementRequest request);

    [MustUseReturnValue]
    Response<GetResult<SettlementAccountingFlowRelation>> GetSettlementAccountingFlowRelation(GetSettlementAccountingFlowRelationRequest request);

    [MustUseReturnValue]
    Response<SettlementAccountingFlowRelationPageResult> GetSettlementAccountingFlowRelationPage(GetSettlementAccountingFlowRelationPageRequest request);

    [MustUseReturnValue]
    Response<GetResult<Settlement>> GetSettlementByIdentifier(GetSettlementByIdentifierRequest request);

    /// <summary>
    /// The model and precondition lookups carry their own types inside GetResult rather than a
    /// Settlement.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<SettlementModel>> GetSettlementModel(GetSettlementModelRequest request);

    [MustUseReturnValue]
    Response<GetResult<SettlementPrecondition>> GetSettlementPrecondition(GetSettlementPreconditionRequest request);

    [MustUseReturnValue]
    Response<SettlementPagedResult> GetSettlementsPage(GetSettlementsPageRequest request);

    /// <summary>
    /// Linking items returns Unit, so no value comes back inside the Response.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> LinkSettlementItems(LinkSettlementItemsCommand command);

    [MustUseReturnValue]
    Response<PerformSettlementResult> PerformSettlement(PerformSettlementCommand command);

    [MustUseReturnValue]
    Response<RebookSettlementResult> RebookSettlement(RebookSettlementCommand command);

    [MustUseReturnValue]
    Response<ReprintSettlementCardReaderStatusEntriesResult> ReprintSettlementCardReaderStatusEntries(ReprintSettlementCardReaderStatusEntriesCommand command);

    /// <summary>
    /// This call, the two retries below and UpdateSettlement each put their own result code type
    /// inside a CommandResult, unlike DiscardSettlement, which returns its code without that
    /// wrapper.
    /// </summary>
    [MustUseReturnValue]
    Response<CommandResult<RestartSettlementProcessingResultCode>> RestartSettlementProcessing(RestartSettlementProcessingCommand command);

    [MustUseReturnValue]
    Response<CommandResult<RetryMainSettlementAccountingFlowProcessingResultCode>> RetryMainSettlementAccountingFlowProcessing(RetryMainSettlementAccountingFlowProcessingCommand command);

    [MustUseReturnValue]
    Response<CommandResult<RetrySettlementBookingResultCode>> RetrySettlementBooking(RetrySettlementBookingCommand command);

    [MustUseReturnValue]
    Response<SendSettlementEmailResult> SendSettlementReportEmail(SendSettlementReportEmailCommand command);

    [MustUseReturnValue]
    Response<CommandResult<UpdateSettlementResultCode>> UpdateSettlement(UpdateSettlementCommand command);
}
