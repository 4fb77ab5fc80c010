/*
 * Result of a money conversion: a converted decimal amount, an exchange rate and a result code.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class ConvertMoneyAmountResult
    {
        public decimal ConvertedAmount { get; set; }
        public decimal ExchangeRate { get; set; }
        public ConvertMoneyAmountResultCode ResultCode { get; set; }
    }
}
