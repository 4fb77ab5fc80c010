/*
 * Declares nine blocking calls for number series: creating and updating a series, listing all
 * series models, reading the next value, and managing which organizational level defines a series.
 * Creation returns an int, the update and level commands return Unit, and the queries return
 * models, DefinedLevelsInfo or inheritance records.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.NumberSeries.Commands;
using Qualara.Core.Contract.Api.NumberSeries.Requests;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IFinancialNumberSeriesApiServiceClient
{
    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<int> CreateNumberSeries(CreateNumberSeriesCommand command);

    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<List<Core.Contract.Api.NumberSeriesModel>> GetAllNumberSeriesModels(GetAllNumberSeriesModelsRequest request);

    /// <summary>
    /// Takes a request object, not a command, and returns the next series value as an int inside
    /// the Response.
    /// </summary>
    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<int> GetNextNumberSeriesValue(GetNextNumberSeriesValueRequest request);

    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<DefinedLevelsInfo> GetNumberSeriesDefinedLevels(GetNumberSeriesDefinedLevelsRequest request);

    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<GetResult<ListInheritanceRecordModel<Core.Contract.Api.NumberSeriesEntity>>>
        GetNumberSeriesEntitiesByOrganizationalUnit(GetNumberSeriesEntitiesByOrganizationalUnitRequest request);

    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<Unit> PropagateNumberSeriesToChildLevels(PropagateNumberSeriesToChildLevelsCommand command);

    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<Unit> ResetNumberSeriesDefinedOnCurrentLevel(ResetNumberSeriesDefinedOnCurrentLevelCommand command);

    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<Unit> UpdateNumberSeries(UpdateNumberSeriesCommand command);

    /// <summary>
    /// Together with ResetNumberSeriesDefinedOnCurrentLevel and PropagateNumberSeriesToChildLevels,
    /// this forms the set of level commands, all returning Unit.
    /// </summary>
    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<Unit> UseNumberSeriesFromBaseLevel(UseNumberSeriesFromBaseLevelCommand command);
}
