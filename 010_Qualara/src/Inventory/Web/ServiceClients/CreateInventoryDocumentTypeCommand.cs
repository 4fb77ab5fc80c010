/*
 * Creates an inventory document type from a required display name and system name; result is int.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateInventoryDocumentTypeCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<int>
    {
        public required string DisplayName { get; set; }

        public required string SystemName { get; set; }
    }
}
