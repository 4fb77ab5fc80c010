namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// Subscription kinds where None is 0, so an unset value reads as None.
/// </summary>
public enum SaperaMobileSubscriptionKind
{
    None = 0,
    Full = 1,
    Basic = 2,
}
