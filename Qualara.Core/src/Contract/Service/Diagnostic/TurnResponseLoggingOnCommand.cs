/*
 * Turns response logging on in the shared diagnostic state, after the current user passes the DBO
 * admin check. The command can carry an optional maximum body length, which Validate restricts to
 * a range and which is passed to the diagnostic state.
 */
using Qualara.Core.Authentication;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Commands;
using Qualara.Core.Diagnostic;
using Qualara.Core.Extensions;
using Qualara.Core.Validation.Guards.Validators;
using Qualara.Core.Validation.Guards;
using System.Threading.Tasks;

namespace Qualara.Core.Contract.Service.Diagnostic
    ;

public class TurnResponseLoggingOnCommand : Command, Qualara.Core.Api.IAsyncServerRequest<Unit>
{
    private IDiagnosticState diagnosticState;
    private ICurrentUserContext currentUserContext;

    /// <summary>
    /// When present, validation keeps this between 1 and 1024 * 1024 = 1048576.
    /// </summary>
    public Optional<int> MaxBodyLength { get; init; }

    public TurnResponseLoggingOnCommand(IDiagnosticState diagnosticState, ICurrentUserContext currentUserContext)
    {
        this.diagnosticState = diagnosticState;
        this.currentUserContext = currentUserContext;
    }

    public override void Validate()
    {
        // A missing value passes validation, and a present value must fall within the range; for
        // example, 0 or 2000000 is rejected.
        Verify.Ensure(this, it => it.MaxBodyLength)
            .IsNoneOr()
            .IsInRange(1, 1024 * 1024);
    }    

    public Task<Unit> ExecuteAsync()
    {
        // The admin check runs before the state changes, so a check that throws leaves logging as
        // it was.
        currentUserContext.EnsureDboAdmin();

        // Passes null when the Optional itself is null, and otherwise passes its Value.
        diagnosticState.TurnResponseLoggingOn(MaxBodyLength?.Value);

        return Unit.Value.AsTask();
    }
}
