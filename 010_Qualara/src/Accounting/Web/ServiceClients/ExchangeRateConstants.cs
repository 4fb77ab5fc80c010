/*
 * Constants for exchange rates: a minimum of 2 decimals, 4 significant digits and a rate base of
 * 100.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public static class ExchangeRateConstants
{
    public const int RateMinDecimals = 2;
    public const int RateSignificantDigits = 4;
    public const decimal RateBase = 100M;
}
