/*
 * Sort keys with explicit values 1 to 4, so reordering the members leaves their numbers unchanged.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public enum InventoryAttachmentSortProperty
{
    Title = 1,
    CreatedAt = 2,
    FileName = 3,
    FileExtension = 4
}
