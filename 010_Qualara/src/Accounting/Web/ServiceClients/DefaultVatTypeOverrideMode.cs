/*
 * Either a default VAT type id or a flag to inherit it from the category.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class DefaultVatTypeOverrideMode
{
    public int? DefaultVatTypeId { get; set; }

    public bool InheritFromCategory { get; set; }
}
