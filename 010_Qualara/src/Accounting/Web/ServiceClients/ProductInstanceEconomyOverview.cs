/*
 * Economy overview of a product instance: an opening stock summary, plus flow and stock sections.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class ProductInstanceEconomyOverview
    {
        public ProductInstanceEconomySection Flow { get; set; }
        public ProductInstanceEconomyEntriesSummary OpeningStock { get; set; }
        public ProductInstanceEconomySection Stock { get; set; }
    }
}
