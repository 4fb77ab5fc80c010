/*
 * Refers to a VAT account by its code, as built by EconomicVatAccount.ToReference.
 */
namespace Qualara.EconomicClient.Models
{
    public class EconomicVatAccountReference : EconomicEntity
    {
        public string VatCode { get; set; }
    }
}
