/*
 * Defines the blocking number series contract: creating and updating a series, listing all models,
 * fetching the next value, reporting defined levels, listing entities for an organizational unit,
 * and propagating, resetting or taking values from the base level. Every member is marked
 * MustUseReturnValue and returns a Response, and the async client interface inherits all of them.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.NumberSeries.Commands;
using Qualara.Core.Contract.Api.NumberSeries.Requests;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IPointOfSaleNumberSeriesApiServiceClient
{
    [MustUseReturnValue]
    Response<int> CreateNumberSeries(CreateNumberSeriesCommand command);

    [MustUseReturnValue]
    Response<List<NumberSeriesModel>> GetAllNumberSeriesModels(GetAllNumberSeriesModelsRequest request);

    /// <summary>
    /// Returns the next value as an int in the Response, the same payload type that
    /// CreateNumberSeries uses.
    /// </summary>
    [MustUseReturnValue]
    Response<int> GetNextNumberSeriesValue(GetNextNumberSeriesValueRequest request);

    [MustUseReturnValue]
    Response<DefinedLevelsInfo> GetNumberSeriesDefinedLevels(GetNumberSeriesDefinedLevelsRequest request);

    [MustUseReturnValue]
    Response<GetResult<ListInheritanceRecordModel<NumberSeriesEntity>>> GetNumberSeriesEntitiesByOrganizationalUnit(GetNumberSeriesEntitiesByOrganizationalUnitRequest request);

    [MustUseReturnValue]
    Response<Unit> PropagateNumberSeriesToChildLevels(PropagateNumberSeriesToChildLevelsCommand command);

    [MustUseReturnValue]
    Response<Unit> ResetNumberSeriesDefinedOnCurrentLevel(ResetNumberSeriesDefinedOnCurrentLevelCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateNumberSeries(UpdateNumberSeriesCommand command);

    [MustUseReturnValue]
    Response<Unit> UseNumberSeriesFromBaseLevel(UseNumberSeriesFromBaseLevelCommand command);
}
