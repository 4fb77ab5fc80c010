/*
 * Summarizes economy entries for a product instance: total amount, entry count and the entry kinds
 * involved; Kinds starts empty.
 */
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ProductInstanceEconomyEntriesSummary
    {
        public decimal Amount { get; set; }
        public int EntryCount { get; set; }
        public IList<ProductInstanceEntryKind> Kinds { get; set; }

        public ProductInstanceEconomyEntriesSummary()
        {
            Kinds = new List<ProductInstanceEntryKind>();
        }
    }
}
