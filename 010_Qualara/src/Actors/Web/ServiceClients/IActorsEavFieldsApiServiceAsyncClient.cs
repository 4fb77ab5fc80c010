/*
 * Async form of the field contract, inheriting its synchronous methods. CreateEavField returns an
 * int. The field read returns IDataField items and the type read returns EavFieldType items, each
 * as an IList in a Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.EavFields.Api;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorsEavFieldsApiServiceAsyncClient : IActorsEavFieldsApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<int>> CreateEavFieldAsync(CreateEavFieldCommand command);

    [MustUseReturnValue]
    Task<Response<IList<IDataField>>> GetEavFieldsAsync(GetEavFieldsRequest request);

    [MustUseReturnValue]
    Task<Response<IList<EavFieldType>>> GetEavFieldTypesAsync(GetEavFieldTypesRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateEavFieldAsync(UpdateEavFieldCommand command);
}
