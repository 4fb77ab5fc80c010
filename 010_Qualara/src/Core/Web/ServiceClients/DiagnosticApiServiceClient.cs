/*
 * Sends diagnostic commands to the remote "diagnostic" service over HTTP: resetting caches,
 * running a runtime console command, and switching EF audit logging, request logging and response
 * logging on or off. Each command object is posted through the shared sender with the route parts
 * "gateway", "diagnostic" and an operation name, and every reply is typed as Response<Unit>. Each
 * operation has an Async method that hands back the sender's task directly and a blocking method
 * that logs a failure as a warning before rethrowing it.
 */
#pragma warning disable

using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Service.Diagnostic;
using System.Threading.Tasks;
using System;
using Qualara.Core.Contract.WebClient;

// NOT EDITABLE - GENERATED CODE
#nullable enable

namespace Qualara.Core.Web.ServiceClients
{
    /// <summary>
    /// Implements the diagnostic service interface by forwarding every call to the remote endpoint;
    /// no method here inspects or changes the command before sending it.
    /// </summary>
    internal class DiagnosticApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<Qualara.Core.Contract.Service.Diagnostic.IDiagnosticApiService>, Qualara.Core.Contract.Service.Diagnostic.IDiagnosticApiService
    {
        /// <summary>
        /// The constructor only passes its three dependencies to the base class, whose sender and
        /// logger fields are used by every method below.
        /// </summary>
        public DiagnosticApiServiceClient(WebClientConfiguration config,
            ILog<DiagnosticApiServiceClient> log,
            IHttpSender httpSender) : base(config, log, httpSender)
        { }
            
        /// <summary>
        /// Exposes this instance as the service, so code that asks the base client for Service gets
        /// these remote calls.
        /// </summary>
        public override Qualara.Core.Contract.Service.Diagnostic.IDiagnosticApiService Service => this;

        /// <summary>
        /// Returns the pending task without awaiting it, so nothing is logged here; the caller must
        /// await it to see the result or the error.
        /// </summary>
        public Task<Response<Unit>> ResetCachesAsync(ResetCachesCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "gateway", "diagnostic", "resetCaches");
            task.ConfigureAwait(false);
            return task;
        }

        
        /// <summary>
        /// Blocks until the sender returns the typed response; on any exception the full text,
        /// stack trace included, goes to the warning log and the original exception propagates
        /// unchanged.
        /// </summary>
        public Response<Unit> ResetCaches(ResetCachesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "gateway", "diagnostic", "resetCaches");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString()); throw;
            }
        }

        /// <summary>
        /// The operation name string must match the server's route exactly; here it differs from
        /// the method name only in its lowercase first letter and the missing Async suffix.
        /// </summary>
        public Task<Response<Unit>> RunRuntimeConsoleCommandAsync(RunRuntimeConsoleCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "gateway", "diagnostic", "runRuntimeConsoleCommand");
            task.ConfigureAwait(false);
            return task;
        }

        
        public Response<Unit> RunRuntimeConsoleCommand(RunRuntimeConsoleCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "gateway", "diagnostic", "runRuntimeConsoleCommand");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString()); throw;
            }
        }

        /// <summary>
        /// Switching EF audit logging on and off uses two separate operations with distinct routes
        /// and command types, not one command carrying a flag.
        /// </summary>
        public Task<Response<Unit>> TurnEfAuditLoggingOffAsync(TurnEfAuditLoggingOffCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "gateway", "diagnostic", "turnEfAuditLoggingOff");
            task.ConfigureAwait(false);
            return task;
        }

        
        public Response<Unit> TurnEfAuditLoggingOff(TurnEfAuditLoggingOffCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "gateway", "diagnostic", "turnEfAuditLoggingOff");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString()); throw;
            }
        }

        public Task<Response<Unit>> TurnEfAuditLoggingOnAsync(TurnEfAuditLoggingOnCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "gateway", "diagnostic", "turnEfAuditLoggingOn");
            task.ConfigureAwait(false);
            return task;
        }

        
        public Response<Unit> TurnEfAuditLoggingOn(TurnEfAuditLoggingOnCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "gateway", "diagnostic", "turnEfAuditLoggingOn");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString()); throw;
            }
        }

        /// <summary>
        /// Request logging and response logging are switched independently, each through its own
        /// pair of On and Off routes and command types.
        /// </summary>
        public Task<Response<Unit>> TurnRequestLoggingOffAsync(TurnRequestLoggingOffCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "gateway", "diagnostic", "turnRequestLoggingOff");
            task.ConfigureAwait(false);
            return task;
        }

        
        public Response<Unit> TurnRequestLoggingOff(TurnRequestLoggingOffCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "gateway", "diagnostic", "turnRequestLoggingOff");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString()); throw;
            }
        }

        public Task<Response<Unit>> TurnRequestLoggingOnAsync(TurnRequestLoggingOnCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "gateway", "diagnostic", "turnRequestLoggingOn");
            task.ConfigureAwait(false);
            return task;
        }

        
        public Response<Unit> TurnRequestLoggingOn(TurnRequestLoggingOnCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "gateway", "diagnostic", "turnRequestLoggingOn");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString()); throw;
            }
        }

        public Task<Response<Unit>> TurnResponseLoggingOffAsync(TurnResponseLoggingOffCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "gateway", "diagnostic", "turnResponseLoggingOff");
            task.ConfigureAwait(false);
            return task;
        }

        
        public Response<Unit> TurnResponseLoggingOff(TurnResponseLoggingOffCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "gateway", "diagnostic", "turnResponseLoggingOff");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString()); throw;
            }
        }

        public Task<Response<Unit>> TurnResponseLoggingOnAsync(TurnResponseLoggingOnCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "gateway", "diagnostic", "turnResponseLoggingOn");
            task.ConfigureAwait(false);
            return task;
        }

        
        public Response<Unit> TurnResponseLoggingOn(TurnResponseLoggingOnCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "gateway", "diagnostic", "turnResponseLoggingOn");
            }
            catch (Exception e)
            {
                // As in every blocking method here, the catch only logs; it never swallows the
                // exception or turns it into a failed Response.
                _log.Warn(e.ToString()); throw;
            }
        }
    }
}

#nullable restore
#pragma warning restore
