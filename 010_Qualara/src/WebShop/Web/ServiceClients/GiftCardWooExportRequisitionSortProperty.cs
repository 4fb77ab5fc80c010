/*
 * Sort keys for GiftCardWooExport requisition pages, numbered from one.
 */
namespace Qualara.WebShop.Web.ServiceClients
{
  public enum GiftCardWooExportRequisitionSortProperty
  {
    CreatedAt = 1,
    UpdatedAt = 2,
    State = 3,
    Identifier = 4,
    WebCode = 5,
  }
}
