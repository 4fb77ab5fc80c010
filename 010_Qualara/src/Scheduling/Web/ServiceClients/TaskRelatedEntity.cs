/*
 * Links a task to another entity by an optional numeric id, string identifier and type name.
 */
namespace Qualara.Scheduling.Web.ServiceClients;

public class TaskRelatedEntity
{
    public int? EntityId { get; set; }
    public string? EntityIdentifier { get; set; }
    public string? EntityType { get; set; }
}
