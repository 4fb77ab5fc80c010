/*
 * Pairs an integer Id with a free-text Type string, and neither member is validated here.
 */
using Qualara.Core.Contract.Api;
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class InventoryExternalReference
    {
        public int Id { get; set; }
        public string Type { get; set; }
    }
}
