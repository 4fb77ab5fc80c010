/*
 * Section made of lines, each with its own summary, plus a summary for the whole section; Lines
 * starts empty and Summary stays null until set.
 */
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ProductInstanceEconomySection
    {
        public IList<ProductInstanceEconomyLine> Lines { get; set; }
        public ProductInstanceEconomyEntriesSummary Summary { get; set; }

        public ProductInstanceEconomySection()
        {
            Lines = new List<ProductInstanceEconomyLine>();
        }
    }
}
