/*
 * Offers a single remote check, posted to the "media" and "mediaDataExistence" route as
 * checkMediaRelatedDataExistence. The async form returns the sender's task directly, and the
 * blocking form logs any exception as a warning and rethrows it.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Media.Web.ServiceClients
{
    internal class MediaDataExistenceApiServiceClient : WebClient<IMediaDataExistenceApiServiceAsyncClient>, IMediaDataExistenceApiServiceAsyncClient, IMediaDataExistenceApiServiceClient
    {
        public MediaDataExistenceApiServiceClient(WebClientConfiguration config, ILog<MediaDataExistenceApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

        public override IMediaDataExistenceApiServiceAsyncClient Service => this;

        /// <summary>
        /// The reply is a list of MediaDataExistenceResult inside Response, and this client does
        /// not reshape or filter it.
        /// </summary>
        public Task<Response<List<MediaDataExistenceResult>>> CheckMediaRelatedDataExistenceAsync(CheckMediaRelatedDataExistenceRequest request)
            => _httpSender.PostAsync<Response<List<MediaDataExistenceResult>>>(request, "media", "mediaDataExistence", "checkMediaRelatedDataExistence");

        public Response<List<MediaDataExistenceResult>> CheckMediaRelatedDataExistence(CheckMediaRelatedDataExistenceRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<MediaDataExistenceResult>>>(request, "media", "mediaDataExistence", "checkMediaRelatedDataExistence");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                // Rethrowing with a bare throw keeps the original stack trace after the warning is
                // written.
                throw;
            }
        }
    }
}
