/*
 * Refers to a payment terms entry by its number, with an optional name.
 */
namespace Qualara.EconomicClient.Models
{
    public class EconomicPaymentTermsReference: EconomicEntity
    {
        public int PaymentTermsNumber { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Builds a reference that carries only the number, so Name stays null.
        /// </summary>
        public static EconomicPaymentTermsReference Create(int paymentTermsNumber) {
            return new EconomicPaymentTermsReference { PaymentTermsNumber = paymentTermsNumber };
        }
    }
}
