/*
 * Models a customer with contact and address details; unlike CreateCustomerParams it holds the
 * full customer group rather than a reference, and spells the website property WebSite.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicCustomer : EconomicEntity
{
    public int CustomerNumber { get; set; }
    public EconomicCustomerGroup? CustomerGroup { get; set; }
    public EconomicPaymentTermsReference? PaymentTerms { get; set; }
    public string? Name { get; set; }
    public string? CorporateIdentificationNumber { get; set; }
    public string? Address { get; set; }
    public string? Country { get; set; }
    public string? Email { get; set; }
    public string? WebSite { get; set; }
    public string? Zip { get; set; }
    public string? City { get; set; }
    public string? Ean { get; set; }
    public string? TelephoneAndFaxNumber { get; set; }
    public string? MobilePhone { get; set; }
}
