/*
 * None is 1, not 0, so a default-initialized value is not None.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public enum InstanceRequirementOnPurchaseKind
{
    None = 1,
    OneInstancePerLine,
    Drafts
}
