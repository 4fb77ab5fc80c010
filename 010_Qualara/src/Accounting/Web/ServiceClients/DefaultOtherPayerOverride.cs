/*
 * Either an other-payer id or a flag to inherit it from the category.
 */
using Qualara.Accounting.Web.ServiceClients;
using Newtonsoft.Json;

namespace Qualara.Accounting.Web.ServiceClients;

public class DefaultOtherPayerOverride
{
    public int? EntityId { get; set; }

    public bool InheritFromCategory { get; set; }
}
