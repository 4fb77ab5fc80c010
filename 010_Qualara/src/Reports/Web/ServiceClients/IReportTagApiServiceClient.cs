/*
 * Declares the blocking calls for report tags: creating, deleting and updating tags, reading a
 * single tag or one by system name, listing tags, and reading tag preference levels and models.
 * Each call takes one request or command object and returns a Response wrapper. The
 * MustUseReturnValue marker asks callers not to discard that wrapper.
 */
#nullable enable

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Reports.Web.ServiceClients
{
    public interface IReportTagApiServiceClient
    {
        [PublicAPI, MustUseReturnValue]
        Response<CreateTagResult> CreateReportTag(CreateReportTagCommand command);
        [PublicAPI, MustUseReturnValue]
        Response<DeleteTagResultKind> DeleteReportTag(DeleteReportTagCommand command);
        [PublicAPI, MustUseReturnValue]
        Response<IList<Tag>> GetAllTags(GetAllTagsRequest request);
        [PublicAPI, MustUseReturnValue]
        Response<IList<KeyedResult<int,ReportTagDescriptor>>> GetReportTagDescriptors(GetReportTagDescriptorsRequest request);
        [PublicAPI, MustUseReturnValue]
        Response<GetResult<Tag>> GetTag(GetTagRequest request);
        [PublicAPI, MustUseReturnValue]
        Response<GetResult<Tag>> GetTagBySystemName(GetTagBySystemNameRequest request);
        [PublicAPI, MustUseReturnValue]
        Response<GetResult<TagReportPreferencesLevel>> GetTagPreferencesLevel(GetTagPreferencesLevelRequest request);
        [PublicAPI, MustUseReturnValue]
        Response<GetResult<TagReportPreferencesLevel>> GetTagPreferencesLevelByTag(GetTagPreferencesLevelByTagRequest request);
        /// <summary>
        /// Returns a ResponseList of int-keyed preference levels. This is a different shape from
        /// GetTagPreferencesLevelByTag, which yields a single GetResult.
        /// </summary>
        [PublicAPI, MustUseReturnValue] 
        ResponseList<KeyedResult<int, TagReportPreferencesLevel>> GetTagPreferencesLevelsByTagIds(GetTagPreferencesLevelsByTagIdsRequest request);
        [PublicAPI, MustUseReturnValue]
        Response<GetResult<TagPreferencesModel>> GetTagPreferencesModel(GetTagPreferencesModelRequest request);
        [PublicAPI, MustUseReturnValue]
        Response<IList<Tag>> GetTagsFromTag(GetTagsFromTagRequest request);
        /// <summary>
        /// Only the Response status matters here, since Unit holds no data.
        /// </summary>
        [PublicAPI, MustUseReturnValue]
        Response<Unit> UpdateTag(UpdateTagCommand command);
    }
}
