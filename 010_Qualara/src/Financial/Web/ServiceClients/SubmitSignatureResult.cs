namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Carries a ResultKind alongside a separate Success flag.
/// </summary>
public class SubmitSignatureResult
{
    public SubmitSignatureResultKind ResultKind { get; set; }
    public bool Success { get; set; }
}
