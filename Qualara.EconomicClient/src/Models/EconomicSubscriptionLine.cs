/*
 * Describes one line of a subscription, tied to it by SubscriptionNumber, with a product, quantity
 * and department.
 */
namespace Qualara.EconomicClient.Models
{
    public class EconomicSubscriptionLine
    {
        public int Number { get; set; }

        public int SubscriptionNumber { get; set; }

        public string ProductNumber { get; set; }

        public string Description { get; set; }

        public int DepartmentNumber { get; set; }

        public decimal Quantity { get; set; }

        /// <summary>
        /// This is nullable, so an unset price stays null, not zero.
        /// </summary>
        public decimal? SpecialPrice { get; set; }
    }
}
