/*
 * Gathers the fields for creating a customer, with related records given as reference objects; it
 * inherits SelfUrl from EconomicEntity and shares the ICreateActorParams contract with
 * CreateSupplierParams.
 */
namespace Qualara.EconomicClient.Models;

public class CreateCustomerParams : EconomicEntity, ICreateActorParams
{
    /// <summary>
    /// Plain bool, so it is false unless set and can't be left out the way the nullable fields can.
    /// </summary>
    public bool Barred { get; set; }

    public string? Address { get; set; }

    public decimal? Balance { get; set; }

    public string? CorporateIdentificationNumber { get; set; }

    public string? PNumber { get; set; }

    public string? City { get; set; }

    public string? Country { get; set; }

    public decimal? CreditLimit { get; set; }

    public string? Currency { get; set; }

    public  EconomicCustomerGroupReference? CustomerGroup { get; set; }

    /// <summary>
    /// Non-nullable, so an unassigned customer number is 0.
    /// </summary>
    public int CustomerNumber { get; set; }

    public string? Ean { get; set; }

    public string? Email { get; set; }

    public EconomicVatZoneReference? VatZone { get; set; }

    public EconomicLayoutReference? Layout { get; set; }

    public string? Name { get; set; }

    public EconomicPaymentTermsReference? PaymentTerms { get; set; }

    public string? Zip { get; set; }

    public string? PublicEntryNumber { get; set; }

    public string? TelephoneAndFaxNumber { get; set; }

    public string? MobilePhone { get; set; }

    /// <summary>
    /// Defaults to false when not assigned.
    /// </summary>
    public  bool EInvoicingDisabledByDefault { get; set; }

    public string? VatNumber { get; set; }

    public string? Website { get; set; }

    public EconomicEmployeeReference? SalesPerson { get; set; }

    public EconomicPriceGroupReference? PriceGroup { get; set; }
}
