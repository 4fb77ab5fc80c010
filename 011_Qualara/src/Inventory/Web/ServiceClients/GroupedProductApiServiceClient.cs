/*
 * Fetches grouped product data from the inventory service under the "groupedProduct" route group:
 * a candidate and a model, each as a GetResult inside Response. Each operation exists twice. The
 * Async method returns the sender's POST task as is. The blocking method calls Post, logs any
 * thrown exception as a warning and rethrows it. Neither form inspects the Response, so errors
 * reported inside it reach the caller untouched.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Same double-interface shape as the other service clients here. One instance implements both
    /// the async and the blocking contract, and the base is given the async one.
    /// </summary>
    internal class GroupedProductApiServiceClient : WebClient<IGroupedProductApiServiceAsyncClient>, IGroupedProductApiServiceAsyncClient,
        IGroupedProductApiServiceClient
    {
        public GroupedProductApiServiceClient(WebClientConfiguration config, ILog<GroupedProductApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {}

        public override IGroupedProductApiServiceAsyncClient Service => this;

          public Task<Response<GetResult<GroupedProductCandidate>>> GetGroupedProductCandidateAsync(GetGroupedProductCandidateRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<GroupedProductCandidate>>>(request, "inventory", "groupedProduct", "getGroupedProductCandidate");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Only exceptions from Post are caught. The bare throw keeps the original stack trace
        /// after the warning is written.
        /// </summary>
        public Response<GetResult<GroupedProductCandidate>> GetGroupedProductCandidate(GetGroupedProductCandidateRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<GroupedProductCandidate>>>(request, "inventory", "groupedProduct", "getGroupedProductCandidate");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// The result type GetGroupedProductModelResult is itself wrapped in GetResult and then in
        /// Response. Callers unwrap three layers to reach the model data.
        /// </summary>
        public Task<Response<GetResult<GetGroupedProductModelResult>>> GetGroupedProductModelAsync(GetGroupedProductModelRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<GetGroupedProductModelResult>>>(request, "inventory", "groupedProduct", "getGroupedProductModel");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<GetGroupedProductModelResult>> GetGroupedProductModel(GetGroupedProductModelRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<GetGroupedProductModelResult>>>(request, "inventory", "groupedProduct", "getGroupedProductModel");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
