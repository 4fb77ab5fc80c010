/*
 * Declares the limits client. Its commands create, delete and update a limit, order limits on a
 * level, copy limit state to child levels and change a limit's level relation. Its queries fetch
 * one limit, list a level's limits and check whether a system name is unique. The async interface
 * extends the blocking one and repeats each member as a Task-returning ...Async call with the same
 * argument, so its implementers must supply both.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface ILimitApiServiceClient
{
    // Commands

    [MustUseReturnValue]
    Response<int> CreateLimit( CreateLimitCommand command );

    /// <summary>
    /// Apart from CreateLimit, which returns a bare int, every command in this interface returns
    /// Unit.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> DeleteLimit( DeleteLimitCommand command );

    [MustUseReturnValue]
    Response<Unit> UpdateLimit( UpdateLimitCommand command );

    [MustUseReturnValue]
    Response<Unit> OrderLimitsOnLevel( OrderLimitsOnLevelCommand command );

    [MustUseReturnValue]
    Response<Unit> CopyLimitsStateOnChildLevels( CopyLimitsStateOnChildLevelsCommand command );

    [MustUseReturnValue]
    Response<Unit> ChangeLimitLevelRelation( ChangeLimitLevelRelationCommand command );

    // Queries

    [MustUseReturnValue]
    Response<GetResult<Limit>> GetLimit( GetLimitRequest request );

    [MustUseReturnValue]
    Response<IReadOnlyList<Limit>> GetLimitsForLevel( GetLimitsForLevelRequest request );

    /// <summary>
    /// The uniqueness check is a separate call from CreateLimit and UpdateLimit, so nothing in this
    /// interface ties its answer to a later write.
    /// </summary>
    [MustUseReturnValue]
    Response<bool> IsLimitSystemNameUnique( IsLimitSystemNameUniqueRequest request );
}

public interface ILimitApiServiceAsyncClient : ILimitApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<int>> CreateLimitAsync( CreateLimitCommand command );

    [MustUseReturnValue]
    Task<Response<Unit>> DeleteLimitAsync( DeleteLimitCommand command );

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateLimitAsync( UpdateLimitCommand command );

    [MustUseReturnValue]
    Task<Response<Unit>> OrderLimitsOnLevelAsync( OrderLimitsOnLevelCommand command );

    [MustUseReturnValue]
    Task<Response<Unit>> CopyLimitsStateOnChildLevelsAsync( CopyLimitsStateOnChildLevelsCommand command );

    [MustUseReturnValue]
    Task<Response<Unit>> ChangeLimitLevelRelationAsync( ChangeLimitLevelRelationCommand command );

    [MustUseReturnValue]
    Task<Response<GetResult<Limit>>> GetLimitAsync( GetLimitRequest request );

    [MustUseReturnValue]
    Task<Response<IReadOnlyList<Limit>>> GetLimitsForLevelAsync( GetLimitsForLevelRequest request );

    [MustUseReturnValue]
    Task<Response<bool>> IsLimitSystemNameUniqueAsync( IsLimitSystemNameUniqueRequest request );
}
