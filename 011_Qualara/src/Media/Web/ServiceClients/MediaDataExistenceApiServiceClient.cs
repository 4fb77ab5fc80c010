/*
 * Sends a single media-related existence check through the inherited HTTP sender under the route
 * strings "media", "mediaDataExistence" and "checkMediaRelatedDataExistence". The async method
 * hands back the sender's task directly. The blocking method calls Post, logs any exception's full
 * text as a warning and rethrows it unchanged.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;


namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// IMediaDataExistenceApiServiceClient implementation.
/// </summary>
internal class MediaDataExistenceApiServiceClient : WebClient<IMediaDataExistenceApiServiceAsyncClient>,
    IMediaDataExistenceApiServiceAsyncClient, IMediaDataExistenceApiServiceClient
{
    public MediaDataExistenceApiServiceClient(WebClientConfiguration config, ILog<MediaDataExistenceApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }


    public override IMediaDataExistenceApiServiceAsyncClient Service => this;


    /// <summary>
    /// The reply is one List&lt;MediaDataExistenceResult&gt; inside Response for the whole request;
    /// exceptions on this path are not logged before reaching the caller.
    /// </summary>
    public Task<Response<List<MediaDataExistenceResult>>> CheckMediaRelatedDataExistenceAsync(CheckMediaRelatedDataExistenceRequest request)
    {
        var taskResult = _httpSender.PostAsync<Response<List<MediaDataExistenceResult>>>(
            request,
            "media",
            "mediaDataExistence",
            "checkMediaRelatedDataExistence");
        taskResult.ConfigureAwait(false);
        return taskResult;
    }


    public Response<List<MediaDataExistenceResult>> CheckMediaRelatedDataExistence(CheckMediaRelatedDataExistenceRequest request)
    {
        try
        {
            return _httpSender.Post<Response<List<MediaDataExistenceResult>>>(
                request,
                "media",
                "mediaDataExistence",
                "checkMediaRelatedDataExistence");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }
}
