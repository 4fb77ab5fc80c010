/*
 * Declares the awaitable form of the report tag client. Each method takes the same command or
 * request object as its synchronous namesake and yields the same response inside a Task. Reads
 * take request objects and come back as a GetResult, a list or keyed results. Creating, deleting
 * and updating tags take command objects instead.
 */
#nullable enable

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Reports.Web.ServiceClients
{
    /// <summary>
    /// Because this interface inherits the synchronous one, an implementation must supply both
    /// forms of every call. A new operation therefore has to be added to both interfaces to keep
    /// them aligned.
    /// </summary>
    public interface IReportTagApiServiceAsyncClient: IReportTagApiServiceClient
    {
        [PublicAPI, MustUseReturnValue]
        Task<Response<CreateTagResult>> CreateReportTagAsync(CreateReportTagCommand command);
        [PublicAPI, MustUseReturnValue]
        Task<Response<DeleteTagResultKind>> DeleteReportTagAsync(DeleteReportTagCommand command);
        [PublicAPI, MustUseReturnValue]
        Task<Response<IList<Tag>>> GetAllTagsAsync(GetAllTagsRequest request);
        [PublicAPI, MustUseReturnValue]
        Task<Response<IList<KeyedResult<int,ReportTagDescriptor>>>> GetReportTagDescriptorsAsync(GetReportTagDescriptorsRequest request);
        [PublicAPI, MustUseReturnValue]
        Task<Response<GetResult<Tag>>> GetTagAsync(GetTagRequest request);
        [PublicAPI, MustUseReturnValue]
        Task<Response<GetResult<Tag>>> GetTagBySystemNameAsync(GetTagBySystemNameRequest request);
        [PublicAPI, MustUseReturnValue]
        Task<Response<GetResult<TagReportPreferencesLevel>>> GetTagPreferencesLevelAsync(GetTagPreferencesLevelRequest request);
        [PublicAPI, MustUseReturnValue]
        Task<Response<GetResult<TagReportPreferencesLevel>>> GetTagPreferencesLevelByTagAsync(GetTagPreferencesLevelByTagRequest request);
        /// <summary>
        /// Unlike the other list calls, this returns a ResponseList of int-keyed entries rather
        /// than a Response around an IList.
        /// </summary>
        [PublicAPI, MustUseReturnValue] 
        Task<ResponseList<KeyedResult<int, TagReportPreferencesLevel>>> GetTagPreferencesLevelsByTagIdsAsync(GetTagPreferencesLevelsByTagIdsRequest request);
        [PublicAPI, MustUseReturnValue]
        Task<Response<GetResult<TagPreferencesModel>>> GetTagPreferencesModelAsync(GetTagPreferencesModelRequest request);
        [PublicAPI, MustUseReturnValue]
        Task<Response<IList<Tag>>> GetTagsFromTagAsync(GetTagsFromTagRequest request);
        [PublicAPI, MustUseReturnValue]
        Task<Response<Unit>> UpdateTagAsync(UpdateTagCommand command);
    }
}
