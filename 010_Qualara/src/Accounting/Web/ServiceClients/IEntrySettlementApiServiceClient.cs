/*
 * Defines the synchronous client contract for entry settlement. Lookups take request objects and
 * the three Perform operations take command objects. Every method carries MustUseReturnValue and
 * hands its outcome back inside a Response wrapper rather than as a bare value.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IEntrySettlementApiServiceClient
{
    [MustUseReturnValue]
    Response<CheckSettlementsExistForActorsResult> CheckSettlementsExistForActors( CheckSettlementsExistForActorsRequest request );

    [MustUseReturnValue]
    Response<DeletedEntrySettlementRelationsPage> GetDeletedEntrySettlementRelationsPage( GetDeletedEntrySettlementRelationsPageRequest request );

    [MustUseReturnValue]
    Response<GetResult<IList<EntrySettlementRelation>>> GetEntrySettlementRelationsForActor( GetEntrySettlementRelationsForActorRequest request );

    [MustUseReturnValue]
    Response<GetListResult<EntrySettlementRelation>> GetEntrySettlementRelationsForEntries( GetEntrySettlementRelationsForEntriesRequest request );

    [MustUseReturnValue]
    Response<GetResult<IList<EntrySettlementRelation>>> GetEntrySettlementRelationsForEntry( GetEntrySettlementRelationsForEntryRequest request );

    /// <summary>
    /// The payload is a list of KeyedResult items, each pairing an AppendixSettlementKey with an
    /// AppendixSettlementState, so each state is read together with its key.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<KeyedResult<AppendixSettlementKey, AppendixSettlementState>>> GetSettlementStateForAppendices( GetSettlementStateForAppendicesRequest request );

    /// <summary>
    /// Response&lt;Unit&gt; carries no result data, so the Response wrapper itself is all the
    /// caller gets back from this command.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> PerformAppendixInternalSettlements( PerformAppendixInternalSettlementsCommand command );

    [MustUseReturnValue]
    Response<PerformAutomaticSettlementResult> PerformAutomaticSettlement( PerformAutomaticSettlementCommand command );

    [MustUseReturnValue]
    Response<PerformEntriesSettlementResult> PerformEntriesSettlement( PerformEntriesSettlementCommand command );
}
