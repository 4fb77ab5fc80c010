/*
 * Switches request and response logging on and off at run time; response logging takes an optional
 * body length limit, read back through ResponseBodyLogDetails.
 */
namespace Qualara.Core.Diagnostic
{
    public interface IDiagnosticState
    {
        void TurnRequestLoggingOn();

        void TurnRequestLoggingOff();

        bool IsRequestLoggingOn { get; }

        void TurnResponseLoggingOn(int? maxBodyLength);

        void TurnResponseLoggingOff();

        ResponseBodyLogDetails ResponseBodyLogDetails { get; }
    }
}
