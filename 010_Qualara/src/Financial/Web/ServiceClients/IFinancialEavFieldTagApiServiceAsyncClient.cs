/*
 * Adds Task-returning versions of the five tag operations to the synchronous tag client it
 * extends, with the same command types, request types and Response payloads. Implementers
 * therefore provide both forms of create, delete, read, list and update for EAV field tags.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.EavFieldTags;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IFinancialEavFieldTagApiServiceAsyncClient : IFinancialEavFieldTagApiServiceClient
{
    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<CreateResult>> CreateEavFieldTagAsync(CreateEavFieldTagCommand command);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<Unit>> DeleteEavFieldTagAsync(DeleteEavFieldTagCommand command);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<GetResult<EavFieldTag>>> GetEavFieldTagAsync(GetEavFieldTagRequest request);

    /// <summary>
    /// Listing returns a GetListResult of EavFieldTag, whereas the single read above returns a
    /// GetResult holding one tag.
    /// </summary>
    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<GetListResult<EavFieldTag>>> GetEavFieldTagsAsync(GetEavFieldTagsRequest request);

    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<Unit>> UpdateEavFieldTagAsync(UpdateEavFieldTagCommand command);
}
