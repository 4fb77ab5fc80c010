/*
 * Declares the Task-returning client contract for entry settlement calls and inherits the
 * synchronous contract, so any implementer must supply both a blocking and an asynchronous form of
 * each call. Each async method takes the same request or command type as its synchronous twin and
 * wraps the same Response payload in a Task. Callers can therefore move between the two forms
 * without changing how they read results.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IEntrySettlementApiServiceAsyncClient : IEntrySettlementApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CheckSettlementsExistForActorsResult>>
        CheckSettlementsExistForActorsAsync( CheckSettlementsExistForActorsRequest request );

    [MustUseReturnValue]
    Task<Response<DeletedEntrySettlementRelationsPage>> GetDeletedEntrySettlementRelationsPageAsync(
        GetDeletedEntrySettlementRelationsPageRequest request );

    [MustUseReturnValue]
    Task<Response<GetResult<IList<EntrySettlementRelation>>>> GetEntrySettlementRelationsForActorAsync(
        GetEntrySettlementRelationsForActorRequest request );

    /// <summary>
    /// Unlike the single-entry and per-actor lookups, which return GetResult over an IList, this
    /// multi-entry lookup returns GetListResult. A caller that reads both shapes needs separate
    /// handling for each.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetListResult<EntrySettlementRelation>>> GetEntrySettlementRelationsForEntriesAsync(
        GetEntrySettlementRelationsForEntriesRequest request );

    [MustUseReturnValue]
    Task<Response<GetResult<IList<EntrySettlementRelation>>>> GetEntrySettlementRelationsForEntryAsync(
        GetEntrySettlementRelationsForEntryRequest request );

    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<AppendixSettlementKey, AppendixSettlementState>>>>
        GetSettlementStateForAppendicesAsync( GetSettlementStateForAppendicesRequest request );

    [MustUseReturnValue]
    Task<Response<Unit>> PerformAppendixInternalSettlementsAsync(
        PerformAppendixInternalSettlementsCommand command );

    [MustUseReturnValue]
    Task<Response<PerformAutomaticSettlementResult>> PerformAutomaticSettlementAsync(
        PerformAutomaticSettlementCommand command );

    [MustUseReturnValue]
    Task<Response<PerformEntriesSettlementResult>> PerformEntriesSettlementAsync(
        PerformEntriesSettlementCommand command );
}
