/*
 * Lists the sort keys for payment links, numbered 1 to 5, with Id last.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PaymentLinkSortProperty
{
    CreatedAt = 1,
    UpdatedAt = 2,
    RelatedEntityTypeSystemName = 3,
    LinkState = 4,
    Id = 5,
}
