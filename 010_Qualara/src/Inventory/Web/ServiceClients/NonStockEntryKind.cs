/*
 * Unknown = 0 is the default value; the other kinds are set explicitly from 1 to 6.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public enum NonStockEntryKind
{
    Unknown = 0,

    ServiceProduct = 1,

    BundleProductPart = 2,

    Claim = 3,

    GroupedProduct = 4,

    Converted = 5,

    CreditNote = 6
}
