/*
 * Async contract for actor number series, extending IActorNumberSeriesApiServiceClient so
 * implementations supply both forms of its nine operations. Each member takes its sync twin's
 * command or request type and wraps the same Response in a Task. The commands either create a
 * series, returning an int, or change state across organizational levels, returning Unit.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.NumberSeries.Commands;
    using Qualara.Core.Contract.Api.NumberSeries.Requests;
    using Qualara.Core.Contract.Api.OrganizationalUnits;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;


	public interface IActorNumberSeriesApiServiceAsyncClient : IActorNumberSeriesApiServiceClient
	{
        [MustUseReturnValue]
        Task<Response<int>> CreateNumberSeriesAsync(CreateNumberSeriesCommand command);

        [MustUseReturnValue]
        Task<Response<List<NumberSeriesModel>>> GetAllNumberSeriesModelsAsync(GetAllNumberSeriesModelsRequest request);

        /// <summary>
        /// The next value arrives only as the int inside the Response, so discarding the result
        /// loses it.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<int>> GetNextNumberSeriesValueAsync(GetNextNumberSeriesValueRequest request);

        [MustUseReturnValue]
        Task<Response<DefinedLevelsInfo>> GetNumberSeriesDefinedLevelsAsync(GetNumberSeriesDefinedLevelsRequest request);

        /// <summary>
        /// Results for an organizational unit come as one GetResult holding a
        /// ListInheritanceRecordModel of NumberSeriesEntity, not as a flat list.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<ListInheritanceRecordModel<NumberSeriesEntity>>>> GetNumberSeriesEntitiesByOrganizationalUnitAsync(GetNumberSeriesEntitiesByOrganizationalUnitRequest request);


        [MustUseReturnValue]
        Task<Response<Unit>> PropagateNumberSeriesToChildLevelsAsync(PropagateNumberSeriesToChildLevelsCommand command);


        [MustUseReturnValue]
        Task<Response<Unit>> ResetNumberSeriesDefinedOnCurrentLevelAsync(ResetNumberSeriesDefinedOnCurrentLevelCommand command);


        [MustUseReturnValue]
        Task<Response<Unit>> UpdateNumberSeriesAsync(UpdateNumberSeriesCommand command);


        [MustUseReturnValue]
        Task<Response<Unit>> UseNumberSeriesFromBaseLevelAsync(UseNumberSeriesFromBaseLevelCommand command);
    }
}
