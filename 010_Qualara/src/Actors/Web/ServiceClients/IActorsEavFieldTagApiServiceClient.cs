/*
 * Synchronous contract for field tags. It creates, deletes, reads and updates tags, returning a
 * CreateResult on create and Unit on delete and update.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.EavFieldTags;
using Qualara.Core.Contract.Api.EavFields.Entities;

namespace Qualara.Actors.Web.ServiceClients;

public interface IActorsEavFieldTagApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateEavFieldTag(CreateEavFieldTagCommand command);

    [MustUseReturnValue]
    Response<Unit> DeleteEavFieldTag(DeleteEavFieldTagCommand command);

    [MustUseReturnValue]
    Response<GetResult<EavFieldTag>> GetEavFieldTag(GetEavFieldTagRequest request);

    /// <summary>
    /// Returns a GetListResult of EavFieldTag, a different wrapper from the GetResult of the single
    /// read above.
    /// </summary>
    [MustUseReturnValue]
    Response<GetListResult<EavFieldTag>> GetEavFieldTags(GetEavFieldTagsRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateEavFieldTag(UpdateEavFieldTagCommand command);
}
