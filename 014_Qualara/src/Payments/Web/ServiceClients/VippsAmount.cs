/*
 * Money amount given as a long count of minor units, with its currency.
 */
namespace Qualara.Payments.Web.ServiceClients;

public class VippsAmount
{
    public long AmountInMinorUnits { get; set; }

    public VippsCurrency Currency { get; set; } = default!;
}
