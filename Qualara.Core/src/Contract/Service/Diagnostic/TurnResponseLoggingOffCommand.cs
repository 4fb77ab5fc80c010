/*
 * Turns response logging off in the shared diagnostic state, after the current user passes the DBO
 * admin check. The command takes no input, so Validate is empty.
 */
using Qualara.Core.Authentication;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Commands;
using Qualara.Core.Diagnostic;
using Qualara.Core.Extensions;
using System.Threading.Tasks;

namespace Qualara.Core.Contract.Service.Diagnostic
    ;

public class TurnResponseLoggingOffCommand : Command, Qualara.Core.Api.IAsyncServerRequest<Unit>
{
    private IDiagnosticState diagnosticState;
    private ICurrentUserContext currentUserContext;

    public TurnResponseLoggingOffCommand(IDiagnosticState diagnosticState, ICurrentUserContext currentUserContext)
    {
        this.diagnosticState = diagnosticState;
        this.currentUserContext = currentUserContext;
    }

    public override void Validate()
    {
    }

    public Task<Unit> ExecuteAsync()
    {
        // The admin check runs first, so a check that throws stops the command before the
        // diagnostic state changes.
        currentUserContext.EnsureDboAdmin();

        // The change is made on the injected diagnostic state, so it applies wherever that same
        // instance is used.
        diagnosticState.TurnResponseLoggingOff();

        return Unit.Value.AsTask();
    }
}
