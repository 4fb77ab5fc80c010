/*
 * Gives application-builder code a typed client for looking up a help tag by its system name,
 * offered as both a task-returning call and a blocking call. Both hand the request to the
 * inherited HTTP sender with the same three route strings and return its typed response as
 * received. Only the blocking call logs a failure before rethrowing it.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    internal class HelpTagApiServiceClient : WebClient<IHelpTagApiServiceAsyncClient>, IHelpTagApiServiceAsyncClient, IHelpTagApiServiceClient
    {
        public HelpTagApiServiceClient(WebClientConfiguration config, ILog<HelpTagApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        public override IHelpTagApiServiceAsyncClient Service
        {
            get { return this; }
        }

        

        /// <summary>
        /// An exception from the sender reaches the caller through the returned task, or directly
        /// from this call, without the warning that the blocking variant writes.
        /// </summary>
        public Task<Response<GetResult<HelpTag>>> GetHelpTagBySystemNameAsync(GetHelpTagBySystemNameRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<HelpTag>>>(request, "appBuilder", "helpTag", "getHelpTagBySystemName");
            result.ConfigureAwait(false);
            return result;
        }
        

        public Response<GetResult<HelpTag>> GetHelpTagBySystemName(GetHelpTagBySystemNameRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<HelpTag>>>(request, "appBuilder", "helpTag", "getHelpTagBySystemName");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }
        

    }
}
