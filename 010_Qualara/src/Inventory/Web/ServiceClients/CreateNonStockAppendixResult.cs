/*
 * Result holding the id of the created non-stock appendix.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateNonStockAppendixResult
    {
        public int AppendixId { get; set; }
    }
}
