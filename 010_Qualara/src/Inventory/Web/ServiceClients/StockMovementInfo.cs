/*
 * Gives addition and subtraction counts, each with a matching total figure.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockMovementInfo
    {
        public decimal AdditionCount { get; set; }

        public decimal AdditionCountTotal { get; set; }

        public decimal SubtractionCount { get; set; }

        public decimal SubtractionCountTotal { get; set; }
    }
}
