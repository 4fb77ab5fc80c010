/*
 * Minimal operator reference made of an id and a display name.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class OperatorInfo
{
    public string DisplayName { get; set; }

    public int Id { get; set; }
}
