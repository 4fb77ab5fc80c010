/*
 * Carries one exchange label together with its originating sale and sale item, plus a return sale
 * and return item that are declared nullable.
 */
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class ExchangeLabelModel
    {
        public ExchangeLabel ExchangeLabel { get; set; }

        public int Id { get; set; }

        public string Identifier { get; set; }

        public bool IsExpired { get; set; }

        public SaleReturnItem? ReturnItem { get; set; }

        public Sale? ReturnSale { get; set; }

        public Sale Sale { get; set; }

        public SaleItem SaleItem { get; set; }

    }
}
