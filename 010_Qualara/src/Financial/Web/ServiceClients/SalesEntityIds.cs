/*
 * Groups integer ids under one entity type string; the constructor starts the list empty.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class SalesEntityIds
{
    public IList<int> EntityIds { get; set; }
    public string EntityType { get; set; }

    public SalesEntityIds()
    {
        EntityIds = new List<int>();
    }
}
