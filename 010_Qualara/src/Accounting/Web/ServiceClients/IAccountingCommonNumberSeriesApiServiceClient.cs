/*
 * Synchronous number series client: each call takes one command or request and returns a Response.
 * The creation and next-value calls return an int and the model list returns a List of
 * NumberSeriesModel. The propagate, reset and use-from-base level operations return Unit, as does
 * the update.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.NumberSeries.Commands;
using Qualara.Core.Contract.Api.NumberSeries.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public partial interface IAccountingCommonNumberSeriesApiServiceClient
    {
        [MustUseReturnValue]
        Response<int> CreateNumberSeries(
            CreateNumberSeriesCommand command);

        /// <summary>
        /// Returns a concrete List of NumberSeriesModel rather than an IList.
        /// </summary>
        [MustUseReturnValue]
        Response<List<NumberSeriesModel>> GetAllNumberSeriesModels(
            GetAllNumberSeriesModelsRequest request);

        [MustUseReturnValue]
        Response<int> GetNextNumberSeriesValue(
            GetNextNumberSeriesValueRequest request);

        [MustUseReturnValue]
        Response<DefinedLevelsInfo> GetNumberSeriesDefinedLevels(
            GetNumberSeriesDefinedLevelsRequest request);

        /// <summary>
        /// The per-unit lookup wraps a ListInheritanceRecordModel of NumberSeriesEntity in
        /// GetResult, and it is the only call in this interface that uses GetResult.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<ListInheritanceRecordModel<NumberSeriesEntity>>> GetNumberSeriesEntitiesByOrganizationalUnit(
            GetNumberSeriesEntitiesByOrganizationalUnitRequest request);

        [MustUseReturnValue]
        Response<Unit> PropagateNumberSeriesToChildLevels(
            PropagateNumberSeriesToChildLevelsCommand command);

        [MustUseReturnValue]
        Response<Unit> ResetNumberSeriesDefinedOnCurrentLevel(
            ResetNumberSeriesDefinedOnCurrentLevelCommand command);

        [MustUseReturnValue]
        Response<Unit> UpdateNumberSeries(
            UpdateNumberSeriesCommand command);

        [MustUseReturnValue]
        Response<Unit> UseNumberSeriesFromBaseLevel(
            UseNumberSeriesFromBaseLevelCommand command);
    }
}
