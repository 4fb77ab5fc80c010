/*
 * Declares the task-returning form of the number series client, and by inheriting
 * IPointOfSaleNumberSeriesApiServiceClient it also carries every blocking counterpart, so an
 * implementer must supply both forms and a caller holding this type may use either. Each method
 * here pairs with a blocking one that takes the same argument type and wraps its Response in a
 * Task. Commands that only change state resolve to Response<Unit>, while creation and next-value
 * lookups yield an int.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.NumberSeries.Commands;
using Qualara.Core.Contract.Api.NumberSeries.Requests;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IPointOfSaleNumberSeriesApiServiceAsyncClient : IPointOfSaleNumberSeriesApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<int>> CreateNumberSeriesAsync(CreateNumberSeriesCommand command);

    [MustUseReturnValue]
    Task<Response<List<NumberSeriesModel>>> GetAllNumberSeriesModelsAsync(GetAllNumberSeriesModelsRequest request);

    [MustUseReturnValue]
    Task<Response<int>> GetNextNumberSeriesValueAsync(GetNextNumberSeriesValueRequest request);

    [MustUseReturnValue]
    Task<Response<DefinedLevelsInfo>> GetNumberSeriesDefinedLevelsAsync(GetNumberSeriesDefinedLevelsRequest request);

    /// <summary>
    /// Unlike GetAllNumberSeriesModelsAsync, which yields a plain list of NumberSeriesModel, this
    /// wraps NumberSeriesEntity items in a ListInheritanceRecordModel inside a GetResult.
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
