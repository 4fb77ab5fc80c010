/*
 * A parameterless command that asks the diagnostic API service to turn request logging on.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Batching;

namespace Qualara.Core.Contract.Service.Diagnostic
    ;

public class TurnRequestLoggingOnCommand : Command<IDiagnosticApiService, Unit>
{
    public override void Validate()
    {
    }

    /// <summary>
    /// The command carries no data, so it is passed along only as the request object.
    /// </summary>
    protected override Response<Unit> ApplyImpl(IDiagnosticApiService service)
        => service.TurnRequestLoggingOn(this);
}
