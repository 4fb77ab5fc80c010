/*
 * Flags enum of tenant properties; Features is bit 1, and 0 means no property is set.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients;

[Flags]
public enum TenantProperties
{
    Features = 1,
}
