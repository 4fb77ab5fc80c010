/*
 * Synchronous contract for actor number series: create one, list all models, draw the next value,
 * inspect defined levels, read entities for an organizational unit, and change where a series is
 * defined. Four of the nine members (propagate, reset, update and use-from-base-level) return
 * Response<Unit>, so only the wrapper reports their outcome.
 */
using System.Collections.Generic;

namespace Qualara.Actors.Web.ServiceClients
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.NumberSeries.Commands;
    using Qualara.Core.Contract.Api.NumberSeries.Requests;
    using Qualara.Core.Contract.Api.OrganizationalUnits;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;


	public interface IActorNumberSeriesApiServiceClient
	{
        [MustUseReturnValue]
        Response<int> CreateNumberSeries(CreateNumberSeriesCommand command);

        [MustUseReturnValue]
        Response<List<NumberSeriesModel>> GetAllNumberSeriesModels(GetAllNumberSeriesModelsRequest request);

        [MustUseReturnValue]
        Response<int> GetNextNumberSeriesValue(GetNextNumberSeriesValueRequest request);

        [MustUseReturnValue]
        Response<DefinedLevelsInfo> GetNumberSeriesDefinedLevels(GetNumberSeriesDefinedLevelsRequest request);


        [MustUseReturnValue]
        Response<GetResult<ListInheritanceRecordModel<NumberSeriesEntity>>> GetNumberSeriesEntitiesByOrganizationalUnit(GetNumberSeriesEntitiesByOrganizationalUnitRequest request);


        /// <summary>
        /// Propagate, reset and use-from-base-level each take their own command type, so the kind
        /// of level change is chosen by which method is called rather than by a field on a shared
        /// command.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> PropagateNumberSeriesToChildLevels(PropagateNumberSeriesToChildLevelsCommand command);


        [MustUseReturnValue]
        Response<Unit> ResetNumberSeriesDefinedOnCurrentLevel(ResetNumberSeriesDefinedOnCurrentLevelCommand command);


        [MustUseReturnValue]
        Response<Unit> UpdateNumberSeries(UpdateNumberSeriesCommand command);

        [MustUseReturnValue]
        Response<Unit> UseNumberSeriesFromBaseLevel(UseNumberSeriesFromBaseLevelCommand command);
    }
}
