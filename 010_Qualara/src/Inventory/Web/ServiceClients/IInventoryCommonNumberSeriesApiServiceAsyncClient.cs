/*
 * Extends the synchronous inventory number series contract with Task-returning forms of all nine
 * of its members. It covers creating a series, which yields an int, listing models, fetching the
 * next value, reading defined levels, reading entities for an organizational unit, and updating.
 * It also has three level commands: propagate to child levels, reset on the current level, and use
 * from the base level.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.NumberSeries.Requests;
using Qualara.Core.Contract.Api.NumberSeries.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IInventoryCommonNumberSeriesApiServiceAsyncClient : IInventoryCommonNumberSeriesApiServiceClient
{
    [MustUseReturnValue] Task<Response<int>> CreateNumberSeriesAsync(CreateNumberSeriesCommand command);
    [MustUseReturnValue] Task<Response<List<NumberSeriesModel>>> GetAllNumberSeriesModelsAsync(GetAllNumberSeriesModelsRequest request);
    /// <summary>
    /// The next value comes back as a plain int inside Response.
    /// </summary>
    [MustUseReturnValue] Task<Response<int>> GetNextNumberSeriesValueAsync(GetNextNumberSeriesValueRequest request);
    [MustUseReturnValue] Task<Response<DefinedLevelsInfo>> GetNumberSeriesDefinedLevelsAsync(GetNumberSeriesDefinedLevelsRequest request);
    /// <summary>
    /// The entities come wrapped three deep: Response, then GetResult, then
    /// ListInheritanceRecordModel of NumberSeriesEntity.
    /// </summary>
    [MustUseReturnValue] Task<Response<GetResult<ListInheritanceRecordModel<NumberSeriesEntity>>>> GetNumberSeriesEntitiesByOrganizationalUnitAsync(GetNumberSeriesEntitiesByOrganizationalUnitRequest request);
    /// <summary>
    /// This and the following three commands return Response&lt;Unit&gt;, so they carry no data
    /// payload.
    /// </summary>
    [MustUseReturnValue] Task<Response<Unit>> PropagateNumberSeriesToChildLevelsAsync(PropagateNumberSeriesToChildLevelsCommand command);
    [MustUseReturnValue] Task<Response<Unit>> ResetNumberSeriesDefinedOnCurrentLevelAsync(ResetNumberSeriesDefinedOnCurrentLevelCommand command);
    [MustUseReturnValue] Task<Response<Unit>> UpdateNumberSeriesAsync(UpdateNumberSeriesCommand command);
    [MustUseReturnValue] Task<Response<Unit>> UseNumberSeriesFromBaseLevelAsync(UseNumberSeriesFromBaseLevelCommand command);
}
