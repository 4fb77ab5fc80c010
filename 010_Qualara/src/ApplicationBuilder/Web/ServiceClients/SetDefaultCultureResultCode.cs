namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// Result codes for setting a default culture; Success is 1, so zero matches no member.
/// </summary>
public enum SetDefaultCultureResultCode
{
    Success = 1,
    CultureInactive = 2,
    NotExists = 3,
}
