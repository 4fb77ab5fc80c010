/*
 * Client for the DMR import operations, posting to the sender with "dmr", "dmrImport" and an
 * operation name. It offers enqueueing an import command, which yields Response<bool>, and a
 * requisitions query whose result is a DmrImportOperationPageResult. Each operation has a Task
 * form that returns the sender's task directly and a blocking form that logs any exception as a
 * warning and rethrows it.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Dmr.Web.ServiceClients
{
    /// <summary>
    /// Implements both the async and the blocking DMR import interfaces, with the generic base
    /// bound to the async one.
    /// </summary>
    internal class DmrImportApiServiceClient :
        WebClient<IDmrImportApiServiceAsyncClient>,
        IDmrImportApiServiceAsyncClient,
        IDmrImportApiServiceClient
    {
        public DmrImportApiServiceClient(
            WebClientConfiguration config, 
            ILog<DmrImportApiServiceClient> log, 
            IHttpSender httpSender) 
            : base(config, log, httpSender)
        {
        }
        /// <summary>
        /// Returns this instance, so the base's Service view is the client itself.
        /// </summary>
        public override IDmrImportApiServiceAsyncClient Service => this;
        public Task<Response<bool>> EnqueueDmrImportAsync(EnqueueDmrImportCommand command)
        {
            var task = _httpSender.PostAsync<Response<bool>>(command, "dmr", "dmrImport", "enqueueDmrImport");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<bool> EnqueueDmrImport(EnqueueDmrImportCommand command)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(command, "dmr", "dmrImport", "enqueueDmrImport");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        public Task<Response<DmrImportOperationPageResult>> GetDmrImportRequisitionsAsync(GetDmrImportRequisitionsRequest request)
        {
            var task = _httpSender.PostAsync<Response<DmrImportOperationPageResult>>(request, "dmr", "dmrImport", "getDmrImportRequisitions");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<DmrImportOperationPageResult> GetDmrImportRequisitions(GetDmrImportRequisitionsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<DmrImportOperationPageResult>>(request, "dmr", "dmrImport", "getDmrImportRequisitions");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
