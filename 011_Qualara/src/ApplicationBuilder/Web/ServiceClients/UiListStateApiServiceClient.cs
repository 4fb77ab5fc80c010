/*
 * Sends each UI list-state operation to a remote service as an HTTP POST through the inherited
 * sender. Every call passes the payload object plus three strings: "appBuilder", "uiListState" and
 * an operation name. Each operation is a pair of methods. The async method hands back the sender's
 * task untouched. The sync method calls the blocking Post, logs any exception at warning level and
 * rethrows it. The class returns itself as the base client's Service, so callers reach the same
 * methods through the base type or either interface.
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
    /// Both interfaces are served by one instance over one sender. The two methods of each pair
    /// repeat their payload type, response type and operation string separately, so a change to one
    /// must be copied to its twin.
    /// </summary>
    internal class UiListStateApiServiceClient :
        WebClient<IUiListStateApiServiceAsyncClient>,
        IUiListStateApiServiceAsyncClient,
        IUiListStateApiServiceClient
    {
        /// <summary>
        /// Adds no logic of its own and just passes config, the typed logger and the sender to the
        /// base class. The _log and _httpSender members used below are not declared in this class,
        /// so they come from that base.
        /// </summary>
        public UiListStateApiServiceClient(
            WebClientConfiguration config,
            ILog<UiListStateApiServiceClient> log,
            IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Hands out this same instance, so code holding only the base WebClient reaches the async
        /// methods declared below.
        /// </summary>
        public override IUiListStateApiServiceAsyncClient Service => this;

        /// <summary>
        /// Returns the sender's task without awaiting it or catching anything. A failure, whether
        /// thrown at once or carried by the task, reaches the caller without the warning the sync
        /// form writes.
        /// </summary>
        public Task<Response<int>> CreateUiListStateAsync(CreateUiListStateCommand command)
        {
            // The third string picks the operation. The first two are identical in every call in
            // this class.
            var result = _httpSender.PostAsync<Response<int>>(
                command,
                "appBuilder",
                "uiListState",
                "createUiListState");

            result.ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Unlike the tab-container client, which uses CreateResult, the create response here
        /// carries a plain int.
        /// </summary>
        public Response<int> CreateUiListState(CreateUiListStateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(
                    command,
                    "appBuilder",
                    "uiListState",
                    "createUiListState");
            }
            catch (Exception e)
            {
                // e.ToString() records the exception type, message, inner exceptions and stack
                // trace in one entry.
                _log.Warn(e.ToString());
                // A bare throw rethrows the same exception object with its original stack, so
                // callers catch exactly what the sender raised, after the warning is logged.
                throw;
            }
        }

        public Task<Response<DeleteResultCode>> DeleteUiListStateAsync(DeleteUiListStateCommand command)
        {
            var result = _httpSender.PostAsync<Response<DeleteResultCode>>(
                command,
                "appBuilder",
                "uiListState",
                "deleteUiListState");

            result.ConfigureAwait(false);

            return result;
        }

        public Response<DeleteResultCode> DeleteUiListState(DeleteUiListStateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(
                    command,
                    "appBuilder",
                    "uiListState",
                    "deleteUiListState");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads go out as POST too, with the request object as the payload, just like the
        /// commands.
        /// </summary>
        public Task<Response<GetResult<UiListState>>> GetUiListStateAsync(GetUiListStateRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<UiListState>>>(
                request,
                "appBuilder",
                "uiListState",
                "getUiListState");

            result.ConfigureAwait(false);

            return result;
        }

        public Response<GetResult<UiListState>> GetUiListState(GetUiListStateRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<UiListState>>>(
                    request,
                    "appBuilder",
                    "uiListState",
                    "getUiListState");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The page result type is specific to list states, unlike the GetResult wrapper used by
        /// the single-item and model reads.
        /// </summary>
        public Task<Response<UiListStatePageResult>> GetUiListStatePageAsync(GetUiListStatePageRequest request)
        {
            var result = _httpSender.PostAsync<Response<UiListStatePageResult>>(
                request,
                "appBuilder",
                "uiListState",
                "getUiListStatePage");

            result.ConfigureAwait(false);

            return result;
        }

        public Response<UiListStatePageResult> GetUiListStatePage(GetUiListStatePageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<UiListStatePageResult>>(
                    request,
                    "appBuilder",
                    "uiListState",
                    "getUiListStatePage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<UiListStatesModel>>> GetUiListStatesModelAsync(GetUiListStatesModelRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<UiListStatesModel>>>(
                request,
                "appBuilder",
                "uiListState",
                "getUiListStatesModel");

            result.ConfigureAwait(false);

            return result;
        }

        public Response<GetResult<UiListStatesModel>> GetUiListStatesModel(GetUiListStatesModelRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<UiListStatesModel>>>(
                    request,
                    "appBuilder",
                    "uiListState",
                    "getUiListStatesModel");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// SetUiStateIsDefaultResult is the same response type the tab-container client uses for
        /// its own set-default operation.
        /// </summary>
        public Task<Response<SetUiStateIsDefaultResult>> SetUiListStateIsDefaultAsync(SetUiListStateIsDefaultCommand command)
        {
            var result = _httpSender.PostAsync<Response<SetUiStateIsDefaultResult>>(
                command,
                "appBuilder",
                "uiListState",
                "setUiListStateIsDefault");

            result.ConfigureAwait(false);

            return result;
        }

        public Response<SetUiStateIsDefaultResult> SetUiListStateIsDefault(SetUiListStateIsDefaultCommand command)
        {
            try
            {
                return _httpSender.Post<Response<SetUiStateIsDefaultResult>>(
                    command,
                    "appBuilder",
                    "uiListState",
                    "setUiListStateIsDefault");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Unit gives the response no value of its own to carry back.
        /// </summary>
        public Task<Response<Unit>> SetUiListStateIsDefaultForOrganizationalUnitAsync(SetUiListStateIsDefaultForOrganizationalUnitCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(
            command,
            "appBuilder",
            "uiListState",
            "setUiListStateIsDefaultForOrganizationalUnit");

            result.ConfigureAwait(false);

            return result;
        }

        public Response<Unit> SetUiListStateIsDefaultForOrganizationalUnit(SetUiListStateIsDefaultForOrganizationalUnitCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(
                    command,
                    "appBuilder",
                    "uiListState",
                    "setUiListStateIsDefaultForOrganizationalUnit");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Like the organizational-unit default, update returns Response&lt;Unit&gt; rather than a
        /// result value.
        /// </summary>
        public Task<Response<Unit>> UpdateUiListStateAsync(UpdateUiListStateCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(
                command,
                "appBuilder",
                "uiListState",
                "updateUiListState");

            result.ConfigureAwait(false);

            return result;
        }

        public Response<Unit> UpdateUiListState(UpdateUiListStateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(
                    command,
                    "appBuilder",
                    "uiListState",
                    "updateUiListState");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
