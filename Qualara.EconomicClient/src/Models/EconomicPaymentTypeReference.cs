/*
 * Refers to a payment type by its number alone.
 */
namespace Qualara.EconomicClient.Models
{
    public class EconomicPaymentTypeReference : EconomicEntity
    {
        public int PaymentTypeNumber { get; set; }
    }
}
