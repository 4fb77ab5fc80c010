// Generated
#nullable disable


namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Removes the claim match named by ClaimId.
/// </summary>
public class RemoveClaimMatchChange : IClaimMatchChange
{
    public required int ClaimId { get; set; }
}
