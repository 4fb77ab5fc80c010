/*
 * Wraps the remote getAllLevels operation in a task-returning call and a blocking call. Both hand
 * the request, with "financial", "level" and "getAllLevels", to the HTTP sender that the WebClient
 * base holds.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Exceptions;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients;

internal class LevelApiServiceClient : WebClient<ILevelApiServiceAsyncClient>, ILevelApiServiceAsyncClient, ILevelApiServiceClient
{
    public LevelApiServiceClient(WebClientConfiguration config, ILog<LevelApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Returns this same instance, so the base class reaches these methods through its async-client
    /// interface.
    /// </summary>
    public override ILevelApiServiceAsyncClient Service => this;

    public Task<Response<IList<Level>>> GetAllLevelsAsync(GetAllLevelsRequest request)
    {
        var responseTask = _httpSender.PostAsync<Response<IList<Level>>>(request, "financial", "level", "getAllLevels");
        responseTask.ConfigureAwait(false);

        return responseTask;
    }

    public Response<IList<Level>> GetAllLevels(GetAllLevelsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<Level>>>(request, "financial", "level", "getAllLevels");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            // The bare throw rethrows with the original stack trace after the warning, so callers
            // still see the exception.
            throw;
        }
    }
}
