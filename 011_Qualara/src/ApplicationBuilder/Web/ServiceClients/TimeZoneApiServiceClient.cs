/*
 * Wraps the two time-zone queries of the app-builder API as POSTs to "appBuilder" and "timeZone"
 * plus an operation name, each in an awaitable and a blocking form. The sender's typed Response is
 * returned as is. Blocking calls log a warning with the full exception text and rethrow, while
 * async calls return the task directly.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    /// <summary>
    /// As in the other service clients, one instance serves both the async and the blocking
    /// time-zone interface, and Service hands back this instance.
    /// </summary>
    internal class TimeZoneApiServiceClient : WebClient<ITimeZoneApiServiceAsyncClient>, ITimeZoneApiServiceAsyncClient, ITimeZoneApiServiceClient
    {
        public TimeZoneApiServiceClient(WebClientConfiguration config,
            ILog<TimeZoneApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override ITimeZoneApiServiceAsyncClient Service => this;

        /// <summary>
        /// The server's own time zone comes back wrapped in GetResult inside the Response. This is
        /// the same two-level shape the other clients use for single lookups.
        /// </summary>
        public Task<Response<GetResult<ServerTimeZoneModel>>> GetServerTimeZoneAsync(GetServerTimeZoneRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<ServerTimeZoneModel>>>(request, "appBuilder", "timeZone", "getServerTimeZone");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<ServerTimeZoneModel>> GetServerTimeZone(GetServerTimeZoneRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ServerTimeZoneModel>>>(request, "appBuilder", "timeZone", "getServerTimeZone");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The zone list is typed IReadOnlyList, so callers cannot add or remove entries through
        /// this reference.
        /// </summary>
        public Task<Response<IReadOnlyList<TimeZoneInfoModel>>> GetTimeZoneInfosAsync(GetTimeZoneInfosRequest request)
        {
            var task = _httpSender.PostAsync<Response<IReadOnlyList<TimeZoneInfoModel>>>(request, "appBuilder", "timeZone", "getTimeZoneInfos");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// This method uses the same route strings as the async form. A failure is written to the
        /// warning log once here and then rethrown unchanged.
        /// </summary>
        public Response<IReadOnlyList<TimeZoneInfoModel>> GetTimeZoneInfos(GetTimeZoneInfosRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<TimeZoneInfoModel>>>(request, "appBuilder", "timeZone", "getTimeZoneInfos");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
