/*
 * Currencies for Vipps amounts; numbering starts at 1, so 0 matches none.
 */
namespace Qualara.Payments.Web.ServiceClients;

public enum VippsCurrency
{
    NOK = 1,
    DKK = 2,
    EUR = 3,
}
