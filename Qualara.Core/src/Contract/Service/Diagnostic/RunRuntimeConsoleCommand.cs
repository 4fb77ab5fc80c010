/*
 * Carries a console command text to the diagnostic API service, and validation rejects text that
 * is empty or only whitespace.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Batching;
using Qualara.Core.Validation.Guards;
using Qualara.Core.Validation.Guards.Validators;

namespace Qualara.Core.Contract.Service.Diagnostic
    ;

public class RunRuntimeConsoleCommand : Command<IDiagnosticApiService, Unit>
{
    public required string Command { get; init; }

    public override void Validate()
    {
        Verify.Ensure(this, it => it.Command)
            .IsNotEmptyOrWhiteSpace();
    }

    /// <summary>
    /// Forwards the command itself to the service, which receives Command through this object.
    /// </summary>
    protected override Response<Unit> ApplyImpl(IDiagnosticApiService service) => service.RunRuntimeConsoleCommand(this);
}
