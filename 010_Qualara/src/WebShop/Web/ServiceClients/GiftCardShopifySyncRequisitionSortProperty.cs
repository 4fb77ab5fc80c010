/*
 * Sort keys for gift card Shopify sync requisition pages, numbered from one.
 */
namespace Qualara.WebShop.Web.ServiceClients
{
  public enum GiftCardShopifySyncRequisitionSortProperty
  {
    CreatedAt = 1,
    UpdatedAt = 2,
    State = 3,
    GiftCardIdentifier = 4,
  }
}
