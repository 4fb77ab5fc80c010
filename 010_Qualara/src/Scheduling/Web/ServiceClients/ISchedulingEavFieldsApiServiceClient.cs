/*
 * Declares the blocking EAV field contract for scheduling. Create returns an int, and update
 * returns Unit. The two reads return IList payloads of IDataField and of EavFieldType.
 */
using Qualara.Core.Contract.Api.Attributes;

using System.Collections.Generic;
using Qualara.Core.Contract.Api.EavFields.Api;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface ISchedulingEavFieldsApiServiceClient
	{
		[MustUseReturnValue]
		Response<int> CreateEavField(CreateEavFieldCommand command);

		/// <summary>
		/// Shares its IList&lt;IDataField&gt; payload with GetSchedulingCustomFields but takes a
		/// GetEavFieldsRequest.
		/// </summary>
		[MustUseReturnValue]
		Response<IList<IDataField>> GetEavFields(GetEavFieldsRequest request);

		[MustUseReturnValue]
		Response<IList<EavFieldType>> GetEavFieldTypes(GetEavFieldTypesRequest request);

		[MustUseReturnValue]
		Response<Unit> UpdateEavField(UpdateEavFieldCommand command);
	}
}
