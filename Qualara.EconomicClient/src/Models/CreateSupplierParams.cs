/*
 * Gathers the fields for creating a supplier, with related records such as cost account, layout,
 * payment terms and VAT zone given as reference objects; unlike CreateCustomerParams it does not
 * derive from EconomicEntity, so it has no SelfUrl.
 */
namespace Qualara.EconomicClient.Models;

public class CreateSupplierParams :  ICreateActorParams
{
    public string? Address { get; set; }
    public string? BankAccount { get; set; }
    /// <summary>
    /// Plain bool, so it is false unless set.
    /// </summary>
    public bool Barred { get; set; }
    public EconomicSupplierContactReference? Attention { get; set; }
    public string? City { get; set; }
    public string? CorporateIdentificationNumber { get; set; }
    public EconomicAccountReference? CostAccount { get; set; }
    public string? Country { get; set; }
    public string? Currency { get; set; }
    public string? DefaultInvoiceText { get; set; }
    public string? Email { get; set; }
    public EconomicLayoutReference? Layout { get; set; }
    public string? Name { get; set; }
    public EconomicPaymentTermsReference? PaymentTerms { get; set; }
    public string? Phone { get; set; }
    public string? Zip { get; set; }
    public EconomicRemittanceAdvice? RemittanceAdvice { get; set; }
    public EconomicEmployeeReference? SalesPerson { get; set; }
    public EconomicSupplierContactReference? SupplierContact { get; set; }
    public EconomicSupplierGroupReference? SupplierGroup { get; set; }
    /// <summary>
    /// Non-nullable, so an unassigned supplier number is 0.
    /// </summary>
    public int SupplierNumber { get; set; }
    public EconomicVatZoneReference? VatZone { get; set; }
}
