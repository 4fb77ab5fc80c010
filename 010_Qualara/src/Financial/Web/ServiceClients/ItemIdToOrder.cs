/*
 * Maps one item id to its Order position.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class ItemIdToOrder
{
    public int ItemId { get; set; }
    public int Order { get; set; }
}
