/*
 * Holds one string constant, Value, used as the free subscription identifier.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public static class SaperaMobileFreeSubscriptionId
{
    public const string Value = "00000000-0000-0000-0000-000000000000";
}
