/*
 * Synchronous contract to create, list and update fields and to list field types.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.EavFields.Api;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorsEavFieldsApiServiceClient
{
    [MustUseReturnValue]
    Response<int> CreateEavField(CreateEavFieldCommand command);

    /// <summary>
    /// Returns fields through the IDataField interface rather than a concrete class.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<IDataField>> GetEavFields(GetEavFieldsRequest request);

    [MustUseReturnValue]
    Response<IList<EavFieldType>> GetEavFieldTypes(GetEavFieldTypesRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateEavField(UpdateEavFieldCommand command);
}
