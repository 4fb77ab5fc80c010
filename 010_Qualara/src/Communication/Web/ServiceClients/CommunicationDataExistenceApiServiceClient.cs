/*
 * Asks the remote Communication API whether communication data and SMS records exist, and offers
 * each operation in an async form and a sync form. Every call posts the request with
 * "communication", "communicationDataExistence" and the operation name. The sync forms log any
 * exception as a warning and rethrow it. The async forms return the HTTP sender's task without
 * logging.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Communication.Web.ServiceClients
{
#region CommunicationDataExistenceApiServiceClient

    /// <summary>
    /// Service client (gateway) class to call Communication API
    /// </summary>
    internal class CommunicationDataExistenceApiServiceClient : WebClient<ICommunicationDataExistenceApiServiceAsyncClient>, ICommunicationDataExistenceApiServiceAsyncClient, ICommunicationDataExistenceApiServiceClient
    {
        #region Constructors

        public CommunicationDataExistenceApiServiceClient(WebClientConfiguration config, ILog<CommunicationDataExistenceApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returning this means the base class's Service member and this instance answer the same
        /// calls.
        /// </summary>
        public override ICommunicationDataExistenceApiServiceAsyncClient Service => this;

        #endregion

        #region Public Methods

        /// <inheritdoc/>
        public Task<Response<List<CommunicationDataExistenceResult>>> CheckCommunicationDataExistenceAsync(CheckCommunicationDataExistenceRequest request)
        {
            // Returns a concrete List rather than a read-only view, so callers may change the
            // results they receive.
            var task = _httpSender.PostAsync<Response<List<CommunicationDataExistenceResult>>>(request, "communication", "communicationDataExistence", "checkCommunicationDataExistence");
            task.ConfigureAwait(false);
            return task;
        }

        /// <inheritdoc/>
        public Response<List<CommunicationDataExistenceResult>> CheckCommunicationDataExistence(CheckCommunicationDataExistenceRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<CommunicationDataExistenceResult>>>(request, "communication", "communicationDataExistence", "checkCommunicationDataExistence");
            }
            catch (Exception e)
            {
                // Logs the full exception text, then rethrows the exception unchanged.
                _ = _log.Warn(e.ToString());
                throw;
            }
        }

        /// <inheritdoc/>
        public Task<Response<bool>> CheckSmsExistenceAsync(CheckSmsExistenceRequest request)
        {
            // The sync and async forms must name the same operation segment, checkSmsExistence,
            // for them to stay equivalent.
            var task = _httpSender.PostAsync<Response<bool>>(request, "communication", "communicationDataExistence", "checkSmsExistence");
            task.ConfigureAwait(false);
            return task;
        }

        /// <inheritdoc/>
        public Response<bool> CheckSmsExistence(CheckSmsExistenceRequest request)
        {
            try
            {
                // The answer is a single bool wrapped in a Response, not a list of results as in
                // CheckCommunicationDataExistence.
                return _httpSender.Post<Response<bool>>(request, "communication", "communicationDataExistence", "checkSmsExistence");
            }
            catch (Exception e)
            {
                _ = _log.Warn(e.ToString());
                throw;
            }
        }

        #endregion
    }

    #endregion
}
