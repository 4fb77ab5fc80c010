/*
 * Plain data holder of three settable properties; its DebuggerDisplay shows Id and SystemName but
 * omits the DisplayName.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    [DebuggerDisplay("InventoryDocumentType Id={Id} SystemName={SystemName}")]
    public class InventoryDocumentType
    {
        public string DisplayName { get; set; }

        public int Id { get; set; }

        public string SystemName { get; set; }
    }
}
