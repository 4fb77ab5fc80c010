/*
 * Links a discount to a customer category, referenced by its debtor category system name rather
 * than by a numeric id.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("DiscountCustomerCategory Id={Id}")]
public class DiscountCustomerCategory
{
    public string DebtorCategorySystemName { get; set; }
    public string DisplayName { get; set; }
    public int Id { get; set; }
}
