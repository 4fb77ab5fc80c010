/*
 * Defines one shared, read-only FeatureName built from "Inventory" and "Inventory.BasicInventory".
 */
using Qualara.Core.Contract.Api.System;

namespace Qualara.Inventory.Web.ServiceClients
{
    public static class InventoryFeatureNames
    {
        public static readonly FeatureName Inventory_BasicInventory = new("Inventory", "Inventory.BasicInventory");
    }
}
