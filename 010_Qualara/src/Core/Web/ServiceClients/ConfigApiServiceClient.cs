/*
 * Calls the remote config operations over HTTP by posting each request object through the shared
 * sender with the route parts "gateway", "config" and the operation name. Every operation comes in
 * two forms: the Async method hands back the sender's task as is, while the blocking method waits
 * for the typed response, logs any exception as a warning and rethrows it. The sender and logger
 * are fields of the base client, filled by the constructor from its arguments.
 */
#pragma warning disable

using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Service;
using System.Threading.Tasks;
using System;
using Qualara.Core.Contract.WebClient;

// NOT EDITABLE - GENERATED CODE
#nullable enable

namespace Qualara.Core.Web.ServiceClients
{
    internal class ConfigApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<Qualara.Core.Contract.Service.IConfigApiService>, Qualara.Core.Contract.Service.IConfigApiService
    {
        public ConfigApiServiceClient(WebClientConfiguration config,
            ILog<ConfigApiServiceClient> log,
            IHttpSender httpSender) : base(config, log, httpSender)
        { }
            
        /// <summary>
        /// Returns the instance itself, so code that goes through the base client's Service
        /// property reaches these HTTP-backed methods.
        /// </summary>
        public override Qualara.Core.Contract.Service.IConfigApiService Service => this;

        /// <summary>
        /// There is no try/catch here, so a failure reaches the caller through the call or the
        /// returned task without the warning log that the blocking variant writes.
        /// </summary>
        public Task<Response<int>> GetHeartbitPeriodAsync(Qualara.Core.Contract.Requests.GetHeartbitPeriodRequest request)
        {
            var task = _httpSender.PostAsync<Response<int>>(request, "gateway", "config", "getHeartbitPeriod");
            task.ConfigureAwait(false);
            return task;
        }

        
        public Response<int> GetHeartbitPeriod(Qualara.Core.Contract.Requests.GetHeartbitPeriodRequest request)
        {
            try
            {
                return _httpSender.Post<Response<int>>(request, "gateway", "config", "getHeartbitPeriod");
            }
            catch (Exception e)
            {
                // The bare throw rethrows the same exception with its original stack trace, after
                // the full text from ToString has been logged.
                _log.Warn(e.ToString()); throw;
            }
        }

        public Task<Response<GetResult<Qualara.Core.Versioning.VersionInfo>>> GetVersionInfoAsync(Qualara.Core.Contract.Requests.GetVersionInfoRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<Qualara.Core.Versioning.VersionInfo>>>(request, "gateway", "config", "getVersionInfo");
            task.ConfigureAwait(false);
            return task;
        }

        
        public Response<GetResult<Qualara.Core.Versioning.VersionInfo>> GetVersionInfo(Qualara.Core.Contract.Requests.GetVersionInfoRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Qualara.Core.Versioning.VersionInfo>>>(request, "gateway", "config", "getVersionInfo");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString()); throw;
            }
        }
    }
}

#nullable restore
#pragma warning restore
