/*
 * A flag set with one member, MainProductSupplier = 1; the value 0 means no properties are
 * selected.
 */
using System;

namespace Qualara.Inventory.Web.ServiceClients;

[Flags]
public enum InventoryEntryInfoProperties
{
    MainProductSupplier = 1
}
