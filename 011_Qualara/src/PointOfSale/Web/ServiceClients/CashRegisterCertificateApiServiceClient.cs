/*
 * Sends cash register certificate operations to a remote HTTP API through the injected
 * IHttpSender. Each operation has an async method that returns the sender's task and a blocking
 * method that posts the same argument and waits. Both use the segments "pos",
 * "cashRegisterCertificate" and the operation's camel-cased name. The blocking methods log any
 * exception as a warning and rethrow it; the async ones leave failures to whoever awaits the task.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    /// <summary>
    /// The class implements both the async and the blocking certificate interfaces, so either
    /// contract resolves to this one object.
    /// </summary>
    internal class CashRegisterCertificateApiServiceClient : WebClient<ICashRegisterCertificateApiServiceAsyncClient>, ICashRegisterCertificateApiServiceAsyncClient, ICashRegisterCertificateApiServiceClient
    {

        /// <summary>
        /// The constructor stores nothing itself; the sender and logger it passes on become the
        /// inherited _httpSender and _log.
        /// </summary>
        public CashRegisterCertificateApiServiceClient(WebClientConfiguration config, ILog<CashRegisterCertificateApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Hands the base class this instance as its async service, so the base works with the
        /// async methods declared here.
        /// </summary>
        public override ICashRegisterCertificateApiServiceAsyncClient Service => this;
    
        #region CheckCashRegisterCertificateSystemNameUnique

        /// <summary>
        /// The uniqueness check replies with a bare bool inside the Response wrapper. Any exception
        /// surfaces only when the returned task is awaited.
        /// </summary>
        public Task<Response<bool>> CheckCashRegisterCertificateSystemNameUniqueAsync(CheckCashRegisterCertificateSystemNameUniqueRequest request)
        {
            var task = _httpSender.PostAsync<Response<bool>>(request, "pos", "cashRegisterCertificate", "checkCashRegisterCertificateSystemNameUnique");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking uniqueness check; the endpoint segment must match the async twin exactly.
        /// </summary>
        public Response<bool> CheckCashRegisterCertificateSystemNameUnique(CheckCashRegisterCertificateSystemNameUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "pos", "cashRegisterCertificate", "checkCashRegisterCertificateSystemNameUnique");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

        #region CreateCashRegisterCertificate

        /// <summary>
        /// Creation replies with a CreateResult payload rather than Unit, typed by the generic
        /// argument given to PostAsync.
        /// </summary>
        public Task<Response<CreateResult>> CreateCashRegisterCertificateAsync(CreateCashRegisterCertificateCommand command)
        {
            var task = _httpSender.PostAsync<Response<CreateResult>>(command, "pos", "cashRegisterCertificate", "createCashRegisterCertificate");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Returns the CreateResult once the call completes; exceptions are logged with full detail
        /// and rethrown with their original stack trace.
        /// </summary>
        public Response<CreateResult> CreateCashRegisterCertificate(CreateCashRegisterCertificateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "pos", "cashRegisterCertificate", "createCashRegisterCertificate");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

        #region DeleteCashRegisterCertificate

        /// <summary>
        /// Deletion answers with a DeleteResultCode, so the outcome comes back as a code in the
        /// reply as well as through any thrown exception.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteCashRegisterCertificateAsync(DeleteCashRegisterCertificateCommand command)
        {
            var task = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "pos", "cashRegisterCertificate", "deleteCashRegisterCertificate");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking delete, posted to the same deleteCashRegisterCertificate segment as the async
        /// method.
        /// </summary>
        public Response<DeleteResultCode> DeleteCashRegisterCertificate(DeleteCashRegisterCertificateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "pos", "cashRegisterCertificate", "deleteCashRegisterCertificate");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

        #region GetCashRegisterCertificate

        /// <summary>
        /// Fetches one certificate wrapped in GetResult. Like every call in this class, the request
        /// goes in a POST body.
        /// </summary>
        public Task<Response<GetResult<CashRegisterCertificate>>> GetCashRegisterCertificateAsync(GetCashRegisterCertificateRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<CashRegisterCertificate>>>(request, "pos", "cashRegisterCertificate", "getCashRegisterCertificate");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking fetch; it keeps the same reply type as the async method so both read the
        /// endpoint's reply the same way.
        /// </summary>
        public Response<GetResult<CashRegisterCertificate>> GetCashRegisterCertificate(GetCashRegisterCertificateRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<CashRegisterCertificate>>>(request, "pos", "cashRegisterCertificate", "getCashRegisterCertificate");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

        #region GetCashRegisterCertificates

        /// <summary>
        /// The list call returns GetListResult, a different wrapper from the keyed lists used by
        /// other clients.
        /// </summary>
        public Task<Response<GetListResult<CashRegisterCertificate>>> GetCashRegisterCertificatesAsync(GetCashRegisterCertificatesRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetListResult<CashRegisterCertificate>>>(request, "pos", "cashRegisterCertificate", "getCashRegisterCertificates");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking list fetch with the shared log-and-rethrow handling.
        /// </summary>
        public Response<GetListResult<CashRegisterCertificate>> GetCashRegisterCertificates(GetCashRegisterCertificatesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<CashRegisterCertificate>>>(request, "pos", "cashRegisterCertificate", "getCashRegisterCertificates");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

        #region UpdateCashRegisterCertificate

        /// <summary>
        /// Updating the certificate record and updating its file are separate endpoints, each with
        /// its own command type.
        /// </summary>
        public Task<Response<Unit>> UpdateCashRegisterCertificateAsync(UpdateCashRegisterCertificateCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "cashRegisterCertificate", "updateCashRegisterCertificate");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking record update; only the Response&lt;Unit&gt; acknowledgement comes back.
        /// </summary>
        public Response<Unit> UpdateCashRegisterCertificate(UpdateCashRegisterCertificateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "pos", "cashRegisterCertificate", "updateCashRegisterCertificate");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

        #region UpdateCashRegisterCertificateFile

        /// <summary>
        /// Sends the file update command and returns the task unawaited, so failures are not logged
        /// here.
        /// </summary>
        public Task<Response<Unit>> UpdateCashRegisterCertificateFileAsync(UpdateCashRegisterCertificateFileCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "cashRegisterCertificate", "updateCashRegisterCertificateFile");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking file update, the last pair in this client, using the same try, warn and rethrow
        /// pattern as the others.
        /// </summary>
        public Response<Unit> UpdateCashRegisterCertificateFile(UpdateCashRegisterCertificateFileCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "pos", "cashRegisterCertificate", "updateCashRegisterCertificateFile");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

    }
}
