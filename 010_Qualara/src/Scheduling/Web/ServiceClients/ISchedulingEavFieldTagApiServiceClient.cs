/*
 * Declares the blocking EAV field tag contract for scheduling.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.EavFieldTags;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface ISchedulingEavFieldTagApiServiceClient
	{
		/// <summary>
		/// Returns a CreateResult rather than the bare int that the EAV field clients return.
		/// </summary>
		[MustUseReturnValue]
		Response<CreateResult> CreateEavFieldTag(CreateEavFieldTagCommand command);

		[MustUseReturnValue]
		Response<Unit> DeleteEavFieldTag(DeleteEavFieldTagCommand command);

		/// <summary>
		/// A single tag comes back in GetResult and the list comes back in GetListResult, both
		/// inside Response.
		/// </summary>
		[MustUseReturnValue]
		Response<GetResult<EavFieldTag>> GetEavFieldTag(GetEavFieldTagRequest request);

		[MustUseReturnValue]
		Response<GetListResult<EavFieldTag>> GetEavFieldTags(GetEavFieldTagsRequest request);

		[MustUseReturnValue]
		Response<Unit> UpdateEavFieldTag(UpdateEavFieldTagCommand command);
	}
}
