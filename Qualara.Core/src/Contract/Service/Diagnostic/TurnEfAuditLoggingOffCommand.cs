/*
 * Switches EF audit logging off by setting the flag on an injected EfAuditLoggerConfig, with no
 * input to validate.
 */
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Commands;
using Qualara.Core.Diagnostic;
using Qualara.Core.Extensions;
using System.Threading.Tasks;

namespace Qualara.Core.Contract.Service.Diagnostic
{
    public class TurnEfAuditLoggingOffCommand : Command, Qualara.Core.Api.IAsyncServerRequest<Unit>
    {
        /// <summary>
        /// The flag is set on this injected instance, so the change is seen by every holder of the
        /// same instance.
        /// </summary>
        private EfAuditLoggerConfig efAuditLogger;

        public TurnEfAuditLoggingOffCommand(EfAuditLoggerConfig efAuditLogger)
        {
            this.efAuditLogger = efAuditLogger;
        }

        public override void Validate() { }

        public Task<Unit> ExecuteAsync()
        {
            // Setting false a second time leaves the flag unchanged, so repeated calls are
            // harmless.
            efAuditLogger.IsLoggingOn = false;

            return Unit.Value.AsTask();
        }
    }
}
