/*
 * Sends two operations on a product instance's related sales order to a remote inventory service:
 * one removes it and one upserts it. Each operation is offered as a Task-returning method and as a
 * blocking method, and each posts its command with the strings "inventory", "relatedSalesOrder"
 * and the operation name through the inherited IHttpSender. Blocking calls log failures as
 * warnings and then rethrow them, while Task calls return the sender's Task without logging.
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
    /// Implements both client interfaces, and Service returns this same instance as the async
    /// interface.
    /// </summary>
    internal class RelatedSalesOrderApiServiceClient : WebClient<IRelatedSalesOrderApiServiceAsyncClient>, IRelatedSalesOrderApiServiceAsyncClient, IRelatedSalesOrderApiServiceClient
    {
        public RelatedSalesOrderApiServiceClient(WebClientConfiguration config, ILog<RelatedSalesOrderApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }
        public override IRelatedSalesOrderApiServiceAsyncClient Service => this;
        /// <summary>
        /// The reply is typed Response&lt;Unit&gt;, so a caller gets a Response wrapper but no
        /// result payload from this operation.
        /// </summary>
        public Task<Response<Unit>> RemoveProductInstanceRelatedSalesOrderAsync(RemoveProductInstanceRelatedSalesOrderCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "relatedSalesOrder", "removeProductInstanceRelatedSalesOrder");
            task.ConfigureAwait(false);

            return task;
        }
        public Response<Unit> RemoveProductInstanceRelatedSalesOrder(RemoveProductInstanceRelatedSalesOrderCommand command)
        {
            // The exception is written to the log as a warning with its full text, and "throw;"
            // then rethrows it unchanged, so callers still see the original error.
            try { return _httpSender.Post<Response<Unit>>(command, "inventory", "relatedSalesOrder", "removeProductInstanceRelatedSalesOrder"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// The upsert returns a CommandResult parameterised on
        /// UpsertProductInstanceRelatedSalesOrderResultKind, and its strings must stay in step with
        /// the blocking twin below.
        /// </summary>
        public Task<Response<CommandResult<UpsertProductInstanceRelatedSalesOrderResultKind>>> UpsertProductInstanceRelatedSalesOrderAsync(UpsertProductInstanceRelatedSalesOrderCommand command)
        {
            var task = _httpSender.PostAsync<Response<CommandResult<UpsertProductInstanceRelatedSalesOrderResultKind>>>(command, "inventory", "relatedSalesOrder", "upsertProductInstanceRelatedSalesOrder");
            task.ConfigureAwait(false);

            return task;
        }
        public Response<CommandResult<UpsertProductInstanceRelatedSalesOrderResultKind>> UpsertProductInstanceRelatedSalesOrder(UpsertProductInstanceRelatedSalesOrderCommand command)
        {
            try { return _httpSender.Post<Response<CommandResult<UpsertProductInstanceRelatedSalesOrderResultKind>>>(command, "inventory", "relatedSalesOrder", "upsertProductInstanceRelatedSalesOrder"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
    }
}
