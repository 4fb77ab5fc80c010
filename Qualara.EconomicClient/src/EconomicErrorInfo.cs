/*
 * Carries the details of an error returned by the remote API and joins them into one display line.
 */
namespace Qualara.EconomicClient;

public class EconomicErrorInfo
{
    public string? Message { get; set; }
    public string? ErrorCode { get; set; }
    public string? DeveloperHint { get; set; }
    public string? LogId { get; set; }
    public int? HttpStatusCode { get; set; }
    public DateTime? LogTime { get; set; }
    public string? SchemaPath { get; set; }

    public string GetDisplayText()
    {
        // Null parts concatenate as empty; e.g. code E1, message Bad, hint X gives "E1:Bad(X)".
        var s = ErrorCode + ":" + Message;
        var hint = DeveloperHint;
        if (!string.IsNullOrWhiteSpace(hint))
            s += "(" + hint + ")";
        return s;
    }
}
