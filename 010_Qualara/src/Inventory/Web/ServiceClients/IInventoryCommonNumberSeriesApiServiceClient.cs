/*
 * Synchronous number series operations for inventory. They create a series, list models, fetch the
 * next value, read defined levels and entities per organizational unit, and update a series. They
 * also propagate to child levels, reset the current level, or use the base level's series.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.NumberSeries.Requests;
using Qualara.Core.Contract.Api.NumberSeries.Commands;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IInventoryCommonNumberSeriesApiServiceClient
{
    [MustUseReturnValue] Response<int> CreateNumberSeries(CreateNumberSeriesCommand command);
    [MustUseReturnValue] Response<List<NumberSeriesModel>> GetAllNumberSeriesModels(GetAllNumberSeriesModelsRequest request);
    /// <summary>
    /// Returns the next value as a bare int inside Response.
    /// </summary>
    [MustUseReturnValue] Response<int> GetNextNumberSeriesValue(GetNextNumberSeriesValueRequest request);
    [MustUseReturnValue] Response<DefinedLevelsInfo> GetNumberSeriesDefinedLevels(GetNumberSeriesDefinedLevelsRequest request);
    /// <summary>
    /// Unwrapping takes three steps: Response, then GetResult, then ListInheritanceRecordModel
    /// holding NumberSeriesEntity items.
    /// </summary>
    [MustUseReturnValue] Response<GetResult<ListInheritanceRecordModel<NumberSeriesEntity>>> GetNumberSeriesEntitiesByOrganizationalUnit(GetNumberSeriesEntitiesByOrganizationalUnitRequest request);
    [MustUseReturnValue] Response<Unit> PropagateNumberSeriesToChildLevels(PropagateNumberSeriesToChildLevelsCommand command);
    [MustUseReturnValue] Response<Unit> ResetNumberSeriesDefinedOnCurrentLevel(ResetNumberSeriesDefinedOnCurrentLevelCommand command);
    [MustUseReturnValue] Response<Unit> UpdateNumberSeries(UpdateNumberSeriesCommand command);
    [MustUseReturnValue] Response<Unit> UseNumberSeriesFromBaseLevel(UseNumberSeriesFromBaseLevelCommand command);
}
