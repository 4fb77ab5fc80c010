/*
 * One line of an economy section: a line kind with its entries summary.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class ProductInstanceEconomyLine
    {
        public ProductInstanceEconomyEntriesSummary EntriesSummary { get; set; }
        public ProductInstanceEconomyLineKind Kind { get; set; }
    }
}
