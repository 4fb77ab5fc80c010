/*
 * Adds awaitable versions of the scheduling custom field calls to the synchronous client it
 * extends: create, list fields, list field types, check usage, remove and update. Each call keeps
 * the argument and payload of its blocking twin.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System.Collections.Generic;

namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface ISchedulingCustomFieldApiServiceAsyncClient : ISchedulingCustomFieldApiServiceClient
	{
		[MustUseReturnValue]
		Task<Response<int>> CreateSchedulingCustomFieldAsync(CreateSchedulingCustomFieldCommand command);

		[MustUseReturnValue]
		Task<Response<IList<IDataField>>> GetSchedulingCustomFieldsAsync(GetSchedulingCustomFieldsRequest request);

		[MustUseReturnValue]
		Task<Response<IList<FieldTypeDescriptor>>> GetSchedulingCustomFieldTypesAsync(
			GetSchedulingCustomFieldTypesRequest request);

		/// <summary>
		/// Usage comes back as an EntityUsage keyed by SchedulingEavFieldUsageKind, wrapped in
		/// GetResult.
		/// </summary>
		[MustUseReturnValue]
		Task<Response<GetResult<EntityUsage<SchedulingEavFieldUsageKind>>>> GetSchedulingEavFieldUsageAsync(
			GetSchedulingEavFieldUsageRequest request);

		/// <summary>
		/// Removal yields a CommandResult carrying a DeleteResultCode rather than Unit, so a caller
		/// gets an outcome code back.
		/// </summary>
		[MustUseReturnValue]
		Task<Response<CommandResult<DeleteResultCode>>> RemoveSchedulingEavFieldAsync(
			RemoveSchedulingEavFieldCommand command);

		[MustUseReturnValue]
		Task<Response<Unit>> UpdateSchedulingCustomFieldAsync(UpdateSchedulingCustomFieldCommand command);
	}
}
