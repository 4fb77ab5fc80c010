/*
 * Declares blocking create, delete, read, list and update calls for EAV field tags, each taking
 * one command or request and returning a Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.EavFieldTags;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IFinancialEavFieldTagApiServiceClient
{
    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<CreateResult> CreateEavFieldTag(CreateEavFieldTagCommand command);

    /// <summary>
    /// Delete, and update below, return Unit, so the Response itself is the only outcome to check.
    /// </summary>
    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<Unit> DeleteEavFieldTag(DeleteEavFieldTagCommand command);

    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<GetResult<EavFieldTag>> GetEavFieldTag(GetEavFieldTagRequest request);

    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<GetListResult<EavFieldTag>> GetEavFieldTags(GetEavFieldTagsRequest request);

    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<Unit> UpdateEavFieldTag(UpdateEavFieldTagCommand command);
}
