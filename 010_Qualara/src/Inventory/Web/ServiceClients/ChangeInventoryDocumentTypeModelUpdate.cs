/*
 * Optional change to an inventory document type's display name, which is its only member.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeInventoryDocumentTypeModelUpdate
    : IModelUpdateContract<InventoryDocumentType>
{
    public Optional<string> DisplayName { get; set; }
}
