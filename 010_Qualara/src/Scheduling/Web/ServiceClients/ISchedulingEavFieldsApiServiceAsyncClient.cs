/*
 * Extends the synchronous EAV fields client with awaitable create, list, list-types and update
 * calls that keep the same arguments and payloads.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;

using System.Collections.Generic;
using Qualara.Core.Contract.Api.EavFields.Api;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface ISchedulingEavFieldsApiServiceAsyncClient : ISchedulingEavFieldsApiServiceClient
	{
		/// <summary>
		/// Yields a bare int inside the Response, while update yields only Unit.
		/// </summary>
		[MustUseReturnValue]
		Task<Response<int>> CreateEavFieldAsync(CreateEavFieldCommand command);

		[MustUseReturnValue]
		Task<Response<IList<IDataField>>> GetEavFieldsAsync(GetEavFieldsRequest request);

		/// <summary>
		/// Returns EavFieldType values, whereas the custom field client's type listing returns
		/// FieldTypeDescriptor.
		/// </summary>
		[MustUseReturnValue]
		Task<Response<IList<EavFieldType>>> GetEavFieldTypesAsync(GetEavFieldTypesRequest request);

		[MustUseReturnValue]
		Task<Response<Unit>> UpdateEavFieldAsync(UpdateEavFieldCommand command);
	}
}
