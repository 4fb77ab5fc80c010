/*
 * Optional changes to an inventory attachment's document type id and title, with no required
 * member.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeInventoryAttachmentModelUpdate
    : IModelUpdateContract<InventoryAttachment>
{
    public Optional<int> DocumentTypeId { get; set; }
    public Optional<string> Title { get; set; }
}
