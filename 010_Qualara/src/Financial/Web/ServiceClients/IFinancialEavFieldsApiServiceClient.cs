/*
 * Declares blocking calls for EAV fields: a create that returns an int in the Response, listing of
 * fields as IDataField, listing of EavFieldType values, and an update that returns Unit.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.EavFields.Api;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IFinancialEavFieldsApiServiceClient
{
    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<int> CreateEavField(CreateEavFieldCommand command);

    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<IList<IDataField>> GetEavFields(GetEavFieldsRequest request);

    /// <summary>
    /// Field types come back as EavFieldType here, whereas the custom field client returns
    /// FieldTypeDescriptor for its types.
    /// </summary>
    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<IList<EavFieldType>> GetEavFieldTypes(GetEavFieldTypesRequest request);

    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<Unit> UpdateEavField(UpdateEavFieldCommand command);
}
