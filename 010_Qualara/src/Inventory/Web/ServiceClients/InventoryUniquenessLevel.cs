/*
 * A flag set where All is Product | Variant, that is 1 | 2 = 3.
 */
using System;

namespace Qualara.Inventory.Web.ServiceClients;

[Flags]
public enum InventoryUniquenessLevel
{
    Product = 1,
    Variant = 2,
    All = Product | Variant
}
