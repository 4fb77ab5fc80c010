/*
 * Non-nullable related-item data: an automatic-management flag and an owner item uuid.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class PosRelatedItemDataModel
{
    public bool IsManagedAutomatically { get; set; }

    public Guid OwnerItemUuid { get; set; }
}
