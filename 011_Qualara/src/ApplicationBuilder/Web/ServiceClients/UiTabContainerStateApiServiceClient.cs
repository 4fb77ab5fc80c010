/*
 * Sends each UI tab-container state operation to a remote service as an HTTP POST through the
 * inherited sender. Every call passes the payload object, then "appBuilder", "uiTabContainerState"
 * and an operation name. Operations come in pairs. The async form returns the sender's task as it
 * is. The sync form calls the blocking Post, writes the exception text to the log as a warning and
 * rethrows. The class extends the generic web client and returns itself as Service, so the base
 * type and both interfaces lead to the same methods.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    /// <summary>
    /// One instance serves both the async and the sync interface. Each operation's route strings
    /// and response type are written twice, once per method of the pair, and must stay equal.
    /// </summary>
    internal class UiTabContainerStateApiServiceClient :
        WebClient<IUiTabContainerStateApiServiceAsyncClient>,
        IUiTabContainerStateApiServiceAsyncClient,
        IUiTabContainerStateApiServiceClient
    {
        /// <summary>
        /// Passes config, the typed logger and the sender straight to the base class, which
        /// supplies the _log and _httpSender members the methods rely on.
        /// </summary>
        public UiTabContainerStateApiServiceClient(
            WebClientConfiguration config,
            ILog<UiTabContainerStateApiServiceClient> log,
            IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returning this makes Service resolve to this object, so the async methods here are the
        /// ones it exposes.
        /// </summary>
        public override IUiTabContainerStateApiServiceAsyncClient Service => this;

        /// <summary>
        /// Returns the task without awaiting or wrapping it. Any failure reaches the caller with no
        /// warning logged here.
        /// </summary>
        public Task<Response<CreateResult>> CreateUiTabContainerStateAsync(CreateUiTabContainerStateCommand command)
        {
            // CreateResult is the response type here, whereas the list-state client's create
            // returns a plain int.
            var result = _httpSender.PostAsync<Response<CreateResult>>(
                command,
                "appBuilder",
                "uiTabContainerState",
                "createUiTabContainerState");

            result.ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Same route strings as the async create. If either one changes, the two forms would call
        /// different operations.
        /// </summary>
        public Response<CreateResult> CreateUiTabContainerState(CreateUiTabContainerStateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(
                    command,
                    "appBuilder",
                    "uiTabContainerState",
                    "createUiTabContainerState");
            }
            catch (Exception e)
            {
                // e.ToString() puts the type, message, inner exceptions and stack trace into a
                // single warning.
                _log.Warn(e.ToString());
                // The bare throw keeps the original exception and stack trace, so callers see the
                // sender's own exception after it has been logged.
                throw;
            }
        }

        /// <summary>
        /// Delete is sent as POST with the command as payload, like every other operation in this
        /// class.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteUiTabContainerStateAsync(DeleteUiTabContainerStateCommand command)
        {
            var result = _httpSender.PostAsync<Response<DeleteResultCode>>(
                command,
                "appBuilder",
                "uiTabContainerState",
                "deleteUiTabContainerState");

            result.ConfigureAwait(false);

            return result;
        }

        public Response<DeleteResultCode> DeleteUiTabContainerState(DeleteUiTabContainerStateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(
                    command,
                    "appBuilder",
                    "uiTabContainerState",
                    "deleteUiTabContainerState");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Single reads are wrapped in GetResult inside Response, matching the states-model read
        /// further down.
        /// </summary>
        public Task<Response<GetResult<UiTabContainerState>>> GetUiTabContainerStateAsync(GetUiTabContainerStateRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<UiTabContainerState>>>(
                request,
                "appBuilder",
                "uiTabContainerState",
                "getUiTabContainerState");

            result.ConfigureAwait(false);

            return result;
        }

        public Response<GetResult<UiTabContainerState>> GetUiTabContainerState(GetUiTabContainerStateRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<UiTabContainerState>>>(
                    request,
                    "appBuilder",
                    "uiTabContainerState",
                    "getUiTabContainerState");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The page read returns its own page type instead of a GetResult wrapper.
        /// </summary>
        public Task<Response<UiTabContainerStatePageResult>> GetUiTabContainerStatePageAsync(GetUiTabContainerStatePageRequest request)
        {
            var result = _httpSender.PostAsync<Response<UiTabContainerStatePageResult>>(
                request,
                "appBuilder",
                "uiTabContainerState",
                "getUiTabContainerStatePage");

            result.ConfigureAwait(false);

            return result;
        }

        public Response<UiTabContainerStatePageResult> GetUiTabContainerStatePage(GetUiTabContainerStatePageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<UiTabContainerStatePageResult>>(
                    request,
                    "appBuilder",
                    "uiTabContainerState",
                    "getUiTabContainerStatePage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Requests the states model through the same POST route pattern, with
        /// "getUiTabContainerStatesModel" as the operation.
        /// </summary>
        public Task<Response<GetResult<UiTabContainerStatesModel>>> GetUiTabContainerStatesModelAsync(GetUiTabContainerStatesModelRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<UiTabContainerStatesModel>>>(
                request,
                "appBuilder",
                "uiTabContainerState",
                "getUiTabContainerStatesModel");

            result.ConfigureAwait(false);

            return result;
        }

        public Response<GetResult<UiTabContainerStatesModel>> GetUiTabContainerStatesModel(GetUiTabContainerStatesModelRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<UiTabContainerStatesModel>>>(
                    request,
                    "appBuilder",
                    "uiTabContainerState",
                    "getUiTabContainerStatesModel");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// SetUiStateIsDefaultResult is shared with the list-state client's set-default operation.
        /// </summary>
        public Task<Response<SetUiStateIsDefaultResult>> SetUiTabContainerStateIsDefaultAsync(SetUiTabContainerStateIsDefaultCommand command)
        {
            var result = _httpSender.PostAsync<Response<SetUiStateIsDefaultResult>>(
                command,
                "appBuilder",
                "uiTabContainerState",
                "setUiTabContainerStateIsDefault");

            result.ConfigureAwait(false);

            return result;
        }

        public Response<SetUiStateIsDefaultResult> SetUiTabContainerStateIsDefault(SetUiTabContainerStateIsDefaultCommand command)
        {
            try
            {
                return _httpSender.Post<Response<SetUiStateIsDefaultResult>>(
                    command,
                    "appBuilder",
                    "uiTabContainerState",
                    "setUiTabContainerStateIsDefault");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The operation string repeats this method's spelling exactly. Changing the string alone
        /// changes what is sent, while the interface member keeps its name.
        /// </summary>
        public Task<Response<Unit>> SetUiTanContainerStateIsDefaultForOrganizationalUnitAsync(SetUiTanContainerStateIsDefaultForOrganizationalUnitCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(
                command,
                "appBuilder",
                "uiTabContainerState",
                "setUiTanContainerStateIsDefaultForOrganizationalUnit");

            result.ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Must send the same operation string as the async method above, or the two forms reach
        /// different operations.
        /// </summary>
        public Response<Unit> SetUiTanContainerStateIsDefaultForOrganizationalUnit(SetUiTanContainerStateIsDefaultForOrganizationalUnitCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(
                    command,
                    "appBuilder",
                    "uiTabContainerState",
                    "setUiTanContainerStateIsDefaultForOrganizationalUnit");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update returns Response&lt;Unit&gt;, so no value comes back beyond the response itself.
        /// </summary>
        public Task<Response<Unit>> UpdateUiTabContainerStateAsync(UpdateUiTabContainerStateCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(
                command,
                "appBuilder",
                "uiTabContainerState",
                "updateUiTabContainerState");

            result.ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Like every sync method here, it logs the exception as a warning and rethrows it, and
        /// never returns a default response in place of an error.
        /// </summary>
        public Response<Unit> UpdateUiTabContainerState(UpdateUiTabContainerStateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(
                    command,
                    "appBuilder",
                    "uiTabContainerState",
                    "updateUiTabContainerState");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
