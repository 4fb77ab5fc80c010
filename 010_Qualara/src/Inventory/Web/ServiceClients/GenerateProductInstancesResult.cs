/*
 * Holds the generated instance infos; the list starts empty rather than null.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class GenerateProductInstancesResult
{
    public IList<ProductInstanceInfo> Instances { get; set; } = [];
}
