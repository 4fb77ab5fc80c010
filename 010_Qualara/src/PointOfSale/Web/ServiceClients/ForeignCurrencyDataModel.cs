/*
 * Holds a foreign currency's Id and name, its exchange rate, and an amount in that currency with
 * its display text.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class ForeignCurrencyDataModel
    {
        public string CurrencyDisplayName { get; set; }

        public int CurrencyId { get; set; }

        public decimal ExchangeRate { get; set; }

        public decimal ForeignAmount { get; set; }

        public string ForeignAmountDisplayValue { get; set; }
    }
}
