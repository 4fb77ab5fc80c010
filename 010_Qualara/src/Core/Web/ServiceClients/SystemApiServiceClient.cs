/*
 * Client for the gateway's system operations, with a blocking method and a Task-returning method
 * for each of ten operations. Every method forwards its request or command to the IHttpSender from
 * the WebClient base, together with "gateway", "system" and an operation name, and returns the
 * typed Response the sender yields. The blocking methods catch failures, write them as warnings
 * and rethrow; the Task methods do no catching, so their failures reach the caller unlogged.
 * Queries take Request objects and return typed results, while commands take Command objects and
 * return Response<Unit>.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Requests;
using Qualara.Core.Contract.Service.System;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Commands;

namespace Qualara.Core.Web.ServiceClients
{
    /// <summary>
    /// Implements the blocking contract and ISystemApiServiceAsync on one class, so one instance
    /// answers both styles of call; the generic base is bound to the blocking contract.
    /// </summary>
    internal class SystemApiServiceClient :
        WebClient<ISystemApiService>, 
        ISystemApiService,
        ISystemApiServiceAsync

    {
        /// <summary>
        /// All three dependencies go straight to the base, which supplies the _httpSender and _log
        /// fields used by every method below.
        /// </summary>
        public SystemApiServiceClient(
            WebClientConfiguration config, 
            ILog<SystemApiServiceClient> log, 
            IHttpSender httpSender) 
            : base(config, log, httpSender)
        {
        }
        /// <summary>
        /// Returns the client itself, so the base-typed Service view and this object are the same
        /// instance.
        /// </summary>
        public override ISystemApiService Service => this;
        /// <summary>
        /// Passes the same four arguments as GetMetadataPackageBody and returns the sender's task
        /// as is, leaving it to the caller to decide when and how to await it.
        /// </summary>
        public Task<Response<string>> GetMetadataPackageBodyAsync(GetMetadataPackageBodyRequest request)
        {
            var task = _httpSender.PostAsync<Response<string>>(request, "gateway", "system", "getMetadataPackageBody");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<string> GetMetadataPackageBody(GetMetadataPackageBodyRequest request)
        {
            try
            {
                return _httpSender.Post<Response<string>>(request, "gateway", "system", "getMetadataPackageBody");
            }
            catch (Exception e)
            {
                // e.ToString() logs the exception type, message and stack trace, not just the
                // message.
                _log.Warn(e.ToString());
                // A bare throw rethrows the caught exception with its stack trace intact, so
                // callers see the sender's own failure rather than a new one.
                throw;
            }
        }
        /// <summary>
        /// Fetches ServiceInfo; like the other Task methods it adds no logging, so callers must
        /// record failures themselves when awaiting.
        /// </summary>
        public Task<Response<ServiceInfo>> GetServiceInfoAsync(GetServiceInfoRequest request)
        {
            var task = _httpSender.PostAsync<Response<ServiceInfo>>(request, "gateway", "system", "getServiceInfo");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the service info query; any exception is logged at warning level before
        /// it propagates.
        /// </summary>
        public Response<ServiceInfo> GetServiceInfo(GetServiceInfoRequest request)
        {
            try
            {
                return _httpSender.Post<Response<ServiceInfo>>(request, "gateway", "system", "getServiceInfo");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Returns Response&lt;HeartbeatResult&gt;; the blocking Heartbeat below passes the
        /// identical operation name "heartbeat".
        /// </summary>
        public Task<Response<Contract.Service.System.Heartbeat.HeartbeatResult>> HeartbeatAsync(HeartbeatRequest request)
        {
            var task = _httpSender.PostAsync<Response<Contract.Service.System.Heartbeat.HeartbeatResult>>(request, "gateway", "system", "heartbeat");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Occupies the calling thread until the sender returns, so HeartbeatAsync suits threads
        /// that must stay responsive.
        /// </summary>
        public Response<Contract.Service.System.Heartbeat.HeartbeatResult> Heartbeat(HeartbeatRequest request)
        {
            try
            {
                return _httpSender.Post<Response<Contract.Service.System.Heartbeat.HeartbeatResult>>(request, "gateway", "system", "heartbeat");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// First of the command methods: these return Response&lt;Unit&gt;, so only the response
        /// wrapper carries information back.
        /// </summary>
        public Task<Response<Unit>> NotifyServiceIsOnlineAsync(NotifyServiceIsOnlineCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "gateway", "system", "notifyServiceIsOnline");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the online notification, with the same arguments plus logging and
        /// rethrow on failure.
        /// </summary>
        public Response<Unit> NotifyServiceIsOnline(NotifyServiceIsOnlineCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "gateway", "system", "notifyServiceIsOnline");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// The command object is sent exactly as given; this client performs no checks on it and
        /// makes no changes to it.
        /// </summary>
        public Task<Response<Unit>> NotifyServiceMetadataUpdatedAsync(NotifyServiceMetadataUpdatedCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "gateway", "system", "notifyServiceMetadataUpdated");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> NotifyServiceMetadataUpdated(NotifyServiceMetadataUpdatedCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "gateway", "system", "notifyServiceMetadataUpdated");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Posts the resend command under "resendOutgoingMessage"; nothing here retries or
        /// deduplicates, so repeated calls send repeated commands.
        /// </summary>
        public Task<Response<Unit>> ResendOutgoingMessageAsync(ResendOutgoingMessageCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "gateway", "system", "resendOutgoingMessage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> ResendOutgoingMessage(ResendOutgoingMessageCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "gateway", "system", "resendOutgoingMessage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Posts RunModelInitializersCommand; the client neither validates the command nor awaits
        /// the task, leaving both to the caller.
        /// </summary>
        public Task<Response<Unit>> RunModelInitializersAsync(RunModelInitializersCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "gateway", "system", "runModelInitializers");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> RunModelInitializers(RunModelInitializersCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "gateway", "system", "runModelInitializers");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Returns the pending task; this client applies no timeout of its own, so any time limit
        /// comes from the sender.
        /// </summary>
        public Task<Response<Unit>> UpdateDatabaseAsync(UpdateDatabaseCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "gateway", "system", "updateDatabase");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateDatabase(UpdateDatabaseCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "gateway", "system", "updateDatabase");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// The command type is written with its Contract.Service.System namespace, both here and in
        /// the blocking form below.
        /// </summary>
        public Task<Response<Unit>> UpdateTenantsMetadataAsync(Contract.Service.System.UpdateTenantsMetadataCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "gateway", "system", "updateTenantsMetadata");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateTenantsMetadata(Contract.Service.System.UpdateTenantsMetadataCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "gateway", "system", "updateTenantsMetadata");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// As with every pair, the sync and async variants share the same route strings, so
        /// changing one means changing both.
        /// </summary>
        public Task<Response<Unit>> UploadMetadataPackageAsync(UploadMetadataPackageCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "gateway", "system", "uploadMetadataPackage");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UploadMetadataPackage(UploadMetadataPackageCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "gateway", "system", "uploadMetadataPackage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
