/*
 * Either a sales price type id or a flag to inherit the category's.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class DefaultSalesPriceTypeIdOverrideMode
{
    public int? DefaultSalesPriceTypeId { get; set; }

    public bool InheritFromCategory { get; set; }
}
