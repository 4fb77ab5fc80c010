/*
 * Exposes the inventory revertSettlement operations through one instance that implements both the
 * synchronous and the asynchronous client interface. Each Async method returns the PostAsync task
 * unawaited. Each blocking method calls Post, logs any exception as a warning and rethrows it.
 * Both forms of an operation pass the sender the same request and the same three strings.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    internal class RevertSettlementApiServiceClient : WebClient<IRevertSettlementApiServiceAsyncClient>, IRevertSettlementApiServiceAsyncClient, IRevertSettlementApiServiceClient
    {
        public RevertSettlementApiServiceClient(
            WebClientConfiguration config,
            ILog<RevertSettlementApiServiceClient> log,
            IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this instance, so the base class's Service view exposes the methods below.
        /// </summary>
        public override IRevertSettlementApiServiceAsyncClient Service => this;

        /// <summary>
        /// The page query and its blocking twin below pass the same request and the same
        /// "inventory", "revertSettlement" and operation strings; they differ only in sync versus
        /// async and in logging.
        /// </summary>
        public Task<Response<GetRevertibleStockEntriesPageResult>> GetRevertibleStockEntriesPageAsync(GetRevertibleStockEntriesPageRequest request) {
            var result = _httpSender.PostAsync<Response<GetRevertibleStockEntriesPageResult>>(request, "inventory", "revertSettlement", "getRevertibleStockEntriesPage");
            result.ConfigureAwait(continueOnCapturedContext: false);
            return result;
        }
        public Response<GetRevertibleStockEntriesPageResult> GetRevertibleStockEntriesPage(GetRevertibleStockEntriesPageRequest request) {
            try {
                return _httpSender.Post<Response<GetRevertibleStockEntriesPageResult>>(request, "inventory", "revertSettlement", "getRevertibleStockEntriesPage");
            }
            catch (Exception ex) {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> RevertStockDraftEntriesAsync(RevertStockDraftEntriesCommand command) {
            var result = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "revertSettlement", "revertStockDraftEntries");
            result.ConfigureAwait(continueOnCapturedContext: false);
            return result;
        }
        /// <summary>
        /// Only thrown exceptions are logged before being rethrown; a failure reported inside the
        /// returned Response is passed back unchecked.
        /// </summary>
        public Response<Unit> RevertStockDraftEntries(RevertStockDraftEntriesCommand command) {
            try {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "revertSettlement", "revertStockDraftEntries");
            }
            catch (Exception ex) {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
