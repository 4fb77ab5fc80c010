/*
 * Currency id and exchange rate, both nullable, so either may be absent.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public partial class CurrencyInfo
    {
        public int? CurrencyId { get; set; }

        public decimal? Rate { get; set; }
    }
}
