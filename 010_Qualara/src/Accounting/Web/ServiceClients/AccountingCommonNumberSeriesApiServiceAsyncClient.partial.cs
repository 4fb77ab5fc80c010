/*
 * Task-returning number series client layered on the synchronous interface. Its calls fall into
 * three groups: creation and update; lookups of models, the next value and defined levels; and
 * operations that move series definitions between organizational levels, which propagate down,
 * reset the current level or take the base level's series.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.NumberSeries.Commands;
using Qualara.Core.Contract.Api.NumberSeries.Requests;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IAccountingCommonNumberSeriesApiServiceAsyncClient : IAccountingCommonNumberSeriesApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<int>> CreateNumberSeriesAsync(CreateNumberSeriesCommand command);

        [MustUseReturnValue]
        Task<Response<List<NumberSeriesModel>>> GetAllNumberSeriesModelsAsync(GetAllNumberSeriesModelsRequest request);

        /// <summary>
        /// The next value arrives as a plain int inside the Response, the same shape the create
        /// call uses for its result.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<int>> GetNextNumberSeriesValueAsync(GetNextNumberSeriesValueRequest request);

        [MustUseReturnValue]
        Task<Response<DefinedLevelsInfo>> GetNumberSeriesDefinedLevelsAsync(GetNumberSeriesDefinedLevelsRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<ListInheritanceRecordModel<NumberSeriesEntity>>>> GetNumberSeriesEntitiesByOrganizationalUnitAsync(GetNumberSeriesEntitiesByOrganizationalUnitRequest request);

        /// <summary>
        /// This level operation, the two that follow and the update all return Unit, so they carry
        /// no payload beyond the Response.
        /// </summary>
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
