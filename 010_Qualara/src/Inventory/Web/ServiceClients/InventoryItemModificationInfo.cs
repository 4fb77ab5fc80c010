/*
 * Holds three modification timestamps for an item. Only StockModifiedAt is nullable, and none is
 * derived from the others here.
 */
using Qualara.Core.Contract.Api;
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class InventoryItemModificationInfo
    {
        public DateTimeOffset EntityModifiedAt { get; set; }
        public DateTimeOffset LatestModifiedAt { get; set; }
        public DateTimeOffset? StockModifiedAt { get; set; }
    }
}
