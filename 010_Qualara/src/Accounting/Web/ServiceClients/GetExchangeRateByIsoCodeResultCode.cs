/*
 * Outcomes of looking up an exchange rate by ISO code, covering failures for both the requested
 * and the reference currency.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum GetExchangeRateByIsoCodeResultCode
    {
        Success = 1,
        CurrencyNotExists,
        ReferenceCurrencyNotExists,
        DefaultCurrencyNotDefined,
        ExchangeRateNotExists,
        ReferenceCurrencyExchangeRateNotExists
    }
}
