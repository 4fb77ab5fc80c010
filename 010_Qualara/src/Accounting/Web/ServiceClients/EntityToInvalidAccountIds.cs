/*
 * Maps one entity id to a list of invalid account ids; the list starts empty.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class EntityToInvalidAccountIds
{
    public EntityToInvalidAccountIds()
    {
        InvalidAccountIds = new List<int>();
    }
    public int EntityId { get; set; }
    public IList<int> InvalidAccountIds { get; set; }
}
