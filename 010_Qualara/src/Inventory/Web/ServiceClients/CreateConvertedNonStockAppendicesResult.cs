/*
 * Holds the created appendix ids, as a list that starts empty.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateConvertedNonStockAppendicesResult
    {
        public IList<int> AppendixIds { get; set; } = new List<int>();
    }
}
