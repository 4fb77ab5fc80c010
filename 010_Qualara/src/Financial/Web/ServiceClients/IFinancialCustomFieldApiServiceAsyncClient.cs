/*
 * Declares the Task-based custom field client, which extends IFinancialCustomFieldApiServiceClient
 * and so also carries its blocking members. It reads custom fields, field type descriptors, EAV
 * fields and EAV field usage. It also creates and updates custom fields and removes EAV fields,
 * and every call returns a Response inside a Task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial interface IFinancialCustomFieldApiServiceAsyncClient : IFinancialCustomFieldApiServiceClient
    {
		[MustUseReturnValue]
        Task<Response<IList<IDataField>>> GetFinancialCustomFieldsAsync(GetFinancialCustomFieldsRequest request);
		[MustUseReturnValue]
        Task<Response<IList<FieldTypeDescriptor>>> GetFinancialCustomFieldTypesAsync(GetFinancialCustomFieldTypesRequest request);
		[MustUseReturnValue]
        Task<Response<IList<EavField>>> GetFinancialEavFieldsAsync(GetFinancialEavFieldsRequest request);
		[MustUseReturnValue]
        Task<Response<GetResult<EntityUsage<FinancialEavFieldUsageKind>>>> GetFinancialEavFieldUsageAsync(GetFinancialEavFieldUsageRequest request);
		[MustUseReturnValue]
        Task<Response<int>> CreateFinancialCustomFieldAsync(CreateFinancialCustomFieldCommand command);
		[MustUseReturnValue]
        Task<Response<Unit>> UpdateFinancialCustomFieldAsync(UpdateFinancialCustomFieldCommand command);
		/// <summary>
		/// Removal nests its DeleteResultCode inside a CommandResult, which is in turn inside the
		/// Response, so callers unwrap two layers to reach the code.
		/// </summary>
		[MustUseReturnValue]
        Task<Response<CommandResult<DeleteResultCode>>> RemoveFinancialEavFieldAsync(RemoveFinancialEavFieldCommand command);
	}
}
