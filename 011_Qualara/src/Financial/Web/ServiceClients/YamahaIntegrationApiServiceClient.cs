/*
 * Calls the remote financial service's yamahaIntegration routes in async and blocking forms,
 * following the pattern of the survey type client. One operation fetches a generated file through
 * the sender's stream calls. The other posts a request and deserializes a YamahaXmlParsedResult.
 * The blocking forms log any exception as a warning and rethrow it.
 */
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using System;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Streams;
using System.Threading.Tasks;
using Qualara.Core.Contract.Exceptions;

namespace Qualara.Financial.Web.ServiceClients
{
    internal class YamahaIntegrationApiServiceClient : WebClient<IYamahaIntegrationApiServiceAsyncClient>, IYamahaIntegrationApiServiceAsyncClient, IYamahaIntegrationApiServiceClient
    {
       public YamahaIntegrationApiServiceClient(WebClientConfiguration config, ILog<YamahaIntegrationApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

       /// <summary>
       /// Returns this instance, so the base class's service and the blocking methods share one
       /// sender.
       /// </summary>
       public override IYamahaIntegrationApiServiceAsyncClient Service
       {
            get { return this; }
       }

        #region IYamahaIntegrationApiServiceAsyncClient

       public Task<Response<IStreamWithMetadata>> GetGeneratedYamahaFileAsync(GetGeneratedYamahaFileRequest request)
       {
            // Uses the sender's stream call, which already yields Response<IStreamWithMetadata>,
            // instead of the generic Post used for typed results.
            var response = _httpSender.GetStreamAsync(request, "financial", "yamahaIntegration", "getGeneratedYamahaFile");
            response.ConfigureAwait(false);
            return response;
        }

        #endregion IYamahaIntegrationApiServiceAsyncClient

        #region IYamahaIntegrationApiServiceClient

       public Response<IStreamWithMetadata> GetGeneratedYamahaFile(GetGeneratedYamahaFileRequest request)
       {
            try
            {
                // Blocking stream fetch on the same route as the async form above.
                return _httpSender.GetStream(request, "financial", "yamahaIntegration", "getGeneratedYamahaFile");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion IYamahaIntegrationApiServiceClient

        #region IYamahaIntegrationApiServiceAsyncClient

       /// <summary>
       /// An ordinary typed POST; the request goes out as the body and the reply is deserialized as
       /// a YamahaXmlParsedResult.
       /// </summary>
       public Task<Response<YamahaXmlParsedResult>> GetParsedYamahaXmlAsync(GetParsedYamahaXmlRequest request)
       {
            var response = _httpSender.PostAsync<Response<YamahaXmlParsedResult>>(request, "financial", "yamahaIntegration", "getParsedYamahaXml");
            response.ConfigureAwait(false);
            return response;
        }

        #endregion IYamahaIntegrationApiServiceAsyncClient

        #region IYamahaIntegrationApiServiceClient

       public Response<YamahaXmlParsedResult> GetParsedYamahaXml(GetParsedYamahaXmlRequest request)
       {
            try
            {
                return _httpSender.Post<Response<YamahaXmlParsedResult>>(request, "financial", "yamahaIntegration", "getParsedYamahaXml");
            }
            catch (Exception ex)
            {
                // Logs the full exception text as a warning, and the bare throw that follows keeps
                // the original stack trace.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion IYamahaIntegrationApiServiceClient
    }
}
