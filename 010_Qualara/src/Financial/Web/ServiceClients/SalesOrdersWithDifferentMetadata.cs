/*
 * Flags whether orders differ in accounting or stock metadata, with an identifiers list that
 * starts empty.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrdersWithDifferentMetadata
    {
        public bool DifferentAccountingMetadata { get; set; }

        public bool DifferentStockMetadata { get; set; }

        public IList<string> Identifiers { get; set; }
        
        public SalesOrdersWithDifferentMetadata()
        {
            Identifiers = [];
        }
    }
}
