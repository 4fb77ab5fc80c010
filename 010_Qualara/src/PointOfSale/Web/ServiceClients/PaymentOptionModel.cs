/*
 * A payment option with display and system names, its type, and a flag for whether the cash drawer
 * must open.
 */
using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class PaymentOptionModel
{
    public string DisplayName { get; set; }

    public bool IsOpenCashDrawerNeeded { get; set; }

    public string SystemName { get; set; }

    public PaymentOptionType Type { get; set; }
}
