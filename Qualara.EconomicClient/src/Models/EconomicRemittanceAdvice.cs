/*
 * Holds remittance details: a creditor identifier string and a payment type reference.
 */
namespace Qualara.EconomicClient.Models
{
    public class EconomicRemittanceAdvice : EconomicEntity
    {
        public string CreditorId { get; set; }

        public EconomicPaymentTypeReference PaymentType { get; set; }
    }
}
