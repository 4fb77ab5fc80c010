/*
 * Either an explicit currency id or a flag to inherit it from the category.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class CurrencyOverrideMode
{
    public int? CurrencyId { get; set; }

    public bool InheritFromCategory { get; set; }
}
