/*
 * Gives callers typed blocking and task-based methods for the cash register operations over HTTP.
 * Every operation method forwards its command or request object to the injected IHttpSender,
 * together with the route strings "pos", "cashRegister" and an operation name. Each operation has
 * a pair of methods that send the same object with the same strings. The Async one hands back the
 * sender's task as is. The blocking one wraps Post in a try/catch that logs any exception as a
 * warning and rethrows it. The class holds no state of its own beyond what the WebClient base
 * keeps from its constructor arguments.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    #region implementation


    /// <summary>
    /// Serves as both the async and the blocking client for the same operations. The async
    /// interface is also the WebClient type argument, which is what lets Service return this
    /// instance.
    /// </summary>
    internal class CashRegisterApiServiceClient : WebClient<ICashRegisterApiServiceAsyncClient>, ICashRegisterApiServiceAsyncClient, ICashRegisterApiServiceClient
    {
        /// <summary>
        /// Adds nothing of its own: the configuration, the logger typed to this class and the
        /// sender go to the base, and the methods below read _httpSender and _log from there.
        /// </summary>
        public CashRegisterApiServiceClient(WebClientConfiguration config, ILog<CashRegisterApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns the client itself, so code that reaches the async interface through the base's
        /// Service property gets these same methods rather than a separate object.
        /// </summary>
        public override ICashRegisterApiServiceAsyncClient Service => this;
    
        /// <summary>
        /// Returns the sender's task without awaiting it, so nothing is logged here on failure; a
        /// faulted task's exception surfaces only where the caller awaits it. The route strings
        /// match those used by the blocking CompleteCashRegisterOperation below.
        /// </summary>
        public System.Threading.Tasks.Task<Response<Unit>> CompleteCashRegisterOperationAsync(CompleteCashRegisterOperationCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command, "pos", "cashRegister", "completeCashRegisterOperation");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocks until the sender's Post returns. The try/catch only adds logging and does not
        /// change what the caller receives, because the original exception is rethrown.
        /// </summary>
        public Response<Unit> CompleteCashRegisterOperation(CompleteCashRegisterOperationCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "pos", "cashRegister", "completeCashRegisterOperation");
            }
            catch (Exception e)
            {
                // Logs e.ToString() rather than the message alone, so the warning carries the
                // exception type, the stack trace and any inner exceptions.
                _log.Warn(e.ToString());
                // A bare throw rethrows the caught exception with its original stack trace;
                // writing throw e instead would reset the trace to this method.
                throw;
            }
        }
        /// <summary>
        /// Follows the same pattern as CompleteCashRegisterOperationAsync, but the response carries
        /// an int result; the blocking CreateCashRegister below sends to the identical route
        /// strings.
        /// </summary>
        public System.Threading.Tasks.Task<Response<int>> CreateCashRegisterAsync(CreateCashRegisterCommand command)
        {
            var result = _httpSender.PostAsync<Response<int>>(command, "pos", "cashRegister", "createCashRegister");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<int> CreateCashRegister(CreateCashRegisterCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "pos", "cashRegister", "createCashRegister");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Unlike the other commands here, deletion is typed to its own DeleteCashRegisterResult
        /// rather than Unit or a primitive.
        /// </summary>
        public System.Threading.Tasks.Task<Response<DeleteCashRegisterResult>> DeleteCashRegisterAsync(DeleteCashRegisterCommand command)
        {
            var result = _httpSender.PostAsync<Response<DeleteCashRegisterResult>>(command, "pos", "cashRegister", "deleteCashRegister");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<DeleteCashRegisterResult> DeleteCashRegister(DeleteCashRegisterCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteCashRegisterResult>>(command, "pos", "cashRegister", "deleteCashRegister");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Queries go through the same PostAsync call as commands, with the request object taking
        /// the command's place as the payload.
        /// </summary>
        public System.Threading.Tasks.Task<Response<GetResult<CashRegister>>> GetCashRegisterAsync(GetCashRegisterRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<CashRegister>>>(request, "pos", "cashRegister", "getCashRegister");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetResult<CashRegister>> GetCashRegister(GetCashRegisterRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<CashRegister>>>(request, "pos", "cashRegister", "getCashRegister");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        public System.Threading.Tasks.Task<Response<CashRegisterLogEntryPageResult>> GetCashRegisterLogEntriesPageAsync(GetCashRegisterLogEntriesPageRequest request)
        {
            var result = _httpSender.PostAsync<Response<CashRegisterLogEntryPageResult>>(request, "pos", "cashRegister", "getCashRegisterLogEntriesPage");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<CashRegisterLogEntryPageResult> GetCashRegisterLogEntriesPage(GetCashRegisterLogEntriesPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<CashRegisterLogEntryPageResult>>(request, "pos", "cashRegister", "getCashRegisterLogEntriesPage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        public System.Threading.Tasks.Task<Response<CashRegisterPagedResult>> GetCashRegisterPageAsync(GetCashRegisterPageRequest request)
        {
            var result = _httpSender.PostAsync<Response<CashRegisterPagedResult>>(request, "pos", "cashRegister", "getCashRegisterPage");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<CashRegisterPagedResult> GetCashRegisterPage(GetCashRegisterPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<CashRegisterPagedResult>>(request, "pos", "cashRegister", "getCashRegisterPage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Results come back as a list of KeyedResult entries keyed by int. This is the only method
        /// in this class whose result is declared as IList rather than a concrete List.
        /// </summary>
        public System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<KeyedResult<int, CashRegister>>>> GetCashRegistersByIdsAsync(GetCashRegistersByIdsRequest request)
        {
            var result = _httpSender.PostAsync<Response<System.Collections.Generic.IList<KeyedResult<int, CashRegister>>>>(request, "pos", "cashRegister", "getCashRegistersByIds");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<System.Collections.Generic.IList<KeyedResult<int, CashRegister>>> GetCashRegistersByIds(GetCashRegistersByIdsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<System.Collections.Generic.IList<KeyedResult<int, CashRegister>>>>(request, "pos", "cashRegister", "getCashRegistersByIds");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        public System.Threading.Tasks.Task<Response<System.Collections.Generic.List<CashRegister>>> GetCashRegistersByOrganizationalUnitAsync(GetCashRegistersByOrganizationalUnitRequest request)
        {
            var result = _httpSender.PostAsync<Response<System.Collections.Generic.List<CashRegister>>>(request, "pos", "cashRegister", "getCashRegistersByOrganizationalUnit");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<System.Collections.Generic.List<CashRegister>> GetCashRegistersByOrganizationalUnit(GetCashRegistersByOrganizationalUnitRequest request)
        {
            try
            {
                return _httpSender.Post<Response<System.Collections.Generic.List<CashRegister>>>(request, "pos", "cashRegister", "getCashRegistersByOrganizationalUnit");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// The uniqueness answer arrives as a Response&lt;bool&gt;; how names are compared is
        /// decided by the endpoint, not by this client.
        /// </summary>
        public System.Threading.Tasks.Task<Response<bool>> IsCashRegisterDisplayNameUniqueAsync(IsCashRegisterDisplayNameUniqueRequest request)
        {
            var result = _httpSender.PostAsync<Response<bool>>(request, "pos", "cashRegister", "isCashRegisterDisplayNameUnique");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<bool> IsCashRegisterDisplayNameUnique(IsCashRegisterDisplayNameUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "pos", "cashRegister", "isCashRegisterDisplayNameUnique");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Shares the Response&lt;Unit&gt; result type with UpdateCashRegister and
        /// CompleteCashRegisterOperation.
        /// </summary>
        public System.Threading.Tasks.Task<Response<Unit>> OpenCashDrawerAsync(OpenCashDrawerCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command, "pos", "cashRegister", "openCashDrawer");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<Unit> OpenCashDrawer(OpenCashDrawerCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "pos", "cashRegister", "openCashDrawer");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        public System.Threading.Tasks.Task<Response<Unit>> UpdateCashRegisterAsync(UpdateCashRegisterCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command, "pos", "cashRegister", "updateCashRegister");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<Unit> UpdateCashRegister(UpdateCashRegisterCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "pos", "cashRegister", "updateCashRegister");
            }
            catch (Exception e)
            {
                // As in every blocking method of this class, the warning is written before the
                // rethrow, so each failed call is logged here once even if the caller also logs
                // it.
                _log.Warn(e.ToString());
                throw;
            }
        }
    }

    #endregion
}
