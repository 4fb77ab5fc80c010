/*
 * Owner reference whose three members are all nullable and start as null.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ClaimOwnerReference
{
    public string? DisplayName { get; set; }
    public string? Identifier { get; set; }
    public int? OwnerId { get; set; }
}
