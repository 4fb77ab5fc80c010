/*
 * Sends three product-instance communication operations to a remote inventory service through the
 * injected IHttpSender, and offers each one as a Task-returning method and as a blocking method.
 * Every method posts its request or command object along with the strings "inventory",
 * "productInstanceCommunication" and an operation name, and types the reply as a Response wrapping
 * that operation's result. The blocking variants write any exception to the log as a warning and
 * then rethrow it. The Task variants return the sender's Task unchanged and do no logging. Beyond
 * what the base WebClient receives at construction, the class keeps no state of its own.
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
    /// One object implements both the async and the sync client interfaces, and the base class is
    /// parameterised on the async one.
    /// </summary>
    internal class ProductInstanceCommunicationApiServiceClient : WebClient<IProductInstanceCommunicationApiServiceAsyncClient>, IProductInstanceCommunicationApiServiceAsyncClient, IProductInstanceCommunicationApiServiceClient
    {
        /// <summary>
        /// Everything is handed to WebClient unchanged; the _httpSender and _log used below are not
        /// declared in this class, so they come from that base.
        /// </summary>
        public ProductInstanceCommunicationApiServiceClient(WebClientConfiguration config, ILog<ProductInstanceCommunicationApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }
        /// <summary>
        /// Returns this same instance rather than a separate object, so code that reaches the
        /// client through the base's Service gets these methods.
        /// </summary>
        public override IProductInstanceCommunicationApiServiceAsyncClient Service => this;
        /// <summary>
        /// The sender's Task is returned without being awaited here, so any failure shows up only
        /// where the caller awaits it, and none of it is logged.
        /// </summary>
        public Task<Response<CheckSendProductInstanceMessageRequisitionsResult>> CheckSendProductInstanceMessageRequisitionsAsync(CheckSendProductInstanceMessageRequisitionsRequest request)
        {
            var task = _httpSender.PostAsync<Response<CheckSendProductInstanceMessageRequisitionsResult>>(request, "inventory", "productInstanceCommunication", "checkSendProductInstanceMessageRequisitions");
            task.ConfigureAwait(false);

            return task;
        }
        public Response<CheckSendProductInstanceMessageRequisitionsResult> CheckSendProductInstanceMessageRequisitions(CheckSendProductInstanceMessageRequisitionsRequest request)
        {
            // After the full exception text, inner exceptions included, is logged at warning
            // level, "throw;" rethrows the same exception with its original stack trace.
            try { return _httpSender.Post<Response<CheckSendProductInstanceMessageRequisitionsResult>>(request, "inventory", "productInstanceCommunication", "checkSendProductInstanceMessageRequisitions"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        public Task<Response<GetListResult<SendProductInstanceMessageRequisition>>> GetSendProductInstanceMessageRequisitionsAsync(GetSendProductInstanceMessageRequisitionsRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetListResult<SendProductInstanceMessageRequisition>>>(request, "inventory", "productInstanceCommunication", "getSendProductInstanceMessageRequisitions");
            task.ConfigureAwait(false);

            return task;
        }
        public Response<GetListResult<SendProductInstanceMessageRequisition>> GetSendProductInstanceMessageRequisitions(GetSendProductInstanceMessageRequisitionsRequest request)
        {
            // The strings passed here must stay identical to those in the async method above, so
            // that both entry points post to the same operation.
            try { return _httpSender.Post<Response<GetListResult<SendProductInstanceMessageRequisition>>>(request, "inventory", "productInstanceCommunication", "getSendProductInstanceMessageRequisitions"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }

        /// <summary>
        /// This method takes a command object where the two pairs above take a request object; the
        /// calling pattern is otherwise the same.
        /// </summary>
        public Task<Response<SendProductInstancesMessageResult>> SendProductInstancesMessageAsync(SendProductInstancesMessageCommand command)
        {
            var task = _httpSender.PostAsync<Response<SendProductInstancesMessageResult>>(command, "inventory", "productInstanceCommunication", "sendProductInstancesMessage");
            task.ConfigureAwait(false);

            return task;
        }
        public Response<SendProductInstancesMessageResult> SendProductInstancesMessage(SendProductInstancesMessageCommand command)
        {
            try { return _httpSender.Post<Response<SendProductInstancesMessageResult>>(command, "inventory", "productInstanceCommunication", "sendProductInstancesMessage"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
    }
}
