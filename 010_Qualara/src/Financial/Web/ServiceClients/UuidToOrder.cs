/*
 * Links a Guid to an integer order position, one pair per object.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class UuidToOrder
{
    public int Order { get; set; }

    public Guid Uuid { get; set; }
}
