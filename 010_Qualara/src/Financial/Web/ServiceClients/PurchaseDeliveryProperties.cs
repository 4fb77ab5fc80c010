/*
 * Flags selecting which purchase delivery properties to include; Basic is 0 and adds no bit.
 */
namespace Qualara.Financial.Web.ServiceClients;

[Flags]
public enum PurchaseDeliveryProperties
{
    Basic = 0,
    Items = 1,
    ItemsInstanceDrafts = 2,
}
