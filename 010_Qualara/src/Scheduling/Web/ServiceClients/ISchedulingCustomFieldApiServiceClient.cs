/*
 * Declares the blocking scheduling custom field contract. Creation returns an int, removal returns
 * a CommandResult with a DeleteResultCode, and update returns only Unit. The reads return IList
 * payloads of IDataField or FieldTypeDescriptor, or a GetResult of EntityUsage.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System.Collections.Generic;

namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface ISchedulingCustomFieldApiServiceClient
	{
		/// <summary>
		/// Returns a plain int in the Response, not the CreateResult that the tag and task state
		/// clients return.
		/// </summary>
		[MustUseReturnValue]
		Response<int> CreateSchedulingCustomField(CreateSchedulingCustomFieldCommand command);

		[MustUseReturnValue]
		Response<IList<IDataField>> GetSchedulingCustomFields(GetSchedulingCustomFieldsRequest request);

		[MustUseReturnValue]
		Response<IList<FieldTypeDescriptor>> GetSchedulingCustomFieldTypes(GetSchedulingCustomFieldTypesRequest request);

		[MustUseReturnValue]
		Response<GetResult<EntityUsage<SchedulingEavFieldUsageKind>>> GetSchedulingEavFieldUsage(
			GetSchedulingEavFieldUsageRequest request);

		[MustUseReturnValue]
		Response<CommandResult<DeleteResultCode>> RemoveSchedulingEavField(RemoveSchedulingEavFieldCommand command);

		[MustUseReturnValue]
		Response<Unit> UpdateSchedulingCustomField(UpdateSchedulingCustomFieldCommand command);
	}
}
