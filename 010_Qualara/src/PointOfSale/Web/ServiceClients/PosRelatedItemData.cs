/*
 * Related-item data whose automatic-management flag and owner item uuid may both be null.
 */
using Qualara.Core.Contract.Api;
namespace Qualara.PointOfSale.Web.ServiceClients;

public class PosRelatedItemData
{
    public bool? IsAutomaticallyManaged { get; set; }

    public Guid? OwnerItemUuid { get; set; }
}
