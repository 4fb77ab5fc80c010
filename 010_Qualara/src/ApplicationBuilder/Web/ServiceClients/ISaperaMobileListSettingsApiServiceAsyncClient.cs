/*
 * Declares the awaitable list settings operations of the Sapera mobile client. Each is a Task
 * around the response of the inherited blocking member that takes the same argument.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public interface ISaperaMobileListSettingsApiServiceAsyncClient : ISaperaMobileListSettingsApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateListSettingsAsync(CreateListSettingsCommand command);

    /// <summary>
    /// Default settings and the settings list each have a dedicated result type. Only the single
    /// read uses GetResult.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetDefaultListSettingsResult>> GetDefaultListSettingsAsync(GetDefaultListSettingsRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<ListSettings>>> GetListSettingsAsync(GetListSettingsRequest request);

    [MustUseReturnValue]
    Task<Response<GetListSettingsListResult>> GetListSettingsListAsync(GetListSettingsListRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> RemoveListSettingsAsync(RemoveListSettingsCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateListSettingsAsync(UpdateListSettingsCommand command);
}
