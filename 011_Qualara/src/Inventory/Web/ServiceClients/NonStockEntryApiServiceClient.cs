/*
 * Forwards every non-stock entry and appendix operation to a remote inventory service over HTTP
 * through the inherited _httpSender. Each operation exists twice: an async form that returns the
 * PostAsync task as it is, and a sync form that calls Post, logs any exception as a warning and
 * rethrows it. Each call sends the command or request object as the payload with three fixed
 * strings that pick the remote operation. The class keeps no state of its own beyond what its base
 * type holds.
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
    /// One instance implements both the async and the sync client interface, so both forms of each
    /// operation share the same configuration, log and HTTP sender passed in through the base
    /// constructor.
    /// </summary>
    internal class NonStockEntryApiServiceClient : WebClient<INonStockEntryApiServiceAsyncClient>, INonStockEntryApiServiceAsyncClient, INonStockEntryApiServiceClient
    {
        /// <summary>
        /// Returning this means the async interface that the base type is parameterized on is
        /// served by the Async methods below, not by a separate object.
        /// </summary>
        public override INonStockEntryApiServiceAsyncClient Service => this;

        /// <summary>
        /// The constructor only forwards its three arguments to WebClient; the _httpSender and _log
        /// members used below are not declared in this class and come from that base.
        /// </summary>
        public NonStockEntryApiServiceClient(WebClientConfiguration config,
            ILog<NonStockEntryApiServiceClient> log,
            IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        #region Async methods

        /// <summary>
        /// Creates the converted non stock appendices
        /// </summary>
        /// <returns>CreateConvertedNonStockAppendicesResult</returns>
        public Task<Response<CreateConvertedNonStockAppendicesResult>> CreateConvertedNonStockAppendicesAsync(CreateConvertedNonStockAppendicesCommand command)
        {
            // The task from PostAsync is returned without awaiting, and the async methods have no
            // try/catch, so a failure reaches the caller without being written to _log here. The
            // string "createConvertedNonStockAppendices" must match the server operation, as in
            // the sync twin.
            var response = _httpSender.PostAsync<Response<CreateConvertedNonStockAppendicesResult>>(command, "inventory", "nonStockEntry", "createConvertedNonStockAppendices");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Creates the non stock appendix with entries and registers appendix
        /// </summary>
        /// <returns>CreateNonStockAppendixResult</returns>
        public Task<Response<CreateNonStockAppendixResult>> CreateConvertedNonStockAppendixWithEntriesAsync(CreateConvertedNonStockAppendixWithEntriesCommand command)
        {
            // This converted variant yields the same CreateNonStockAppendixResult type as
            // CreateNonStockAppendixWithEntriesAsync, but it targets its own operation name, so
            // the two are not interchangeable.
            var response = _httpSender.PostAsync<Response<CreateNonStockAppendixResult>>(command, "inventory", "nonStockEntry", "createConvertedNonStockAppendixWithEntries");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Creates the non stock appendix with entries and registers appendix
        /// </summary>
        /// <returns>CreateNonStockAppendixResult</returns>
        public Task<Response<CreateNonStockAppendixResult>> CreateNonStockAppendixWithEntriesAsync(CreateNonStockAppendixWithEntriesCommand command)
        {
            // Differs from the converted variant above only in command type and operation string;
            // both come back as CreateNonStockAppendixResult.
            var response = _httpSender.PostAsync<Response<CreateNonStockAppendixResult>>(command, "inventory", "nonStockEntry", "createNonStockAppendixWithEntries");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Deletes the non stock entry
        /// </summary>
        /// <returns>Unit</returns>
        public Task<Response<Unit>> DeleteNonStockEntryAsync(DeleteNonStockEntryCommand command)
        {
            // Response<Unit> carries only the response envelope, with no payload value for the
            // deleted entry.
            var response = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "nonStockEntry", "deleteNonStockEntry");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Gets the non stock entry
        /// </summary>
        /// <returns>GetResult<NonStockEntry></returns>
        public Task<Response<GetResult<NonStockEntry>>> GetNonStockEntryAsync(GetNonStockEntryRequest request)
        {
            // Reads are sent as POST as well, with the request object as the body rather than as
            // query values.
            var response = _httpSender.PostAsync<Response<GetResult<NonStockEntry>>>(request, "inventory", "nonStockEntry", "getNonStockEntry");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Gets the non stock entry page
        /// </summary>
        /// <returns>NonStockEntryPagedResult</returns>
        public Task<Response<NonStockEntryPagedResult>> GetNonStockEntryPageAsync(GetNonStockEntryPageRequest request)
        {
            // The paging inputs travel inside GetNonStockEntryPageRequest; the page arrives as
            // NonStockEntryPagedResult.
            var response = _httpSender.PostAsync<Response<NonStockEntryPagedResult>>(request, "inventory", "nonStockEntry", "getNonStockEntryPage");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Registers the non stock entries
        /// </summary>
        /// <returns>Unit</returns>
        public Task<Response<Unit>> RegisterNonStockEntriesAsync(RegisterNonStockEntriesCommand command)
        {
            // Registration returns no payload, so the caller learns the outcome only from the
            // Response envelope or from the task faulting.
            var response = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "nonStockEntry", "registerNonStockEntries");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Updates the non stock entry
        /// </summary>
        /// <returns>Unit</returns>
        public Task<Response<Unit>> UpdateNonStockEntryAsync(UpdateNonStockEntryCommand command)
        {
            // Like delete and register, an update returns Response<Unit>.
            var response = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "nonStockEntry", "updateNonStockEntry");
            response.ConfigureAwait(false);
            return response;
        }

        #endregion

        #region Sync methods

        /// <summary>
        /// Creates the converted non stock appendices
        /// </summary>
        /// <returns>CreateConvertedNonStockAppendicesResult</returns>
        public Response<CreateConvertedNonStockAppendicesResult> CreateConvertedNonStockAppendices(CreateConvertedNonStockAppendicesCommand command)
        {
            // Every sync method wraps its blocking Post in this try/catch, which only adds a
            // warning log entry before the same exception propagates to the caller.
            try
            {
                return _httpSender.Post<Response<CreateConvertedNonStockAppendicesResult>>(command, "inventory", "nonStockEntry", "createConvertedNonStockAppendices");
            }
            catch (Exception e)
            {
                // e.ToString() writes the exception type, message, stack trace and inner
                // exceptions, not just the message.
                _log.Warn(e.ToString());
                // A bare throw rethrows the caught exception with its stack trace intact, so
                // callers see the failure from inside Post.
                throw;
            }
        }

        /// <summary>
        /// Creates the non stock appendix with entries and registers appendix
        /// </summary>
        /// <returns>CreateNonStockAppendixResult</returns>
        public Response<CreateNonStockAppendixResult> CreateConvertedNonStockAppendixWithEntries(CreateConvertedNonStockAppendixWithEntriesCommand command)
        {
            try
            {
                // Same operation string as CreateConvertedNonStockAppendixWithEntriesAsync, so the
                // sync and async forms reach the same remote action.
                return _httpSender.Post<Response<CreateNonStockAppendixResult>>(command, "inventory", "nonStockEntry", "createConvertedNonStockAppendixWithEntries");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Creates the non stock appendix with entries and registers appendix
        /// </summary>
        /// <returns>CreateNonStockAppendixResult</returns>
        public Response<CreateNonStockAppendixResult> CreateNonStockAppendixWithEntries(CreateNonStockAppendixWithEntriesCommand command)
        {
            try
            {
                // Same operation string as CreateNonStockAppendixWithEntriesAsync.
                return _httpSender.Post<Response<CreateNonStockAppendixResult>>(command, "inventory", "nonStockEntry", "createNonStockAppendixWithEntries");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Deletes the non stock entry
        /// </summary>
        /// <returns>Unit</returns>
        public Response<Unit> DeleteNonStockEntry(DeleteNonStockEntryCommand command)
        {
            try
            {
                // Same operation string as DeleteNonStockEntryAsync.
                return _httpSender.Post<Response<Unit>>(command, "inventory", "nonStockEntry", "deleteNonStockEntry");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets the non stock entry
        /// </summary>
        /// <returns>GetResult<NonStockEntry></returns>
        public Response<GetResult<NonStockEntry>> GetNonStockEntry(GetNonStockEntryRequest request)
        {
            try
            {
                // Same operation string as GetNonStockEntryAsync; the result is the GetResult
                // wrapper, not a bare NonStockEntry.
                return _httpSender.Post<Response<GetResult<NonStockEntry>>>(request, "inventory", "nonStockEntry", "getNonStockEntry");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets the non stock entry page
        /// </summary>
        /// <returns>NonStockEntryPagedResult</returns>
        public Response<NonStockEntryPagedResult> GetNonStockEntryPage(GetNonStockEntryPageRequest request)
        {
            try
            {
                // Same operation string as GetNonStockEntryPageAsync.
                return _httpSender.Post<Response<NonStockEntryPagedResult>>(request, "inventory", "nonStockEntry", "getNonStockEntryPage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Registers the non stock entries
        /// </summary>
        /// <returns>Unit</returns>
        public Response<Unit> RegisterNonStockEntries(RegisterNonStockEntriesCommand command)
        {
            try
            {
                // Same operation string as RegisterNonStockEntriesAsync.
                return _httpSender.Post<Response<Unit>>(command, "inventory", "nonStockEntry", "registerNonStockEntries");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Updates the non stock entry
        /// </summary>
        /// <returns>Unit</returns>
        public Response<Unit> UpdateNonStockEntry(UpdateNonStockEntryCommand command)
        {
            try
            {
                // Same operation string as UpdateNonStockEntryAsync, the last of the paired
                // operations.
                return _httpSender.Post<Response<Unit>>(command, "inventory", "nonStockEntry", "updateNonStockEntry");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        #endregion
    }
}
