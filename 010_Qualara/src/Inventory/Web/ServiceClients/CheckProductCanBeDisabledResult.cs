/*
 * Result pairing a HasRestrictions flag with a list of restriction kinds that starts empty rather
 * than null.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckProductCanBeDisabledResult
{
    public bool HasRestrictions { get; set; }
    public System.Collections.Generic.IList<DisableProductRestrictionKind> RestrictionKinds { get; set; } = new System.Collections.Generic.List<DisableProductRestrictionKind>();
}
