/*
 * Display name and system name pair for a customer category.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class DiscountCustomerCategorySource
{
    public string DisplayName { get; set; }
    public string SystemName { get; set; }
}
