/*
 * Conversion check outcomes: Success 1, then the two missing-data failures 2 and 3.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum IsConvertMoneyAmountPossibleResultCode
{
    Success = 1,
    CurrencyNotExists,
    ExchangeRateNotExists,
}
