/*
 * Maps one entity id to invalid account numbers rather than ids; the list starts empty.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class EntityToInvalidAccounts
{
    public EntityToInvalidAccounts()
    {
        InvalidAccountNumbers = new List<int>();
    }
    public int EntityId { get; set; }
    public IList<int> InvalidAccountNumbers { get; set; }
}
