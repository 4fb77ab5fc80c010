/*
 * Declares the blocking contract for custom fields and EAV fields of the Financial area: creating,
 * listing, typing, updating and removing them, and querying their usage. Each call takes one
 * command or request object and returns its outcome inside a Response. The payload type differs
 * per call: an int for creation, lists for the queries, a GetResult of EntityUsage for usage, a
 * CommandResult for removal, and Unit for update.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Financial.Web.ServiceClients;

public interface IFinancialCustomFieldApiServiceClient
{
    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<int> CreateFinancialCustomField(CreateFinancialCustomFieldCommand command);

    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<IList<Core.Contract.Api.EavFields.Entities.IDataField>> GetFinancialCustomFields(
        GetFinancialCustomFieldsRequest request);

    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<IList<Core.Contract.Api.EavFields.Entities.FieldTypeDescriptor>> GetFinancialCustomFieldTypes(
        GetFinancialCustomFieldTypesRequest request);

    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<IList<Core.Contract.Api.EavFields.Entities.EavField>> GetFinancialEavFields(GetFinancialEavFieldsRequest request);

    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.GetResult<Core.Contract.Api.EntityUsage<FinancialEavFieldUsageKind>>> GetFinancialEavFieldUsage(
        GetFinancialEavFieldUsageRequest request);

    /// <summary>
    /// Removal puts a DeleteResultCode inside a CommandResult, which sits inside the Response, so
    /// there are two layers of result to inspect.
    /// </summary>
    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>> RemoveFinancialEavField(
        RemoveFinancialEavFieldCommand command);

    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit> UpdateFinancialCustomField(UpdateFinancialCustomFieldCommand command);
}
