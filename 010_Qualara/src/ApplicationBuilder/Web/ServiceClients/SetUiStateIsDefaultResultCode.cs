namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// Result codes where Success is 0, so an unset value reads as Success.
/// </summary>
public enum SetUiStateIsDefaultResultCode
{
    Success = 0,
    NotExpectedAccessKind = 1,
}
