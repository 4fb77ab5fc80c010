/*
 * Carries a nullable entity id and an InheritFromCategory flag, and the two are set independently.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class EntityIdOverride
{
    public int? EntityId { get; set; }

    public bool InheritFromCategory { get; set; }
}
