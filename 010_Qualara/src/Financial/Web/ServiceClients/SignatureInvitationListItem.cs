namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// One row of an invitation list with creation and expiry times, a State, and nullable SignedAt and
/// Url values.
/// </summary>
public class SignatureInvitationListItem
{
    public DateTimeOffset CreatedAt { get; set; }
    public DateTimeOffset ExpiresAt { get; set; }
    public int Id { get; set; }
    public DateTimeOffset? SignedAt { get; set; }
    public SignatureInvitationState State { get; set; }
    public string? Url { get; set; }
}
