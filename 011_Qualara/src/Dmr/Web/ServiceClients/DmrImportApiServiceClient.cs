/*
 * Wraps the DMR import endpoints of a remote API. It can enqueue an import message and fetch
 * import requisitions, each in an awaitable and a blocking form. Every call posts its object
 * through the inherited sender to a route starting "dmr", "dmrImport". Awaitable forms return the
 * sender's task as is. Blocking forms log failures as warnings and rethrow them.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Dmr.Web.ServiceClients
{
    internal class DmrImportApiServiceClient : WebClient<IDmrImportApiServiceAsyncClient>,
        IDmrImportApiServiceAsyncClient, IDmrImportApiServiceClient
    {
        public DmrImportApiServiceClient(WebClientConfiguration config,
            ILog<DmrImportApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returning this makes the base class hand out this same object as the async service.
        /// </summary>
        public override IDmrImportApiServiceAsyncClient Service => this;

        /// <summary>
        /// Enqueues a DMR import message.
        /// </summary>
        public Task<Response<bool>> EnqueueDmrImportAsync(EnqueueDmrImportCommand command)
        {
            // The reply is a Response<bool> rather than a result object, so the caller gets only a
            // flag inside the envelope.
            var task = _httpSender.PostAsync<Response<bool>>(command, "dmr", "dmrImport", "enqueueDmrImport");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Enqueues a DMR import message.
        /// </summary>
        public Response<bool> EnqueueDmrImport(EnqueueDmrImportCommand command)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(command, "dmr", "dmrImport", "enqueueDmrImport");
            }
            catch (Exception e)
            {
                // The full exception text is logged, and the bare throw keeps the original stack.
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets DMR import requisitions.
        /// </summary>
        public Task<Response<DmrImportOperationPageResult>> GetDmrImportRequisitionsAsync(GetDmrImportRequisitionsRequest request)
        {
            // Requisitions come back as one DmrImportOperationPageResult inside the Response, not
            // as a plain list.
            var task = _httpSender.PostAsync<Response<DmrImportOperationPageResult>>(request, "dmr", "dmrImport", "getDmrImportRequisitions");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Gets DMR import requisitions.
        /// </summary>
        public Response<DmrImportOperationPageResult> GetDmrImportRequisitions(GetDmrImportRequisitionsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<DmrImportOperationPageResult>>(request, "dmr", "dmrImport", "getDmrImportRequisitions");
            }
            catch (Exception e)
            {
                // The warning holds the full exception text. The bare throw passes the same
                // exception on to the caller with its stack intact.
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
