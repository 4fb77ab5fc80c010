/*
 * Extends the synchronous number series client with Task-returning versions of all nine of its
 * calls, sharing command and request types from the core NumberSeries contract. Several of these
 * calls deal with organizational levels. One reports which levels define a series, and one returns
 * series entities per organizational unit wrapped in ListInheritanceRecordModel. Three commands
 * propagate a series to child levels, reset the series defined on the current level, or switch to
 * the series from the base level.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.NumberSeries.Commands;
using Qualara.Core.Contract.Api.NumberSeries.Requests;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IFinancialNumberSeriesApiServiceAsyncClient : IFinancialNumberSeriesApiServiceClient
{
    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<int>> CreateNumberSeriesAsync(CreateNumberSeriesCommand command);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<List<Core.Contract.Api.NumberSeriesModel>>> GetAllNumberSeriesModelsAsync(
        GetAllNumberSeriesModelsRequest request);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<int>> GetNextNumberSeriesValueAsync(GetNextNumberSeriesValueRequest request);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<DefinedLevelsInfo>> GetNumberSeriesDefinedLevelsAsync(GetNumberSeriesDefinedLevelsRequest request);

    /// <summary>
    /// The payload is nested three deep: a Response, holding a GetResult, holding a
    /// ListInheritanceRecordModel of NumberSeriesEntity.
    /// </summary>
    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<GetResult<ListInheritanceRecordModel<Core.Contract.Api.NumberSeriesEntity>>>>
        GetNumberSeriesEntitiesByOrganizationalUnitAsync(GetNumberSeriesEntitiesByOrganizationalUnitRequest request);

    /// <summary>
    /// This level command and the others below return Unit, so success or failure is carried only
    /// by the Response.
    /// </summary>
    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<Unit>> PropagateNumberSeriesToChildLevelsAsync(PropagateNumberSeriesToChildLevelsCommand command);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<Unit>> ResetNumberSeriesDefinedOnCurrentLevelAsync(ResetNumberSeriesDefinedOnCurrentLevelCommand command);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<Unit>> UpdateNumberSeriesAsync(UpdateNumberSeriesCommand command);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<Unit>> UseNumberSeriesFromBaseLevelAsync(UseNumberSeriesFromBaseLevelCommand command);
}
